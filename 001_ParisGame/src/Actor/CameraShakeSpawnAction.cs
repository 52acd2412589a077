/*
 * Fires one or more camera shakes, with optional rumble, as a step of a spawn sequence. When both
 * delays are zero, Start shakes once at once; otherwise HandleUpdate compares the player's
 * previous and current timers and shakes whenever a delay boundary is crossed. IsDone ends the
 * action once the timer reaches PlaybackDuration, however many shakes fired. Read and Write handle
 * the six properties in the same order, so the two must change together.
 */
using Microsoft.Xna.Framework;
using Paris.Engine.Input;
using System;
using System.ComponentModel;
using System.IO;

namespace Paris.Game.Actor
{
    [DisplayName("Camera Shake")]
    public class CameraShakeSpawnAction : SpawnAction
    {
        [Category("Specific")]
        [Description("The intensity in pixels to shake the screen.")]
        public Vector2 ShakeIntensity { get; set; } = new Vector2(3, 3);

        [Category("Specific")]
        [Description("The duration in seconds to shake the screen when shaking.")]
        public float ShakeDuration { get; set; } = .08f;

        [Category("Specific")]
        [Description("The initial delay before shaking. 0 = no delay.")]
        public float ShakeDelayInitial { get; set; }

        [Category("Specific")]
        [Description("The delay before shaking again. 0 = no repeat.")]
        public float ShakeDelayRepeat { get; set; }

        [Category("Specific")]
        [Description("The total playback duration before finishing the shake.")]
        public float PlaybackDuration { get; set; } = .08f;

        [Category("Specific")]
        [Description("Can this shake rumble the controller?")]
        public bool CanRumble { get; set; }

        public override string UIDisplay => $"Camera shake event over {PlaybackDuration}s:" + 
            (ShakeDelayInitial > 0f ? $" waiting for {ShakeDelayInitial}s" : "") +
            $", shaking with intensity {ShakeIntensity}{(CanRumble ? " and rumble" : "")} for {ShakeDuration}s"
            + ((ShakeDelayInitial > 0f && ShakeDelayRepeat > 0f) ? ", repeating" : "") + (ShakeDelayRepeat > 0f ? $" every {ShakeDelayRepeat}s" : "");

        public override void Start(Enemy owner)
        {
            // Only the no-delay case shakes here; HandleUpdate returns early on this same
            // condition, so a shake is never fired twice.
            if (ShakeDelayInitial == 0 && ShakeDelayRepeat == 0)
            {
                Paris.Engine.Scene.Scene2d.Active.ApplyGeneralCameraShake(ShakeIntensity, ShakeDuration, ((CanRumble) ? RumbleLevel.Normal : RumbleLevel.Off), ParisInputType.Touch, 0);
            }
        }

        public override void Stop(Enemy owner)
        {
            owner.SetSeekDestination(null, false);
        }

        public override bool IsDone(SpawnSequencePlayer player)
        {
            return player.Timer >= PlaybackDuration;
        }

        public override void HandleUpdate(SpawnSequencePlayer player)
        {
            if (ShakeDelayInitial == 0 && ShakeDelayRepeat == 0) return;
            // p and c are the interval indices of the previous and current timer; the period is
            // the repeat delay when set, else the initial delay.
            int p = (int)Math.Floor((player.PreviousTimer - ShakeDelayInitial) / (ShakeDelayRepeat > 0 ? ShakeDelayRepeat : ShakeDelayInitial));
            // Flooring maps times before the initial delay to negative indices, so index 0 starts
            // exactly at the initial delay.
            int c = (int)Math.Floor((player.Timer - ShakeDelayInitial) / (ShakeDelayRepeat > 0 ? ShakeDelayRepeat : ShakeDelayInitial));
            // A shake fires only on the frame that crosses into a new index; a frame that jumps
            // several intervals still fires just one.
            if (p != c)
            {
                // Index 0 is the shake at the initial delay; later indices shake only when
                // repeating. Example: initial 0.5, repeat 0.2, timer 0.48 to 0.52 gives p = -1, c
                // = 0, so it shakes; with repeat 0, timer 0.98 to 1.02 gives p = 0, c = 1, so it
                // does not.
                if (c == 0 || (c >= 1 && ShakeDelayRepeat > 0)) 
                {
                    Paris.Engine.Scene.Scene2d.Active.ApplyGeneralCameraShake(ShakeIntensity, ShakeDuration, ((CanRumble) ? RumbleLevel.Normal : RumbleLevel.Off), ParisInputType.Touch, 0);
                }
            }
        }

        public override void Read(BinaryReader reader)
        {
            ShakeIntensity = Paris.Engine.Helper.NetworkHelper.ReadVector2(reader);
            ShakeDuration = reader.ReadSingle();
            ShakeDelayInitial = reader.ReadSingle();
            ShakeDelayRepeat = reader.ReadSingle();
            PlaybackDuration = reader.ReadSingle();
            CanRumble = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer)
        {
            Paris.Engine.Helper.NetworkHelper.Write(writer, ShakeIntensity);
            writer.Write(ShakeDuration);
            writer.Write(ShakeDelayInitial);
            writer.Write(ShakeDelayRepeat);
            writer.Write(PlaybackDuration);
            writer.Write(CanRumble);
        }
    }
}
