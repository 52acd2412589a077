/*
 * Adds a fading trail behind a shot projectile and stretches its hit boxes along that trail. Init
 * builds the Trail from the trail settings and, outside editor mode, binds it to the Animator;
 * Tick and Render forward to it every frame. The idle state starts the trail once, on its first
 * Run step. The dead state holds death completion until the trail has had TrailInterval *
 * TrailSize seconds to fade. Reset clears the timers and re-binds the trail so the object can be
 * reused.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Context;
using Paris.Engine.FSM;
using Paris.Game.Effects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Paris.Game.Actor
{
    public class BurstProjectile : ShotProjectile
    {
        protected const string CATEGORY_TRAIL = "Class - Trail";

        [GameObjectAttributes]
        [Category(CATEGORY_TRAIL)]
        [Description("Should this projectile show a trail?")]
        public bool HasTrail { get; set; } = true;

        [GameObjectAttributes]
        [Category(CATEGORY_TRAIL)]
        [Description("Should this projectile's attackBox be extended following the trail?")]
        public bool ExtendHitbox { get; set; } = true;

        [GameObjectAttributes]
        [Category(CATEGORY_TRAIL)]
        [Description("Number of elements forming the Trail")]
        public int TrailSize { get; set; } = 7;

        [GameObjectAttributes]
        [Category(CATEGORY_TRAIL)]
        [Description("Interval between each Trail element")]
        public float TrailInterval { get; set; } = 1f / 30.0f;

        [GameObjectAttributes]
        [Category(CATEGORY_TRAIL)]
        public int TrailInterpolationLevel { get; set; } = 4;

        public List<Color> TrailColors { get; set; } = new List<Color>();

        /// <summary>
        /// Stays null when HasTrail was false at Init, which is why most calls on it use the
        /// null-conditional operator.
        /// </summary>
        private Trail _trail;
        /// <summary>
        /// Time spent waiting in the dead state after the death animations finish, compared against
        /// _trailDeathDelay.
        /// </summary>
        private float _trailDeathTimer;
        private float _trailDeathDelay;
        /// <summary>
        /// Makes sure the trail is started only once per life; Reset clears it.
        /// </summary>
        private bool _trailActive = false;

        public override void Reset()
        {
            _trailActive = false;
            _trailDeathTimer = 0.0f;
            _trailDeathDelay = 0.0f;
            base.Reset();

            if (HasTrail)
            {
                // May still be null if Init has not run yet, so both calls are null-conditional.
                _trail?.Reset();
                _trail?.Setup(Animator);
            }
        }

        public override void Init()
        {
            base.Init();

            if (!HasTrail)
            {
                return;
            }

            _trail = new Trail(TrailSize, TrailInterval, TrailInterpolationLevel);

            // In editor mode the trail is created but never initialised or bound to the Animator,
            // and Render skips it there too.
            if (!ContextManager.Singleton.EditorMode)
            {
                _trail?.Init(Animator.AnimationData.HasIndexedShader);
                _trail?.Setup(Animator);
            }
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            if (HasTrail)
            {
                _trail?.Tick(deltaTime);
            }
        }

        public override void Render()
        {
            float renderPriority = this.GetRenderPriority();

            if (ShouldRenderAnimator)
            {
                if (!ContextManager.Singleton.EditorMode)
                {
                    if (HasTrail)
                    {
                        // Gets the projectile's own render priority so the trail sorts together
                        // with it.
                        _trail?.Render(renderPriority);
                    }
                }
            }

            base.Render();
        }

        /// <summary>
        /// deltaTime is not used. With the defaults this is 7 * (1/30) ≈ 0.233 seconds, the time
        /// one trail element takes to pass the full length.
        /// </summary>
        protected float GetDeathDelay(float deltaTime)
        {
            return TrailInterval * TrailSize;
        }

        protected Rectangle ExtendRectangleOnTrail(Rectangle rect)
        {
            // Empty boxes and stationary projectiles keep their box unchanged.
            if (rect.IsEmpty || BodyComponent.Displacement.Speed.Length() == 0)
            {
                return rect;
            }

            // Only purely horizontal movement is stretched.
            if (BodyComponent.Displacement.Speed.Y != 0 || BodyComponent.Displacement.Speed.Z != 0)
            {
                return rect;
            }

            // Example: Speed.X = 300 gives 300 * (1/30) * 7 = 70, so X shifts by -70 and the width
            // grows by 70, covering the area behind a right-moving shot. Speed.X = -300 gives -70,
            // X stays put and the width grows by 70 to the right.
            int trailLen = (int)(BodyComponent.Displacement.Speed.X * TrailInterval * TrailSize);
            int trailDir = trailLen < 0 ? 0 : -trailLen;

            return new Rectangle(rect.X + trailDir, rect.Y, rect.Width + Math.Abs(trailLen), rect.Height);
        }

        public override Rectangle GetAttackBox(int index, bool global = true)
        {
            Rectangle rect = base.GetAttackBox(index, global);

            // Attack boxes need both flags. Vulnerability boxes below only need HasTrail.
            if (!HasTrail || !ExtendHitbox)
            {
                return rect;
            }

            return ExtendRectangleOnTrail(rect);
        }
        public override Rectangle GetVulnerabilityBox(int index, bool global = true)
        {
            Rectangle rect = base.GetVulnerabilityBox(index, global);

            if (!HasTrail)
            {
                return rect;
            }

            return ExtendRectangleOnTrail(rect);
        }

        public override void StateIdle(StateStep stateStep, float deltaTime)
        {
            base.StateIdle(stateStep, deltaTime);

            if (!HasTrail) return;

            switch (stateStep)
            {
                case StateStep.Trigger:
                    {
                        // Adds the trail duration so the object is not destroyed off screen before
                        // its trail has had that time.
                        MinimumOffScreenTimeBeforeDestroying += GetDeathDelay(deltaTime);
                    }
                    break;
                case StateStep.Run:
                    {
                        if (!_trailActive)
                        {
                            _trail.Start(TrailColors.ToArray(), true);
                            _trailActive = true;
                        }
                    }
                    break;
                case StateStep.Exit:
                    break;
                default:
                    break;
            }
        }

        public override void StateDead(StateStep stateStep, float deltaTime)
        {
            base.StateDead(stateStep, deltaTime);

            if (!HasTrail) return;

            switch (stateStep)
            {
                case StateStep.Trigger:
                    {
                        // Keeps the projectile visible while it dies, and resets the fade timer
                        // for this death.
                        Visible = true;
                        _trailDeathDelay = GetDeathDelay(deltaTime);
                        _trailDeathTimer = 0.0f;
                    }
                    break;
                case StateStep.Run:
                    {
                        // Death animations are done when none is set, when the death animation has
                        // finished and there is no post-death animation, or when the post-death
                        // animation has finished.
                        if (DeathAnimation.IsEmpty || (PostDeathAnimation.IsEmpty && Animator.CurrentAnimationID == DeathAnimation.GetAnimID() && Animator.Finished) || (Animator.CurrentAnimationID == PostDeathAnimation.GetAnimID() && Animator.Finished))
                        {
                            if (_trailDeathTimer >= _trailDeathDelay)
                            {
                                _deathComplete = true;
                            }
                            else
                            {
                                _trailDeathTimer += deltaTime;
                                // Clears any completion flag set earlier this step by
                                // base.StateDead, so death waits for the trail delay.
                                if (_deathComplete)
                                {
                                    _deathComplete = false;
                                }
                            }
                        }
                        else
                        {
                            _deathComplete = false;
                        }
                    }
                    break;
                case StateStep.Exit:
                    {
                        // Stops and clears the trail on leaving the dead state, ready for the next
                        // Reset.
                        _trail.Stop();
                        _trail.Reset();
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
