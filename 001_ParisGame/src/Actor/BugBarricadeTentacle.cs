using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Scene;
using System.ComponentModel;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Bug Bacricade enemy
    /// </summary>
    public class BugBarricadeTentacle : Hazard
    {
        private const string CATEGORY_TENTACLE = "Tentacle";

        #region States

        /// <summary>
        /// List of states for the Bug Barricade Tentacle behaviour.
        /// </summary>
        private enum BugBarricadeTentacleState : int
        {
            /// <summary>
            /// Starts at 8, presumably so these values sit after the base hazard states in the same
            /// state machine; overlapping values would clash with them.
            /// </summary>
            Targeting = 8,
            TargetReached,
            Retracted
        }

        #endregion

        #region Animations

        /// <summary>
        /// The animation to follow the target.
        /// </summary>
        [GameObjectAttributes]
        [Category("Tentacle")]
        [Description("Target indicator animation.")]
        public AnimationID FollowTargetAnimation { get; set; } = new AnimationID();

        #endregion

        #region Properties

        /// <summary>
        /// Time after the start of the tracking where the tentacle
        /// will automatically attack if it hasn't reached the player's coordinates.
        /// </summary>
        [GameObjectAttributes]
        [Category("Tentacle")]
        [Description("Time after the start of the tracking where the tentacle will automatically attack if it hasn't reached the player's coordinates.")]
        public float AutomaticAttackTimeout { get; set; } = 3.0f;

        /// <summary>
        /// Breif ttime after the tentacle has reached the target's coordinates to do another check of its position and attack.
        /// </summary>
        [GameObjectAttributes]
        [Category("Tentacle")]
        [Description("Brief delay before the tentacle attacks the player after having reached the target position.")]
        public float TargetAttackDelay { get; set; } = 0.25f;

        /// <summary>
        /// Acceleration to the target player.
        /// </summary>
        [GameObjectAttributes]
        [Category("Tentacle")]
        [Description("Acceleration to the targeted player.")]
        public Vector2 Acceleration { get; set; } = new Vector2(500.0f, 500.0f);

        /// <summary>
        /// Max speed to move to the targeted player.
        /// </summary>
        [GameObjectAttributes]
        [Category("Tentacle")]
        [Description("Max speed to move to the targeted player.")]
        public float MaxSpeed { get; set; } = 200.0f;

        #endregion

        #region Fields

        /// <summary>
        /// Min spawnable position.
        /// </summary>
        private Vector2 _spawnableAxisTop;
        /// <summary>
        /// Max spawnable position.
        /// </summary>
        private Vector2 _spawnableAxisBottom;
        /// <summary>
        /// On the spawnable axis, the width around each spawnable position where it's allowed to spawn.
        /// </summary>
        private float _spawnableAxisWidth;
        /// <summary>
        /// Target to follow.
        /// </summary>
        private Player _target;

        #endregion

        #region Properties

        /// <summary>
        /// Every spawn or reset begins by picking a position and tracking a player.
        /// </summary>
        protected override byte InitialState => (byte)BugBarricadeTentacleState.Targeting;

        public override bool ShouldUpdateNetwork
        {
            // Requires refresh while targeting since the tracking is computed on the server.
            get => base.ShouldUpdateNetwork || (HasAuthority && _fsm.IsInState((byte)BugBarricadeTentacleState.Targeting));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Init()
        {
            base.Init();
            // Reassigned after base init so the animation ID resolves against this instance's
            // animator.
            FollowTargetAnimation.Source = Animator; // Force re-assignment toi the current animator
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            if (!HasAuthority)
            {
                // Client side fix to prevent the tentacle from being visible before it received a state change
                // to play the follow target animation / retreat due to lag.
                Visible = false;
            }
        }

        /// <summary>
        /// Registers the states.
        /// </summary>
        protected override void AddStates()
        {
            base.AddStates();

            _fsm.AddState(new State(StateTargeting));
            _fsm.AddState(new State(StateTargetReached));
            _fsm.AddState(new State(StateRetracted));
        }

        /// <summary>
        /// Sets spawnable region.
        /// </summary>
        /// <param name="axisTop">Min spawnable position.</param>
        /// <param name="axisBottom">Max spawnable position.</param>
        /// <param name="axisWidth">Width around each spawnable position where it's allowed to spawn.</param>
        public void SetSpawnableRegion(Vector2 axisTop, Vector2 axisBottom, float axisWidth)
        {
            _spawnableAxisTop = axisTop;
            _spawnableAxisBottom = axisBottom;
            _spawnableAxisWidth = axisWidth;
        }

        /// <summary>
        /// State intended to let the tentacle target and follow a random player.
        /// </summary>
        /// <param name="stateStep">State step.</param>
        /// <param name="deltaTime">Game time elapsed.</param>
        private void StateTargeting(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                // Entry setup
                case StateStep.Entry:
                    // Server side: Choose a target and compute desired trajectory
                    if (HasAuthority)
                    {
                        // Find potential spawn position on the axis.
                        float yTemp = ParisMath.GetRandom(_spawnableAxisTop.Y, _spawnableAxisBottom.Y);
                        // Linear interpolation of X along the axis for the random Y, plus a random
                        // offset of up to half the width each side. Example: top (0,0), bottom
                        // (100,200), Y=100 gives X=50, then up to ±width/2. A top and bottom with
                        // equal Y divides by zero.
                        float xTemp = _spawnableAxisTop.X +
                            ((_spawnableAxisBottom.X - _spawnableAxisTop.X) * (yTemp - _spawnableAxisTop.Y) / (_spawnableAxisBottom.Y - _spawnableAxisTop.Y))
                            + ParisMath.GetRandom(-0.5f, 0.5f) * _spawnableAxisWidth;

                        Position2D = new Vector2(xTemp, yTemp);

                        // The target is chosen only on the authority; clients never set it.
                        _target = Enemy.FindClosestTarget(Position2D);
                        BodyComponent.Displacement.Acceleration = Acceleration.ToVector3();
                    }

                    // Display the targeting animation.
                    PlayAnimation(FollowTargetAnimation.ID);

                    // Re-init timeout if it's set
                    _localTimer = AutomaticAttackTimeout;
                    // The timeout restarts on every entry, so each targeting pass gets the full
                    // AutomaticAttackTimeout.
                    break;

                // Update
                case StateStep.Update:
                    if (!Visible)
                    {
                        // When it's not spawned properly on the server, the server still sync and forces 
                        // the State step update so we need to bring back visibility on the client.
                        Visible = true;
                    }

                    // The timer counts down on clients too, but only the authority acts on it.
                    _localTimer -= deltaTime;
                    // Server side traking
                    if (HasAuthority)
                    {
                        // Check targets
                        if (_target != null)
                        {
                            Vector2 distToTarget = _target.Position2D - Position2D;

                            // Try to estimate if that passed that frame it will be near the target in order to snap the position on it
                            // before hitting it's coordinates.
                            float distLen = distToTarget.Length();
                            float currentSpeed = BodyComponent.Displacement.Speed.Length();
                            // Snaps to the reached state when this frame's travel would overshoot
                            // the target. Example: speed 200, delta 0.016 gives 3.2 units; a
                            // distance under 3.2 counts as reached.
                            if (distLen < (currentSpeed * deltaTime))
                            {
                                // Tentacle Reached
                                _fsm.ChangeState((byte)BugBarricadeTentacleState.TargetReached);
                                // Leaves the update right away so the timeout check below does not
                                // change state a second time.
                                break;
                            }
                            else
                            {
                                // Tentacle still travelling to target
                                Vector3 newSpeed = ParisMath.NormalizedOrZero(distToTarget.ToVector3());
                                // Keeps the current speed magnitude but turns it toward the
                                // target, while the max speed is capped along the same direction.
                                BodyComponent.Displacement.Speed = newSpeed * currentSpeed;
                                BodyComponent.Displacement.MaxSpeed = newSpeed * MaxSpeed;
                            }
                        }
                        else
                        {
                            // Keep displacement state the way it is without updating position
                            BodyComponent.Displacement.MaxSpeed = Vector3.Zero;
                        }

                        // Check timeout
                        if (_localTimer <= 0.0f)
                        {
                            // Attacks where it is once the timeout runs out, even if it never
                            // reached the player.
                            _fsm.ChangeState((byte)BugBarricadeTentacleState.TargetReached);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// State when the tentacle reached the player's coordinate.
        /// </summary>
        /// <param name="stateStep">State step.</param>
        /// <param name="deltaTime">Game time elapsed.</param>
        private void StateTargetReached(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Entry:
                    BodyComponent.Displacement.ResetSpeed();
                    // Brief pause after stopping before moving to Idle, which plays the attack.
                    _localTimer = TargetAttackDelay;
                    break;
                case StateStep.Update:
                    _localTimer -= deltaTime;
                    if (_localTimer <= 0.0f)
                    {
                        _fsm.ChangeState((byte)Hazard.State.Idle);
                    }
                    break;
            }
        }

        /// <summary>
        /// State update when the idle animation is playing.
        /// </summary>
        /// <param name="stateStep">State step.</param>
        /// <param name="deltaTime">Game time elapsed.</param>
        protected override void StateIdle(StateStep stateStep, float deltaTime)
        {
            base.StateIdle(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.Entry:
                    BodyComponent.Displacement.ResetSpeed();
                    break;
                case StateStep.Update:
                    // The tentacle retracts once the idle (attack) animation finishes.
                    if (Animator.Finished)
                    {
                        _fsm.ChangeState((byte)BugBarricadeTentacleState.Retracted);
                    }
                    break;
            }
        }

        /// <summary>
        /// State when the tentacle is deleted.
        /// </summary>
        /// <param name="stateStep">State step.</param>
        /// <param name="deltaTime">Game time elapsed.</param>
        private void StateRetracted(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Entry:
                    // Entering this state despawns the tentacle right away; nothing else happens
                    // here.
                    Despawn();
                    break;
            }
        }
        #endregion
    }
}
