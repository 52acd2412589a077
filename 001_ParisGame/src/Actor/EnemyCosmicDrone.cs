/*
 * An enemy that flies in a straight line and bounces. It reverses its horizontal speed when its
 * next step would leave the camera's collision bounds or it hits the playfield on X, and its
 * vertical speed when it hits the playfield on Y. Outside editor mode, Reset picks the spawn or
 * idle state, and the idle, pending, roaming and seeking states all pass through StateSetup into
 * the pinball movement state. Tick accumulates time and forces the KO state once TimeLimit is
 * reached. KO then despawns the drone after its animation and death effect end. The direction is
 * not stored anywhere: it is read from the current speed vector.
 */
using Paris.Engine.Graphics.Animations;
using System.ComponentModel;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Paris.Engine.Context;
using Paris.Engine.Graphics;
using Paris.Engine.Attributes;
using Paris.Engine.Helper;
using Paris.Engine.Scene;
using Microsoft.Xna.Framework.Input;
using Paris.Engine.FSM;

namespace Paris.Game.Actor
{
    public class EnemyCosmicDrone : Enemy
    {
        protected const string CATEGORY_DRONE = "Drone";

        /// <summary>
        /// Editor-set value; Reset copies it into _moveType, so a change only takes effect on the
        /// next Reset.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_DRONE)]
        [Description("How the Drone moves.\n" +
            "- Pinbal: Starts with a random direction, and bounce on playfield bounds and camera bounds.")]
        public MovementType MoveType { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_DRONE)]
        [Description("Animation to play on spawn")]
        public AnimationID SpawnAnim { get; set; } = new AnimationID();

        /// <summary>
        /// Counted in the same units as the deltaTime passed to Tick, against _timeCounter.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_DRONE)]
        [Description("Time limit before automatically dying.")]
        public float TimeLimit { get; set; } = 8;

        private MovementType _moveType;
        /// <summary>
        /// Time accumulated by Tick since the last Reset.
        /// </summary>
        private float _timeCounter;

        /// <summary>
        /// Derived from the body's speed each time it is read. A stopped body yields Vector2.Zero,
        /// which StateMovePinball treats as the cue to pick a random heading.
        /// </summary>
        private Vector2 _moveDirection => BodyComponent.Displacement.Speed.To2D().NormalizedOrZero();

        public enum MovementType
        {
            Pinball
        }

        public enum DroneState
        {
            MovePinball = 32
        }

        public override void Init()
        {
            base.Init();

            // Gives the spawn animation this actor's animator as its source, before Reset may play
            // it in StateSpawning.
            SpawnAnim.Source = Animator;
        }

        public override void Reset()
        {
            base.Reset();

            _moveType = MoveType;
            _timeCounter = 0;

            // Set if in game
            if (!ContextManager.Singleton.EditorMode)
            {
                // Returns early with no state change when the body is missing, since every
                // movement state writes to BodyComponent.
                if (BodyComponent == null)
                    return;

                // With a spawn animation, StateSpawning plays it and then moves to StateIdle;
                // otherwise idle is entered directly. Either way, idle's first Execute leads into
                // the pinball state.
                if (!SpawnAnim.IsEmpty)
                {
                    _fsm.ChangeState(StateSpawning);
                }
                else
                {
                    _fsm.ChangeState(StateIdle);
                }
            }
        }

        public override void Uninit()
        {
            base.Uninit();
        }

        protected override void AddStates()
        {
            base.AddStates();

            // Registers the extra state so that ChangeState(StateMovePinball) has a target.
            _fsm.AddState(new State(StateMovePinball));
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            // The check comes before the increment. With deltaTime 0.5 and TimeLimit 8, the
            // counter reaches 8 after 16 ticks, and the 17th tick requests KO.
            if (_timeCounter >= TimeLimit)
            {
                _fsm.ChangeState(StateKO);
            }
            _timeCounter += deltaTime;
        }

