// Stand-in for the game engine: math helpers, and the extension helpers of the XNA types the game
// uses. World positions are 3D: X across, Y depth, Z height (up); the screen shows (X, Y - Z).
// A facing flag is true for facing right: InvertFacing mirrors X when it is false.
using System;
using Microsoft.Xna.Framework;
using Range = Paris.Engine.Types.Range;

namespace Paris.Engine.Helper
{
    public static class ParisMath
    {
        public const float SqrtTwoOverTwo = 0.70710677f;

        public static Random DefaultRandomizer { get; } = new Random();

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp(this float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static double Clamp(double value, double min, double max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp(float value, Range range)
        {
            return Clamp(value, range.Min, range.Max);
        }

        /// <summary>
        /// Whether a sphere (origin, radius) touches a target's hitbox: the box (on the screen plane)
        /// placed at the target, over the target's depth range (Y).
        /// </summary>
        public static bool IntersectSphereHitbox(Vector3 origin, float radius, Vector3 targetPosition, Rectangle box, Range depth)
        {
            Vector2 screen = origin.To2D();
            float dx = Math.Max(box.Left - screen.X, Math.Max(0f, screen.X - box.Right));
            float dy = Math.Max(box.Top - screen.Y, Math.Max(0f, screen.Y - box.Bottom));
            float minDepth = targetPosition.Y + depth.Min;
            float maxDepth = targetPosition.Y + depth.Max;
            float dz = Math.Max(minDepth - origin.Y, Math.Max(0f, origin.Y - maxDepth));
            return dx * dx + dy * dy + dz * dz <= radius * radius;
        }

        public static float Lerp(double from, double to, double t)
        {
            return (float)(from + (to - from) * t);
        }

        /// <summary>The value rounded to the nearest int.</summary>
        public static int ToIntRounded(this float value)
        {
            return (int)Math.Round(value);
        }

        public static Vector2 Lerp(Vector2 from, Vector2 to, double t)
        {
            return Vector2.Lerp(from, to, (float)t);
        }

        public static Vector3 Lerp(Vector3 from, Vector3 to, double t)
        {
            return Vector3.Lerp(from, to, (float)t);
        }

        public static Color Lerp(Color from, Color to, float t)
        {
            return Color.Lerp(from, to, t);
        }

        public static Vector2 Abs(Vector2 v)
        {
            return new Vector2(Math.Abs(v.X), Math.Abs(v.Y));
        }

        public static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Math.Abs(v.X), Math.Abs(v.Y), Math.Abs(v.Z));
        }

        public static float Dot(Vector2 a, Vector2 b)
        {
            return Vector2.Dot(a, b);
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return Vector3.Dot(a, b);
        }

        /// <summary>The angle of a direction from the X axis, in radians.</summary>
        public static float Angle(this Vector2 direction)
        {
            return (float)Math.Atan2(direction.Y, direction.X);
        }

        public static float DegreeToRadian(this float degrees)
        {
            return degrees * (float)Math.PI / 180f;
        }

