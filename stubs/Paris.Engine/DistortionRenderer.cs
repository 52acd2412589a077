// Stand-in for the game engine: draws a sprite strip displaced slice by slice (a rope, a wave). The
// displacements are computed and kept; nothing is drawn.
using System;
using System.Collections.Generic;

namespace Paris.Engine
{
    public class DistortionRenderer
    {
        public enum Axis
        {
            X,
            Y
        }

        public Axis DistortAxis { get; set; }

        /// <summary>Longest length of the strip, in pixels.</summary>
        public int MaxLength { get; set; }

        /// <summary>Length shown now, in pixels.</summary>
        public int CurrentLength { get; set; }

        /// <summary>Thickness of a slice, in pixels.</summary>
        public int SliceThickness { get; set; } = 1;

        public bool CanWrapPattern { get; set; }

        public bool HorizontalFlipped { get; set; }

        /// <summary>The displacement of each slice.</summary>
        public List<float> Displacements { get; } = new List<float>();

        private int SliceCount
        {
            get { return SliceThickness > 0 ? MaxLength / SliceThickness : MaxLength; }
        }

        /// <summary>Every slice moved by the same amount.</summary>
        public void ApplyConstant(float value)
        {
            Displacements.Clear();
            for (int i = 0; i < SliceCount; i++)
                Displacements.Add(value);
        }

        /// <summary>Slices moved along a sine wave: its phase, its length in pixels and its height.</summary>
        public void ApplySine(float phase, float cycleLength, float amplitude)
        {
            Displacements.Clear();
            for (int i = 0; i < SliceCount; i++)
            {
                float position = i * Math.Max(SliceThickness, 1) + phase;
                Displacements.Add(cycleLength != 0f ? amplitude * (float)Math.Sin(position / cycleLength * 2.0 * Math.PI) : 0f);
            }
        }

        public void Render(float priority)
        {
        }
    }
}