        /// <summary>
        /// Left empty so the drone never turns to face anything and keeps the heading set by its
        /// speed.
        /// </summary>
        public override void CheckSeekingTurn()
        {
            // Dont turn
        }

        private void GoToMoveState()
        {
            // Pinball is the only movement type; any other value leaves the current state
            // unchanged.
            if (_moveType == MovementType.Pinball)
            {
                _fsm.ChangeState(StateMovePinball);
                return;
            }
        }

        protected void CheckCollisions(float deltaTime)
        {
            // The camera test projects X one step ahead but pins Y to the bounds' centre, so only
            // horizontal exits are caught there. Vertical bounces come only from playfield hits.
            // For example, X 100, direction (1,0), WalkSpeed 2 and factor 1 give a probe X of 102;
            // if that falls outside the bounds, X speed flips.
            var collisionBounds = (Scene2d.Active?.CurrentCamera).GetCollisionBounds();

            //change direction if entity gets outside of camera bounds or collides with any object physically
            if(!collisionBounds.Contains((int)(Position2D + _moveDirection * WalkSpeed * CurrentMovementSpeedFactor).X, collisionBounds.Center.Y) || BodyComponent.HasCollidedWithPlayfieldOnX)
            {
                BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.InvertX();
            }
            if (BodyComponent.HasCollidedWithPlayfieldOnY)
            {
                // Mirrors the vertical speed, leaving X unchanged.
                BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithY(-BodyComponent.Displacement.Speed.Y);
            }
        }

        // Can be used for external code use to change the moving direction during gameplay.
        public void SetDirection(Vector2 normalizedDirection)
        {
            // Normalized again so the caller's vector length never changes the speed, which is
            // always WalkSpeed times the speed factor, with Z set to 0.
            normalizedDirection.Normalize();
            BodyComponent.Displacement.Speed = new Vector3(normalizedDirection * WalkSpeed * CurrentMovementSpeedFactor, 0);
        }

        // --------------------------------
        // States
        // --------------------------------
        protected void StateSetup(StateStep stateStep, float deltaTime)
        {
            // Acts only on Execute; Start and End steps pass through without effect.
            switch (stateStep)
            {
                case StateStep.Execute:
                    GoToMoveState();
                    break;
            }
        }

