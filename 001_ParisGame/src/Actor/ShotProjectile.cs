/*
 * Draws a projectile through directional animations and a floor shadow. Throw picks the active
 * animation from the throw direction. Reset restores the plain active animation and shows the
 * shadow unless the projectile is strictly 2D. Each tick moves the shadow to the projectile's
 * position. Death hides the shadow when RemoveShadowOnDeath is set. RenderShadow draws the shadow
 * only while it is visible.
 */
using System;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Attacks;
using Paris.Game.Effects;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A projectile drawn from an animation set: it shows its pre-active animation until it is
    /// thrown, then the active animation that fits its direction (straight, diagonal or
    /// vertical), and casts a shadow on the floor under it.
    /// </summary>
    public class ShotProjectile : Projectile
    {
        protected const string CATEGORY_SHOT = "Shot";

        #region Properties

        [GameObjectAttributes]
        [Category(CATEGORY_SHOT)]
        public AnimationID ActiveAnimation { get; set; } = new AnimationID();
        public bool ActiveAnimationReverseOnFlip { get; set; }
        public AnimationID ActiveDiagonalUpAnimation { get; set; } = new AnimationID();
        public AnimationID ActiveDiagonalDownAnimation { get; set; } = new AnimationID();
        public bool ActiveDiagonalDownAnimationVerticalFlip { get; set; }
        public AnimationID ActiveVerticalUpAnimation { get; set; } = new AnimationID();
        public AnimationID ActiveVerticalDownAnimation { get; set; } = new AnimationID();
        public bool ActiveVerticalDownAnimationVerticalFlip { get; set; }

        public AnimationID PreActiveAnimation { get; set; } = new AnimationID();
        public bool PreActiveAnimationReverseOnFlip { get; set; }
        public AnimationID PreActiveDiagonalUpAnimation { get; set; } = new AnimationID();
        public AnimationID PreActiveDiagonalDownAnimation { get; set; } = new AnimationID();
        public bool PreActiveDiagonalDownAnimationVerticalFlip { get; set; }
        public AnimationID PreActiveVerticalUpAnimation { get; set; } = new AnimationID();
        public AnimationID PreActiveVerticalDownAnimation { get; set; } = new AnimationID();
        public bool PreActiveVerticalDownAnimationVerticalFlip { get; set; }

        public AnimationID BlobAnimation { get; set; } = new AnimationID();
        public AnimationID DeathGroundAnimation { get; set; } = new AnimationID();
        public AnimationID ShadowOverrideAnimation { get; set; } = new AnimationID();

        public bool IsStrictly2D { get; set; }
        public bool RemoveAttackBoxWhenGrounded { get; set; }
        public bool RemoveShadowOnDeath { get; set; } = true;
        public bool RotateWithThrowDirection { get; set; }
        public bool StartActiveOnRandomFrame { get; set; }
        public Vector2 ShadowSilhouetteCustomScale { get; set; } = Vector2.One;

        /// <summary>
        /// Nothing is stored on the projectile itself: the property forwards to the shadow
        /// renderer, so the value lives in _shadow.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_SHOT)]
        public ShadowRenderer.ShadowTypes ShadowType
        {
            get { return _shadow.ShadowType; }
            set { _shadow.ShadowType = value; }
        }

        #endregion

        /// <summary>
        /// Owned by this projectile. Reset and StateDead set its visibility, and Tick sets its
        /// position.
        /// </summary>
        protected ShadowRenderer _shadow = new ShadowRenderer();

        public override void Reset()
        {
            base.Reset();

            // A strictly 2D projectile gets no shadow. A reset also brings back a shadow that was
            // hidden at death.
            _shadow.Visible = !IsStrictly2D;
            // Restoring the plain animation keeps a direction chosen by an earlier throw from
            // carrying over.
            _activeAnimation = ActiveAnimation;
        }

        public override void Throw(GameObject2d owner, ProjectileAttackStats attack, Vector3 throwDirection, Vector3 acceleration, Vector3 speed, Vector3 maxSpeed, GameObject2d[] objectsToIgnore = null, bool playSpawnSound = true)
        {
            // The animation is chosen from the raw throw direction before base.Throw is called.
            _activeAnimation = SelectDirectionalAnimation(throwDirection);
            base.Throw(owner, attack, throwDirection, acceleration, speed, maxSpeed, objectsToIgnore, playSpawnSound);
        }

        /// <summary>
        /// The active animation that fits a direction: vertical when it has no horizontal part,
        /// diagonal when it has both, and the plain active animation otherwise or when the
        /// fitting one is not set.
        /// </summary>
        protected AnimationID SelectDirectionalAnimation(Vector3 direction)
        {
            AnimationID animation = null;
            // The up or down part is Z when Z is non-zero, otherwise the negated Y, and a positive
            // value picks an up animation. For example, (0, -1, 0) gives 1, which is up.
            float vertical = direction.Z != 0f ? direction.Z : -direction.Y;

            // For example, (0, 0, -1) has no X, so the vertical down animation is picked. (1, 0,
            // 1) has both parts, so the diagonal up animation is picked, unless IsStrictly2D, in
            // which case the plain animation is used.
            if (vertical != 0f && direction.X == 0f)
            {
                animation = vertical > 0f ? ActiveVerticalUpAnimation : ActiveVerticalDownAnimation;
            }
            else if (vertical != 0f && !IsStrictly2D)
            {
                animation = vertical > 0f ? ActiveDiagonalUpAnimation : ActiveDiagonalDownAnimation;
            }

            // An unset animation (null or empty) falls back to ActiveAnimation. So does a
            // direction with no up or down part, such as (1, 0, 0) or a zero vector.
            if (animation == null || animation.IsEmpty)
            {
                animation = ActiveAnimation;
            }

            return animation;
        }

        public override void StateDead(StateStep stateStep, float deltaTime)
        {
            // The shadow is hidden only on Enter, once when death begins. The base handler runs on
            // every step.
            if (stateStep == StateStep.Enter && RemoveShadowOnDeath)
            {
                _shadow.Visible = false;
            }

            base.StateDead(stateStep, deltaTime);
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            // The shadow takes the position as it stands after base.Tick.
            _shadow.ObjectPosition = Position;
            _shadow.Tick(deltaTime);
        }

        public override void RenderShadow()
        {
            // Three conditions must all hold: the shadow is visible, the projectile is visible,
            // and the type that ShadowRenderer resolves as effective is not None.
            if (_shadow.Visible && Visible && ShadowRenderer.GetEffectiveShadowType(_shadow.ShadowType) != ShadowRenderer.ShadowTypes.None)
            {
                _shadow.Render(GetRenderFlatPriority());
            }
        }
    }
}
