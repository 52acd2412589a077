/*
 * Holds a sentry statue's tuning data. This covers the idle, trigger, activate and deactivate
 * animations and the hurt, triggered, deactivate and reactivate sounds. It also holds the statue's
 * hit points, its deactivation and no-hit reset times, and the depth of its vulnerability box.
 */
using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.Graphics.Animations;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A sentry statue known only from its data: its animations and sounds, its HP, its
    /// deactivation and reset times.
    /// </summary>
    public class SentryStatue : Actor2d
    {
        #region Fields

        /// <summary>
        /// Each animation and sound ID, and the depth range, starts as a fresh instance rather than
        /// null, so reading one before data is loaded does not give null.
        /// </summary>
        public AnimationID ActivateAnimation { get; set; } = new AnimationID();
        public AnimationID DeactivateAnimation { get; set; } = new AnimationID();
        public SoundID DeactivateSound { get; set; } = new SoundID();
        public float DeactivationTime { get; set; }
        public SoundID HurtSound { get; set; } = new SoundID();
        public AnimationID IdleAnimation { get; set; } = new AnimationID();
        public int MaxHP { get; set; }
        public SoundID ReactivateSound { get; set; } = new SoundID();
        public float ResetAfterTimeWithNoHits { get; set; }
        public bool ShakeOnHurt { get; set; }
        public AnimationID TriggerAnimation { get; set; } = new AnimationID();
        public SoundID TriggeredSound { get; set; } = new SoundID();
        public Range VulnerabilityBoxDepth { get; set; } = new Range();

        #endregion
    }
}
