/*
 * Runs a thrown projectile that can be held in place before it flies. HoldUntilActivation saves
 * the current motion, zeroes it and starts a countdown. While the countdown runs, Tick skips the
 * base shot logic entirely. When the countdown ends, Tick restores the saved motion, shows the
 * projectile and resumes its active animation in that same frame. Reset clears the countdown.
 */
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Attacks;
using Paris.Game.Damage;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A shot thrown or dropped onto the playfield: it can hold still, hidden or shown, until it
    /// is activated, and then flies and falls as it was thrown.
    /// </summary>
    public class ThrowableProjectile : ShotProjectile
    {
        public AttackTargetType AttackTargets { get; set; } = AttackTargetType.Combatant;
        public bool BlockWaveCompletion { get; set; }
        public bool BreakOnDrop { get; set; }
        public bool CanCameraShakeOnImpact { get; set; }
        [Description("Seconds every projectile of this kind waits before it activates.")]
        public float ClassActivationDelay { get; set; }
        [Description("Seconds added to the wait before activation.")]
        public float ExtraActivationDelay { get; set; }
        public float GravityFactor { get; set; } = 1f;
        public AnimationID IdleAnimation { get; set; } = new AnimationID();
        public bool ShowWarningMarker { get; set; }
        public AttackID TriggeredAttack { get; set; } = new AttackID();
        [Description("Shows the projectile while it waits for its activation.")]
        public bool VisibleWhenWaiting { get; set; }
        public AnimationID WarningAnimation { get; set; } = new AnimationID();
        public string WarningMarker { get; set; }

        /// <summary>
        /// True only while the countdown set by HoldUntilActivation is still above zero.
        /// </summary>
        public bool IsWaitingForActivation => _activationTimer > 0f;

        private float _activationTimer;
        private Vector3 _heldSpeed;
        private Vector3 _heldMaxSpeed;
        private Vector3 _heldAcceleration;

        public override void Reset()
        {
            base.Reset();
            // Clearing the timer keeps a reused projectile from starting out held.
            _activationTimer = 0f;
        }

        /// <summary>
        /// Holds the projectile where it is for the delay (with the class and extra delays
        /// added), then lets it go as it was thrown.
        /// </summary>
        protected void HoldUntilActivation(float delay)
        {
            // Example: a delay of 0.5 with ClassActivationDelay 0.25 and ExtraActivationDelay 0
            // holds the projectile for 0.75 seconds.
            _activationTimer = delay + ClassActivationDelay + ExtraActivationDelay;
            // A total of zero or less returns before any motion is saved or zeroed. The projectile
            // then flies at once, and Tick never enters its hold branch.
            if (_activationTimer <= 0f)
            {
                return;
            }

            // Saves speed, max speed and acceleration for Tick to restore. Max speed and
            // acceleration are zeroed along with speed so the projectile cannot gain speed while
            // held.
            _heldSpeed = BodyComponent.Displacement.Speed;
            _heldMaxSpeed = BodyComponent.Displacement.MaxSpeed;
            _heldAcceleration = BodyComponent.Displacement.Acceleration;
            BodyComponent.Displacement.ResetSpeed();
            BodyComponent.Displacement.MaxSpeed = Vector3.Zero;
            BodyComponent.Displacement.Acceleration = Vector3.Zero;
            // While waiting, the projectile is hidden unless VisibleWhenWaiting is set.
            Visible = VisibleWhenWaiting;
            if (!WarningAnimation.IsEmpty)
            {
                PlayAnimation(WarningAnimation.ID);
            }
        }

        public override void Tick(float deltaTime)
        {
            if (_activationTimer > 0f)
            {
                _activationTimer -= deltaTime;
                // On the frame the timer crosses zero, the saved motion comes back and the
                // projectile becomes visible. _activeAnimation replaces any warning animation, and
                // control falls through to base.Tick in the same frame.
                if (_activationTimer <= 0f)
                {
                    BodyComponent.Displacement.Speed = _heldSpeed;
                    BodyComponent.Displacement.MaxSpeed = _heldMaxSpeed;
                    BodyComponent.Displacement.Acceleration = _heldAcceleration;
                    Visible = true;
                    if (_activeAnimation != null && !_activeAnimation.IsEmpty)
                    {
                        PlayAnimation(_activeAnimation.ID);
                    }
                }
                else
                {
                    // While still counting down, Tick returns here so the base class does not move
                    // or update the shot.
                    return;
                }
            }

            base.Tick(deltaTime);
        }
    }
}
