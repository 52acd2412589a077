/*
 * Holds the data of a fixed hazard as settable properties and adds no behaviour of its own. The
 * data covers the attack it delivers, the targets it hits, its attack delay and duration, a
 * looping attack sound and a default palette. Its animations come as a main set and a matching
 * overlay set, each with idle, pre-attack, attack and post-attack entries, plus a waiting
 * animation.
 */
using Paris.Engine.Audio;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Attacks;
using Paris.Game.Damage;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A hazard fixed in the scene, known only from its data: its attack, its timing and its
    /// animations.
    /// </summary>
    public class StaticHazard : AnimatedGameObject
    {
        #region Fields

        public bool AlwaysHurt { get; set; }
        /// <summary>
        /// Each ID-typed property starts as a new ID object, so one that was never assigned reads
        /// as an object rather than null.
        /// </summary>
        public AttackID Attack { get; set; } = new AttackID();
        public AnimationID AttackAnimation { get; set; } = new AnimationID();
        public float AttackDelay { get; set; }
        public float AttackDuration { get; set; }
        public SoundID AttackSoundLoop { get; set; } = new SoundID();
        public AttackTargetType AttackTargets { get; set; }
        public AnimationTextureID DefaultPalette { get; set; } = new AnimationTextureID();
        public AnimationID IdleAnimation { get; set; } = new AnimationID();
        /// <summary>
        /// The four overlay animations mirror the idle, pre-attack, attack and post-attack entries
        /// of the main set.
        /// </summary>
        public AnimationID OverlayAttackAnimation { get; set; } = new AnimationID();
        public AnimationID OverlayIdleAnimation { get; set; } = new AnimationID();
        public AnimationID OverlayPostAttackAnimation { get; set; } = new AnimationID();
        public AnimationID OverlayPreAttackAnimation { get; set; } = new AnimationID();
        public AnimationID PostAttackAnimation { get; set; } = new AnimationID();
        public AnimationID PreAttackAnimation { get; set; } = new AnimationID();
        public AnimationID WaitingAnimation { get; set; } = new AnimationID();

        #endregion
    }
}