        /// <summary>The unit direction of an angle (radians) from the X axis, on the ground plane.</summary>
        public static Vector3 Vector3FromAngle(float angle)
        {
            return new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle), 0f);
        }

        /// <summary>The unit direction of an angle (radians) from the X axis.</summary>
        public static Vector2 Vector2FromAngle(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        public static AnglePair GetAnglePair(Vector3 direction)
        {
            float flat = (float)Math.Sqrt(direction.X * direction.X + direction.Y * direction.Y);
            return new AnglePair((float)Math.Atan2(direction.Y, direction.X), (float)Math.Atan2(direction.Z, flat));
        }

        public static Vector3 Vector3FromAnglePair(AnglePair angles)
        {
            float flat = (float)Math.Cos(angles.Tilt);
            return new Vector3(flat * (float)Math.Cos(angles.Pan), flat * (float)Math.Sin(angles.Pan), (float)Math.Sin(angles.Tilt));
        }

        /// <summary>A number in [0, 1).</summary>
        public static double GetRandom()
        {
            return DefaultRandomizer.NextDouble();
        }

        /// <summary>An integer from min to max, both included.</summary>
        public static int GetRandom(int min, int max)
        {
            return max < min ? min : DefaultRandomizer.Next(min, max + 1);
        }

        public static float GetRandom(float min, float max)
        {
            return min + (float)DefaultRandomizer.NextDouble() * (max - min);
        }

        public static double GetRandom(double min, double max)
        {
            return min + DefaultRandomizer.NextDouble() * (max - min);
        }

        /// <summary>A point between two corners, each coordinate drawn on its own.</summary>
        public static Vector2 GetRandom(Vector2 min, Vector2 max)
        {
            return new Vector2(GetRandom(min.X, max.X), GetRandom(min.Y, max.Y));
        }

        /// <summary>A point inside the rectangle.</summary>
        public static Vector2 GetRandom(this Rectangle zone)
        {
            return GetRandom(new Vector2(zone.Left, zone.Top), new Vector2(zone.Right, zone.Bottom));
        }

        public static int GetRandomInt()
        {
            return DefaultRandomizer.Next();
        }

        public static int GetEnabledBitCount(int mask)
        {
            int count = 0;
            for (uint bits = (uint)mask; bits != 0; bits &= bits - 1)
                count++;
            return count;
        }

        /// <summary>The mask of the index-th enabled bit of a mask (0 when it has fewer).</summary>
        public static int MaskOfEnabledBit(int mask, int index)
        {
            for (int bit = 0; bit < 32; bit++)
            {
                int bitMask = 1 << bit;
                if ((mask & bitMask) != 0 && index-- == 0)
                    return bitMask;
            }
            return 0;
        }

        public static bool Contains(Rectangle zone, Vector2 position)
        {
            return zone.Contains(position);
        }

        public static bool Contains(Rectangle zone, Vector3 position)
        {
            return zone.Contains(position.To2D());
        }

        public static bool GetFlipToTarget(this Vector2 from, Vector2 target)
        {
            return target.X < from.X;
        }

        /// <summary>Whether an object at from should be flipped (face left) to face target.</summary>
        public static bool GetFlipToTarget(this Vector3 from, Vector3 target)
        {
            return target.X < from.X;
        }

        /// <summary>The flip to face target; kept as it is when target is straight above or below.</summary>
        public static bool GetUpdatedFlipToTarget(Vector3 from, Vector3 target, bool currentFlip)
        {
            return target.X == from.X ? currentFlip : target.X < from.X;
        }

        /// <summary>1 along the table, going down to 0 over taperLength entries at each end.</summary>
        public static float TablePositionAlpha(this int index, int length, int taperLength)
        {
            if (taperLength <= 0)
                return 1f;
            int fromEnd = Math.Min(index, length - 1 - index);
            return Clamp(fromEnd / (float)taperLength, 0f, 1f);
        }

        public static Vector2 InvertFacing(this Vector2 v, bool facingRight)
        {
            return facingRight ? v : new Vector2(-v.X, v.Y);
        }

        public static Vector3 InvertFacing(this Vector3 v, bool facingRight)
        {
            return facingRight ? v : new Vector3(-v.X, v.Y, v.Z);
        }

        public static Vector2 NormalizedOrZero(this Vector2 v)
        {
            return v == Vector2.Zero ? Vector2.Zero : Vector2.Normalize(v);
        }

        public static Vector3 NormalizedOrZero(this Vector3 v)
        {
            return v == Vector3.Zero ? Vector3.Zero : Vector3.Normalize(v);
        }

        /// <summary>Where a world position shows on screen.</summary>
        public static Vector2 To2D(this Vector3 v)
        {
            return new Vector2(v.X, v.Y - v.Z);
        }

        /// <summary>The position on the ground plane (height dropped).</summary>
        public static Vector2 ToVector2(this Vector3 v)
        {
            return new Vector2(v.X, v.Y);
        }

        public static Vector3 ToVector3(this Vector2 v)
        {
            return new Vector3(v.X, v.Y, 0f);
        }

        public static Vector2 WithX(this Vector2 v, float x)
        {
            return new Vector2(x, v.Y);
        }

        public static Vector2 WithY(this Vector2 v, float y)
        {
            return new Vector2(v.X, y);
        }

        public static Vector3 WithX(this Vector3 v, float x)
        {
            return new Vector3(x, v.Y, v.Z);
        }

        public static Vector3 WithY(this Vector3 v, float y)
        {
            return new Vector3(v.X, y, v.Z);
        }

        public static Vector3 WithZ(this Vector3 v, float z)
        {
            return new Vector3(v.X, v.Y, z);
        }

        public static Vector3 WithZ(this Vector2 v, float z)
        {
            return new Vector3(v.X, v.Y, z);
        }

        /// <summary>A screen offset as a world offset (the inverse of To2D at depth 0): up the screen is up in height.</summary>
        public static Vector3 To3D(this Vector2 v)
        {
            return new Vector3(v.X, 0f, -v.Y);
        }

        public static Vector3 InvertX(this Vector3 v)
        {
            return new Vector3(-v.X, v.Y, v.Z);
        }

        public static Vector3 Offset(this Vector3 v, Vector3 offset)
        {
            return v + offset;
        }

        public static Color WithAlpha(this Color color, float alpha)
        {
            return new Color(color.R, color.G, color.B, (byte)Clamp((int)Math.Round(alpha * 255f), 0, 255));
        }

        public static Rectangle OffsetExt(this Rectangle rect, Vector2 offset)
        {
            return new Rectangle(rect.X + (int)offset.X, rect.Y + (int)offset.Y, rect.Width, rect.Height);
        }

        public static Rectangle OffsetExt(this Rectangle rect, Vector3 offset)
        {
            return rect.OffsetExt(offset.To2D());
        }

        /// <summary>The rectangle placed at a game object (its screen position).</summary>
        public static Rectangle OffsetExt(this Rectangle rect, GameObject2d gameObject)
        {
            return rect.OffsetExt(gameObject.Position2D);
        }

        public static Rectangle OffsetExt(this Rectangle rect, Point offset)
        {
            return new Rectangle(rect.X + offset.X, rect.Y + offset.Y, rect.Width, rect.Height);
        }

        /// <summary>Grows the rectangle by the amounts on each side (shrinks it when negative).</summary>
        public static Rectangle InflateExt(this Rectangle rect, float horizontal, float vertical)
        {
            Rectangle result = rect;
            result.Inflate(horizontal, vertical);
            return result;
        }

        public static Rectangle InflateExt(this Rectangle rect, Vector2 amount)
        {
            return rect.InflateExt(amount.X, amount.Y);
        }

        public static Rectangle WithX(this Rectangle rect, int x)
        {
            return new Rectangle(x, rect.Y, rect.Width, rect.Height);
        }

        public static Rectangle WithY(this Rectangle rect, int y)
        {
            return new Rectangle(rect.X, y, rect.Width, rect.Height);
        }

        public static Rectangle WithPosition(this Rectangle rect, Vector2 position)
        {
            return new Rectangle((int)position.X, (int)position.Y, rect.Width, rect.Height);
        }

        public static Rectangle WithWidth(this Rectangle rect, int width)
        {
            return new Rectangle(rect.X, rect.Y, width, rect.Height);
        }
    }
}
