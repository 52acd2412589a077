/*
 * Tints an enemy through a list of color steps as a spawn-sequence action. Start builds a table of
 * colors sampled every FrameInterval seconds, each blending linearly from one step's color toward
 * the next step's (the last toward transparent), and passes it to the owner's tinted flash effect.
 * IsDone waits for the summed step durations unless FireAndForget is set. Read and Write use the
 * same field order.
 */
using Paris.Engine.Effects;
using Paris.Engine.Graphics.Shaders;
using Paris.Engine.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using Color = Microsoft.Xna.Framework.Color;
using Paris.Engine.Data;
using Paris.Engine.Input;
using Paris.Engine.Graphics;

namespace Paris.Game.Actor
{
    [DisplayName("Color Shift")]
    public class ColorShiftSpawnAction : SpawnAction
    {
        /// <summary>
        /// A step's Color is where its fade starts; over Duration seconds it blends toward the next
        /// step's color.
        /// </summary>
        public class ColorShiftStep
        {
            public Color Color { get; set; }

            public float Duration { get; set; } = 0.3f;
        }

        private TintedFlashAnimation _tintedFlashAnimation;

        /// <summary>
        /// Written only by CreateTintedFlashAnimation, which Start calls; IsDone compares the timer
        /// against it.
        /// </summary>
        private float _playbackDuration;

        private const float MIN_FRAME_INTERVAL = 0.01f;
        private const float DEFAULT_FRAME_INTERVAL = 0.05f;

        private float _frameInterval = DEFAULT_FRAME_INTERVAL;

        [Category("Specific")]
        [Description("Flash mode to apply")]
        public TintedFlashMode Mode { get; set; } = TintedFlashMode.Combine;

        [Category("Specific")]
        [Description("Colors to fade across")]
        public List<ColorShiftStep> Steps { get; set; } = new List<ColorShiftStep>();

        [Category("Specific")]
        [Description("")]
        public float FrameInterval
        {
            get
            {
                return _frameInterval;
            }
            set
            {
                // Values below 0.01 are raised to it, e.g. 0 becomes 0.01, which keeps the frame
                // count finite; Read also goes through this setter.
                _frameInterval = Math.Max(value, MIN_FRAME_INTERVAL);
            }
        }

        [Category("Specific")]
        [Description("")]
        public bool FireAndForget { get; set; }

        public override string UIDisplay => "Color shift over " + string.Join(", then ", Steps.Select(x => x.Color.ToString() + " for " + x.Duration.ToString() + "s")) +
            ", then transparent, " + (FireAndForget ? "in the background" : "and wait");

        private TintedFlashAnimation CreateTintedFlashAnimation()
        {
            _playbackDuration = Steps.Sum(x => x.Duration);

            // Rounded up so the last partial interval still gets a frame, e.g. 0.25s total at 0.1s
            // gives 3 frames; no steps gives 0 frames.
            int frameCount = (int)Math.Ceiling(_playbackDuration / FrameInterval);

            Color[] frames = new Color[frameCount];

            List<ColorShiftStep> steps = Steps;

            int stepIndex = 0;

            float currentTime = 0;
            float startTime = 0;
            float endTime = 0;

            Color fromColor = Color.Transparent;
            Color toColor = Color.Transparent;

            // With no steps both colors stay transparent and endTime stays 0.
            if (stepIndex < steps.Count)
            {
                ColorShiftStep step = steps[stepIndex];
                fromColor = step.Color;
                endTime = startTime + step.Duration;

                ColorShiftStep nextStep = (stepIndex < steps.Count - 1) ? steps[stepIndex + 1] : null;

                toColor = nextStep != null ? nextStep.Color : Color.Transparent;
            }

            for (int i = 0; i < frameCount; i++)
            {
                // Moves on at most one step per frame and never past the last step; startTime
                // accumulates the step durations so step bounds stay exact.
                if (currentTime >= endTime && stepIndex < steps.Count - 1)
                {
                    ColorShiftStep step = steps[stepIndex];
                    startTime += step.Duration;
                    stepIndex++;

                    step = steps[stepIndex];
                    fromColor = step.Color;
                    endTime = startTime + step.Duration;

                    ColorShiftStep nextStep = (stepIndex < steps.Count - 1) ? steps[stepIndex + 1] : null;

                    toColor = nextStep != null ? nextStep.Color : Color.Transparent;
                }

                // Elapsed fraction of the current step, clamped to 0..1 so a frame that lands past
                // a step's end shows its target color; a zero-length step uses 0. Example: step
                // 0.3 to 0.6, time 0.45 gives 0.5.
                float lerpFactor = endTime != startTime ? ((currentTime - startTime) / (endTime - startTime)).Clamp(0, 1) : 0;

                Color frameColor = Color.Lerp(fromColor, toColor, lerpFactor);

                // Time advances after sampling, so frame 0 is exactly the first step's color.
                currentTime += _frameInterval;

                frames[i] = frameColor;
            }

            return new TintedFlashAnimation(Mode, _frameInterval, frames);
        }

        public override void Start(Enemy owner)
        {
            // Reset so each Start rebuilds the table from the current properties.
            _tintedFlashAnimation = null;
            _tintedFlashAnimation = _tintedFlashAnimation ?? CreateTintedFlashAnimation();

            owner.ForceStartTintedFlashEffect(_tintedFlashAnimation);
        }

        public override void Stop(Enemy owner)
        {
            owner.SetSeekDestination(null, false);
        }

        public override bool IsDone(SpawnSequencePlayer player)
        {
            // FireAndForget finishes at once, letting the sequence continue while the flash plays
            // on.
            return FireAndForget || player.Timer >= _playbackDuration;
        }

        public override void Read(BinaryReader reader)
        {
            Mode = (TintedFlashMode)reader.ReadByte();

            // Cleared first so reading into an existing action replaces its steps instead of
            // appending.
            Steps.Clear();
            int length = reader.ReadInt32();
            for (int i = 0; i < length; i++)
            {
                ColorShiftStep step = new ColorShiftStep();
                step.Color = ColorHelper.ReadRGBA(reader);
                step.Duration = reader.ReadSingle();
                Steps.Add(step);
            }
            FrameInterval = reader.ReadSingle();
            FireAndForget = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write((byte)Mode);

            writer.Write(Steps.Count);
            foreach (ColorShiftStep i in Steps)
            {
                ColorHelper.WriteRGBA(writer, i.Color);
                writer.Write(i.Duration);
            }
            writer.Write(FrameInterval);
            writer.Write(FireAndForget);
        }
    }
}
