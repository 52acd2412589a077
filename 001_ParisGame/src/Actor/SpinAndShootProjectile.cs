/*
 * Moves a projectile through three phases: it is thrown but held still, then circles its target,
 * then is released along its throw direction with a shoot animation and sound. The first throw,
 * made while waiting, stores the acceleration and speeds and switches the move type to spinning
 * around the target. StartSpin and Shoot reuse those stored values for their own throws. Shoot
 * sets a flag that the next idle update uses to throw once more, switch to the shoot animation and
 * play the end sound. A tinted flash effect, started and stopped by ToggleBlink, is ticked and
 * rendered along with the projectile.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Context;
using Paris.Engine.Effects;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Graphics.Shaders;
using Paris.Game.Attacks;
using System.ComponentModel;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Projectile that starts spinning around its target and can then be released in a chosen direction.
    /// </summary>
    public class SpinAndShootProjectile : ShotProjectile
    {
        protected const string CATEGORY_SPINSHOOT = "Spin and Shoot Properties";

        /// <summary>
        /// Phase of the projectile: Waiting holds it in place, Spinning lets it circle, and
        /// Shooting restores the configured move type.
        /// </summary>
        protected enum SpinAndShootState
        {
            Waiting,
            Spinning,
            Shooting
        }

        private SpinAndShootState _movementState;
        /// <summary>
        /// The move type configured on the projectile, captured in Init before any throw replaces
        /// it with SpinAroundTarget.
        /// </summary>
        private MoveType _shootMoveType;

        /// <summary>
        /// Throw values saved from the throw made while Waiting. StartSpin, Shoot and the idle
        /// update pass them again, and Shoot may negate the two speeds.
        /// </summary>
        private Vector3 _acceleration;
        private Vector3 _speed;
        private Vector3 _maxSpeed;

        private bool _isBlinking;
        /// <summary>
        /// Set by Shoot and cleared by the next idle update, so the shoot animation and sound play
        /// once per Shoot call.
        /// </summary>
        private bool _readyToShoot;

        private ITintedFlashFX _tintedFlashFX;

        /// <summary>
        /// Direction in which projectile stops spinning and is shot.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_SPINSHOOT)]
        [Description("Direction in which projectile stops spinning and is shot.")]
        public Vector3 ShootAtDirection { get; set; } = Vector3.Right;

        /// <summary>
        /// Direction in which projectile starts to blink to announce it's about to be shot.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_SPINSHOOT)]
        [Description("Direction in which projectile starts to blink to announce it's about to be shot.")]
        public Vector3 StartBlinkAtDirection { get; set; } = Vector3.Left;

        /// <summary>
        /// Projectile won't blink or be shot unless it has spun at least this long.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_SPINSHOOT)]
        [Description("Projectile won't blink or be shot unless it has spun at least this long.")]
        public float MinimumSpinTime { get; set; } = 0.5f;

        /// <summary>
        /// Can the spinning projectiles do damage?
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_SPINSHOOT)]
        [Description("Can the spinning projectiles do damage?")]
        public bool CanHurtDuringSpin { get; set; }

        /// <summary>
        /// Can the projectile be destroyed while it's spinning?
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_SPINSHOOT)]
        [Description("Can the projectile be destroyed while it's spinning?")]
        public bool CanDieDuringSpin { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_SPINSHOOT)]
        public AnimationID AnimationSpin { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_SPINSHOOT)]
        public AnimationID AnimationShoot { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category("Sound")]
        [Description("")]
        public SoundID EndSpinSound { get; set; } = new SoundID("");

        public override void Init()
        {
            base.Init();

            AnimationSpin.Source = Animator;
            AnimationShoot.Source = Animator;

            // Indexed animation data needs the indexed flash shader. Anything else, including
            // missing animation data, gets the standard one.
            if (Animator.AnimationData != null && Animator.AnimationData.HasIndexedShader)
                _tintedFlashFX = new IndexedTintedFlashFX(GameContextManager.Singleton.IndexedTintedFlashShader);
            else
                _tintedFlashFX = new StandardTintedFlashFX(GameContextManager.Singleton.StandardTintedFlashShader);

                // In editor mode the effect is created but not initialised, and Uninit and Reset
                // skip it in the same way.
                if (!ContextManager.Singleton.EditorMode)
            {
                _tintedFlashFX.Init();
                _tintedFlashFX.Interruptible = true;
            }

            // Captured after base.Init so that the shot phase and Reset can put this move type
            // back.
            _shootMoveType = ProjectileMoveType;
        }

        public override void Uninit()
        {
            base.Uninit();

            if (!ContextManager.Singleton.EditorMode)
                _tintedFlashFX.Uninit();
        }

        public override void Reset()
        {
            base.Reset();

            _movementState = SpinAndShootState.Waiting;
            // Undoes the SpinAroundTarget move type that an earlier throw may have left in place.
            ProjectileMoveType = _shootMoveType;

            if (!ContextManager.Singleton.EditorMode)
                _tintedFlashFX.Reset();
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            _tintedFlashFX.Tick(deltaTime);
        }

        public override void Render()
        {
            float renderPriority = GetRenderPriority();

            base.Render();

            // The flash overlay is drawn only when it is active and the animator itself is
            // rendered on screen. It uses the priority read before base.Render.
            if (_tintedFlashFX.Active)
                if (ShouldRenderAnimator)
                    if (IsVisibleOnScreen)
                        if (Animator.VisibleAndRendered)
                            _tintedFlashFX.Render(Animator, renderPriority);
        }

        public override void Throw(GameObject2d owner, ProjectileAttackStats attack, Vector3 throwDirection, Vector3 acceleration, Vector3 speed, Vector3 maxSpeed, GameObject2d[] objectsToIgnore = null, bool playSpawnSound = true)
        {
            Owner = owner;

            // A throw while Spinning changes nothing here, so the spin move type set by the
            // earlier Waiting throw stays in force.
            switch (_movementState)
            {
                // save the throw parameters if this is the initial throw / spin 
                case SpinAndShootState.Waiting:
                    _acceleration = acceleration;
                    _speed = speed;
                    _maxSpeed = maxSpeed;
                    ProjectileMoveType = MoveType.SpinAroundTarget;
                    break;
                // if this is the shot, restore the shot move type
                case SpinAndShootState.Shooting:
                    ProjectileMoveType = _shootMoveType;
                    break;
            }

            base.Throw(owner, attack, throwDirection, acceleration, speed, maxSpeed, objectsToIgnore, playSpawnSound);
        }

        /// <summary>
        /// While Waiting the move type is already SpinAroundTarget, so this check is what keeps a
        /// thrown projectile in place until StartSpin.
        /// </summary>
        protected override void MoveSpinAroundTarget(Vector3 lastDirection, float deltaTime)
        {
            if (_movementState == SpinAndShootState.Waiting)
                return;

            base.MoveSpinAroundTarget(lastDirection, deltaTime);
        }

        public void StartSpin()
        {
            // reset or call to get the object going by basing the spin direction around its target
            _movementState = SpinAndShootState.Spinning;
            // Passing false keeps the spawn sound from playing again on this re-throw.
            Throw(Owner, _currentAttack, ThrowDirection, _acceleration, _speed, _maxSpeed, ObjectsToIgnore, false);
        }

        public void Shoot(bool isFacingRight)
        {
            // turn off spinning, move in the direction of target and change the animation
            _movementState = SpinAndShootState.Shooting;
            _readyToShoot = true;

            // display could have changed direction while spinning
            if ((ThrowDirection.X > 0) != isFacingRight)
            {
                ThrowDirection = new Vector3(ThrowDirection.X * -1, ThrowDirection.Y, ThrowDirection.Z);
                _speed *= -1f;
                _maxSpeed *= -1f;
            }

            // Because the state is now Shooting, this throw restores the configured move type
            // instead of spinning.
            Throw(Owner, _currentAttack, ThrowDirection, _acceleration, _speed, _maxSpeed, ObjectsToIgnore, false);
        }

        public void ToggleBlink(bool doBlink)
        {
            _isBlinking = doBlink;

            // A true value starts a white flash in normal mode, and a false value stops the
            // effect.
            if (doBlink)
                _tintedFlashFX.Start(TintedFlashMode.Normal, Color.White, 2f, 0.2f, null);
            else
                _tintedFlashFX.Stop();
        }

        public override void StateIdle(StateStep stateStep, float deltaTime)
        {
            base.StateIdle(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.Start:
                    // Entering idle always returns to Waiting, so the projectile stays still until
                    // StartSpin, even if it has already been thrown.
                    _movementState = SpinAndShootState.Waiting;

                    if (AnimationSpin != null)
                        if (!AnimationSpin.IsEmpty)
                        {
                            _activeAnimation = AnimationSpin;
                            PlayAnimation(AnimationSpin.ID);
                        }
                    break;

                case StateStep.Update:
                    // Repeats the shooting throw with the values Shoot may have flipped. It then
                    // switches to the shoot animation if one is set and plays the end-of-spin
                    // sound.
                    if (_readyToShoot)
                    {
                        _movementState = SpinAndShootState.Shooting;
                        _readyToShoot = false;

                        Throw(Owner, _currentAttack, ThrowDirection, _acceleration, _speed, _maxSpeed, ObjectsToIgnore, false);

                        if (AnimationShoot != null)
                            if (!AnimationShoot.IsEmpty)
                            {
                                _activeAnimation = AnimationShoot;
                                PlayAnimation(AnimationShoot.ID);
                            }

                        AudioManagerBase.Singleton.PlaySound(EndSpinSound);
                    }
                    break;
            }
        }
    }
}
