// Stand-in for the game engine: a range of values between Min and Max, with random picks inside it.
using System;

namespace Paris.Engine.Types
{
    public class Range
    {
        private static readonly Random _random = new Random();

        public Range()
        {
        }

        public Range(float min, float max)
        {
            Min = min;
            Max = max;
        }

        public float Min { get; set; }

        public float Max { get; set; }

        /// <summary>The empty range at 0.</summary>
        public static Range Zero { get { return new Range(0f, 0f); } }

        /// <summary>Max less Min.</summary>
        public float Spread { get { return Max - Min; } }

        /// <summary>The range moved by the offset.</summary>
        public Range Offset(float offset)
        {
            return new Range(Min + offset, Max + offset);
        }

        public bool Contains(float value)
        {
            return value >= Min && value <= Max;
        }

        public bool Intersects(Range other)
        {
            return other != null && Min <= other.Max && other.Min <= Max;
        }

        /// <summary>The value at the fraction between Min (0) and Max (1).</summary>
        public float Lerp(float amount)
        {
            return Min + (Max - Min) * amount;
        }

        public static bool operator ==(Range a, Range b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a is null || b is null)
                return false;
            return a.Min == b.Min && a.Max == b.Max;
        }

        public static bool operator !=(Range a, Range b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Range other && this == other;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Min, Max);
        }

        public float GetRandomFloat()
        {
            return Min + (float)_random.NextDouble() * (Max - Min);
        }

        /// <summary>A whole number from Min to Max, both included.</summary>
        public int GetRandomInt()
        {
            return _random.Next((int)Min, (int)Max + 1);
        }
    }
}