        protected void StateMovePinball(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Execute:
                    // A zero speed, as on first entry, gets a random angle in [0, 2π) turned into
                    // a unit direction.
                    if (_moveDirection == Vector2.Zero)
                    {
                        SetDirection(ParisMath.Vector2FromAngle(ParisMath.GetRandom(0f, MathHelper.TwoPi)));
                    }
                    MoveInDirection(_moveDirection, 
                        WalkSpeed * CurrentMovementSpeedFactor, WalkAcceleration * CurrentMovementSpeedFactor);
                    // Collisions are checked after moving, so a bounce reverses the speed used on
                    // the following tick.
                    CheckCollisions(deltaTime);
                    // Z speed, max speed and acceleration are cleared after each move, so motion
                    // stays on the two axes the bounce logic reads.
                    BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithZ(0);
                    BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithZ(0);
                    BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(0);
                    break;
                case StateStep.End:
                    // Drops any attack left from melee when leaving the movement state.
                    CurrentAttack = null;
                    break;
            }
        }

        protected override void StateAttackMelee(StateStep stateStep, float deltaTime)
        {
            // Runs the base melee step first, then keeps drifting and bouncing, so attacking never
            // halts the drone.
            base.StateAttackMelee(stateStep, deltaTime);
            switch (stateStep)
            {
                case StateStep.Execute:
                    MoveInDirection(_moveDirection,
                       WalkSpeed * CurrentMovementSpeedFactor, WalkAcceleration * CurrentMovementSpeedFactor);
                    CheckCollisions(deltaTime);
                    break;
            }
        }

        protected override void StatePending(StateStep stateStep, float deltaTime)
        {
            // Pending, roaming and seeking all reroute to StateSetup, sending the drone to its
            // movement state instead of the base behaviour.
            StateSetup(stateStep, deltaTime);
        }

        protected override void StateRoaming(StateStep stateStep, float deltaTime)
        {
            StateSetup(stateStep, deltaTime);
        }

        protected override void StateSeeking(StateStep stateStep, float deltaTime)
        {
            StateSetup(stateStep, deltaTime);
        }

        protected override void StateIdle(StateStep stateStep, float deltaTime)
        {
            // Called on every step, including Start and End, before StateSetup handles Execute.
            PlayAnimation(IdleAnim.ID);
            StateSetup(stateStep, deltaTime);
        }

        protected override void StateSpawnWaitingCamBlock(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Start:
                    // While waiting for the camera, the body is disabled and the drone cannot be
                    // hurt; End restores both.
                    BodyComponent.Enabled = false;
                    CanBeHurt = false;
                    PlayAnimation(WalkAnimName);
                    StateSetup(stateStep, deltaTime);
                    break;
                case StateStep.Execute:
                    //Getting sucked in animation on spawn - waits until it's on screen to play full anim
                    if (IsVisibleOnScreen)
                    {
                        // Restarts the walk animation once any other animation has finished, so
                        // the drone keeps looping walk while on screen.
                        if (Animator.Finished && Animator.CurrentAnimationName != WalkAnimName)
                        {
                            Animator.Play(WalkAnimName);
                        }
                        if (_moveType == MovementType.Pinball)
                        {
                            // Drives one pinball step directly without changing state, so the
                            // drone moves while still in this waiting state.
                            StateMovePinball(StateStep.Execute, deltaTime);
                            return;
                        }
                    }
                    break;
                case StateStep.End:
                    BodyComponent.Enabled = true;
                    CanBeHurt = true;
                    break;
            }
        }

        protected override void StateSpawning(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Start:
                    PlayAnimation(SpawnAnim.ID);
                    break;
                case StateStep.Execute:
                    // Waits for the spawn animation to finish, then hands over to idle, which
                    // starts movement.
                    if (Animator.Finished)
                    {
                        _fsm.ChangeState(StateIdle);
                    }
                    break;
            }
        }

        protected override void StateKO(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Start:
                    // Only the instance with authority broadcasts the KO message to the other
                    // instances.
                    if (HasAuthority)
                    {
                        SendMessageAll((int)GameNetworkMessageType.EnemyKO);
                    }
                    PlayAnimation(KOAnim.ID);
                    Die();
                    StartDeath();
                    _deathFX = PlayDeathFX();
                    CanDoDamage = false;
                    StopBodyAttack();
                    break;
                case StateStep.Execute:
                    if (EnemyDespawnOnDeath)
                    {
                        // Hides the sprite once the KO animation finishes, but despawns only after
                        // any death effect stops being active.
                        if (Animator.Finished) Visible = false;
                        if (_deathFX != null && _deathFX.Active) break;
                        this.Despawn();
                    }
                    break;
                case StateStep.End:
                    EndDeath();
                    break;
            }
        }

        // --------------------------------
        // Rendering
        // --------------------------------
        public override void RenderEditor()
        {
            base.RenderEditor();

            Rectangle selectionZone = GetSelectionZone();
            // Places the label at the top edge of the selection zone; bottom alignment makes the
            // text sit just above it.
            Vector2 textPivot = new Vector2(Position2D.X, Position2D.Y - selectionZone.Height / 2);

            var fontId = global::Paris.Engine.Graphics.Renderer.Singleton.DebugFontID;

            // The label shows the configured MoveType, drawn yellow when selected and cyan
            // otherwise.
            global::Paris.Engine.Graphics.Renderer.Singleton.DrawTextAligned(fontId,
                textPivot,
                $"MOVE TYPE: {MoveType}",
                Selected ? Color.Yellow : Color.Cyan,
                Color.Black,
                global::Paris.Engine.Graphics.Renderer.Alignment.Bottom,
                int.MaxValue, 0);
        }

        public override void RenderDebug()
        {
            base.RenderDebug();
        }
    }
}
