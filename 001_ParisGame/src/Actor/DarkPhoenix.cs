/*
 * A boss actor that keeps a flames particle effect on itself, charges across the attack area after
 * a timed wind-up, and pulls a grabbed victim toward a hand anchor before its grab attack. The
 * flames effect is spawned when the spawning state exits, or when a game-sync packet reports one.
 * The Position getter keeps it on the boss, and KO stops its emitters. Charge destinations step
 * the boss up or down in Y, limited by the attack area. The grab state drags the victim each frame
 * until it is close, then starts a multi-hit or plain grab and, on the authority, hands off to
 * GrabAttack.
 */
using Microsoft.Xna.Framework;
using Paris;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.Data;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Helper;
using Paris.Engine.Scene;
using Paris.Game;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Game.Damage;
using System;
using System.ComponentModel;
using System.IO;

namespace Paris.Game.Actor
{
    public class DarkPhoenix : Boss
    {
        #region Editor Properties
        [GameObjectAttributes]
        [ActorPath("FX", typeof(ParticleFX))]
        [Category("Boss")]
        [Description("Flames Particles to play on DarkPhoenix")]
        public string FlamesFXPath { get; set; }

        [GameObjectAttributes]
        [Category("Boss")]
        [Description("PullSpeed on Phoenix Grab")]
        public float PullSpeed { get; set; } = 400f;

        [GameObjectAttributes]
        [Category("Boss")]
        [Description("Distance in Y axis to move between Charge attacks")]
        public float DistanceYBetweenCharge { get; set; } = 40f;

        [GameObjectAttributes]
        [Category("Boss")]
        [Description("Min Y distance to move between Charge attacks, if under Phoenix will move to the other direction (useful when Phoenix and Target are both close to AttackPosition borders)")]
        public float MinDistanceYBetweenCharge { get; set; } = 20f;

        [GameObjectAttributes]
        [Category("Boss")]
        [Description("How long does this enemy stay in the [AnimStart] animation when using a charge attack")]
        public DifficultyFloat ChargeAnticTime { get; set; } = new DifficultyFloat(1f, 1f, 1f);
        #endregion Editor Properties

        #region Member Variables
        /// <summary>
        /// Set once the victim has been pulled close enough and the grab attack has begun. Until
        /// then, StateGrab RUNNING keeps pulling. It is cleared in Reset and at grab INIT.
        /// </summary>
        private bool _startedGrabAttack;
        /// <summary>
        /// Seconds left in the charge wind-up. Loaded from ChargeAnticTime for the current
        /// difficulty at charge INIT and counted down only during the Anticipation phase.
        /// </summary>
        private float _chargeAnticTimer;

        /// <summary>
        /// Pooled flames effect. It stays null until spawned, so every use goes through a null
        /// check.
        /// </summary>
        private ParticleFX _flamesFX;
        #endregion Member Variables

        #region Properties
        /// <summary>
        /// Each read of Position also moves the flames effect to the base position, so the effect
        /// follows the boss without separate per-frame code. The setter does not move the effect
        /// itself.
        /// </summary>
        public override Vector3 Position
        {
            get { if (_flamesFX != null) _flamesFX.Position = base.Position; return base.Position; }
            set { base.Position = value; }
        }
        #endregion Properties

        #region Constructor
        #endregion Constructor

        #region Engine Methods
        public override void Init()
        {
            base.Init();
        }

        public override void Reset()
        {
            base.Reset();

            _startedGrabAttack = false;
            _chargeAnticTimer = 0f;
        }

        /// <summary>
        /// For game sync, only a flag saying whether the flames effect exists is written, after the
        /// base data. ReadPacket must read it in the same order.
        /// </summary>
        public override void WritePacket(BinaryWriter packetWriter, bool forGameSync)
        {
            base.WritePacket(packetWriter, forGameSync);

            if (forGameSync)
            {
                packetWriter.Write(_flamesFX != null);             
            }
        }

        public override bool ReadPacket(BinaryReader packetReader, bool forGameSync)
        {
            bool result = base.ReadPacket(packetReader, forGameSync);

            if (forGameSync)
            {
                // Read right after the base data, matching the order in WritePacket. A true flag
                // makes this side spawn its own flames effect at the boss position.
                bool spawnFlamesFXs = packetReader.ReadBoolean();
                if (spawnFlamesFXs)
                {
                    _flamesFX = (ParticleFX)GameObjectPoolManager.Singleton.SpawnObject(FlamesFXPath, Position, false, false, true);
                    _flamesFX?.StartEmitters();
                }
            }

            return result;
        }

        #endregion Engine Methods

        /// <summary>
        /// For a charge, the boss keeps its current side of the attack area: the right edge X if on
        /// the right, otherwise the left edge X. The new Y comes from GetYPositionBetweenCharge.
        /// The special attack always starts from the attack area center.
        /// </summary>
        protected override Vector2? GetMoveToStartActionDestination(byte state)
        {
            if (state == (byte)States.Charge)
            {
                Vector2 destination = Position2D;
                destination.Y = GetYPositionBetweenCharge();

                return destination.WithX(OnRightSide ? AttackPositionTopRight.X : AttackPositionTopLeft.X);
            }
            else if (state == (byte)States.SpecialAttack)
            {
                return AttackPositionCenter;
            }

            return base.GetMoveToStartActionDestination(state);
        }

        /// <summary>
        /// Picks the next charge Y. It steps toward AttackPositionBottomLeft.Y when the target's Y
        /// is larger and more than MinDistanceYBetweenCharge of room is left. Otherwise it steps
        /// toward AttackPositionTopLeft.Y if there is enough room there. If neither holds, it steps
        /// +DistanceYBetweenCharge without a limit. Example: Y 100, bottom Y 130, min 20, distance
        /// 40, target Y 120. The room is 30, which is more than 20, and 100+40=140 passes 130, so
        /// the result is 130.
        /// </summary>
        public float GetYPositionBetweenCharge()
        {
            float newYPosition = 0;
            if (Target.Position.Y > Position.Y && AttackPositionBottomLeft.Y - Position.Y > MinDistanceYBetweenCharge)
            {
                if (Position.Y + DistanceYBetweenCharge > AttackPositionBottomLeft.Y)
                {
                    newYPosition = AttackPositionBottomLeft.Y;
                }
                else
                {
                    newYPosition = Position.Y + DistanceYBetweenCharge;
                }
            }
            else if (Position.Y - AttackPositionTopLeft.Y > MinDistanceYBetweenCharge)
            {
                if (Position.Y - DistanceYBetweenCharge < AttackPositionTopLeft.Y)
                {
                    newYPosition = AttackPositionTopLeft.Y;
                }
                else
                {
                    newYPosition = Position.Y - DistanceYBetweenCharge;
                }
            }
            else
            {
                newYPosition = Position.Y + DistanceYBetweenCharge;
            }

            return newYPosition;
        }

        /// <summary>
        /// During the special attack, projectiles always head along +Z, whatever the spawn info
        /// says.
        /// </summary>
        public override Vector3 GetProjectileSpawnDirection(ProjectileSpawnInfo projectileSpawnInfo)
        {
            if (_fsm.IsInState((byte)States.SpecialAttack))
            {
                return Vector3.UnitZ;
            }

            return base.GetProjectileSpawnDirection(projectileSpawnInfo);
        }

        public override Vector3 GetProjectileSpawnPosition(ProjectileSpawnInfo projectileSpawnInfo)
        {
            Vector3 position = base.GetProjectileSpawnPosition(projectileSpawnInfo);

            // Only special-attack projectiles get their spawn point shifted 0.1 lower in Y.
            if (_fsm.IsInState((byte)States.SpecialAttack))
            {
                position = position.WithY(position.Y - 0.1f);
            }

            return position;
        }

        /// <summary>
        /// Moves the grab victim toward a point taken from the "GrabOffset" anchor. Anchor X is
        /// mirrored by facing, and anchor Y is applied as negative Z. Each call moves at most
        /// PullSpeed*deltaTime and never past the point. Example: 400 * 0.016 = 6.4 units, but a
        /// gap of 3 moves only 3. Returns true when the gap measured before this frame's move is
        /// under 5.
        /// </summary>
        private bool MagnetGrabbedEnemy(float deltaTime)
        {
            Vector2 grabOffset = Vector2.Zero;
            Animator.TryGetAnchorPointByName("GrabOffset", out grabOffset);

            Vector3 diff = Position + new Vector3(IsFacingRight ? grabOffset.X : -grabOffset.X, 0, -grabOffset.Y) - GrabTarget.Position;

            float length = diff.Length();
            float distanceToMove = Math.Min(length, PullSpeed * deltaTime);

            // Skipping the move at zero distance avoids normalizing a zero vector.
            if (distanceToMove > 0)
            {
                diff.Normalize();
                GrabTarget.Position += diff * distanceToMove;
            }

            return length < 5f;
        }

        /// <summary>
        /// While a victim is held, reports where the victim actually is instead of the base grab
        /// point. The base point is applied on purpose in StateGrab once the pull ends.
        /// </summary>
        protected override Vector3 GetGrabVictimPosition()
        {
            if (GrabTarget != null)
            {
                return GrabTarget.Position;
            }

            return base.GetGrabVictimPosition();
        }

        protected override void StateSpawning(StateStep stateStep, float deltaTime)
        {
            base.StateSpawning(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.EXIT:
                    // Spawned only after the base spawning exit has run, at the boss position. It
                    // may stay null if the pool returns nothing.
                    _flamesFX = (ParticleFX)GameObjectPoolManager.Singleton.SpawnObject(FlamesFXPath, Position, false, false, true);
                    _flamesFX?.StartEmitters();
                    break;
            }
        }

        protected override void StateCharge(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                // Facing, a reset speed and Z gravity are set up before base.StateCharge INIT runs
                // below. Horizontal movement waits until the wind-up timer ends.
                case StateStep.INIT:
                    _chargeAnticTimer = ChargeAnticTime.Get(GameInfo.Singleton.DifficultySetting);
                    HorizontalFlipped = OnRightSide;
                    BodyComponent.Displacement.ResetSpeed();
                    BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(GravityAcceleration);
                    BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Speed.WithZ(GravityMaxSpeed);
                    break;
                case StateStep.RUNNING:
                    if (CurrentAttackPhase == AttackPhase.Anticipation)
                    {
                        // Only counts down while still in the Anticipation phase. Later phases
                        // fall through to the base charge logic.
                        _chargeAnticTimer -= deltaTime;
                        if (_chargeAnticTimer <= 0)
                        {
                            OnAttackAnticEnd();
                            PlayAttackAnimation(CurrentAttack, CurrentAttack.AnimNormal.AnimLoop.ID);
                            Face(AttackPositionCenter);
                            // The charge speed points away from the boss's side: negative X on the
                            // right side, positive on the left. The X acceleration is set to the
                            // attack's deceleration value, and Z keeps gravity.
                            BodyComponent.Displacement.Speed = new Vector3(CurrentAttack.HorizontalDisplacement.Speed * (OnRightSide ? -1 : 1), 0, 0);
                            BodyComponent.Displacement.Acceleration = new Vector3(CurrentAttack.HorizontalDisplacement.Deceleration, 0, GravityAcceleration);
                        }
                        // Returning here skips base.StateCharge on every wind-up frame, including
                        // the one where the charge is launched.
                        return;
                    }
                    break;
            }

            base.StateCharge(stateStep, deltaTime);

            if (stateStep == StateStep.INIT)
            {
                // Facing the center again after the base INIT makes this the last facing set in
                // that step.
                Face(AttackPositionCenter);
            }
        }

        protected override void StateGrab(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.INIT:
                    if (GrabTarget == null)
                    {
                        StopGrab(StopGrabReason.AttackerDisappeared);
                    }
                    else
                    {
                        // Grab counters and the started flag are reset before StartGrab, so every
                        // grab begins in the pulling phase.
                        _localTimer = 0;
                        _grabHitCount = 0;
                        _grabHitDuration = 0f;
                        _startedGrabAttack = false;

                        StartGrab();
                    }
                    break;
                case StateStep.RUNNING:
                    if (GrabTarget == null)
                    {
                        StopGrab(StopGrabReason.AttackerDisappeared);
                    }
                    else
                    {
                        if (GrabTarget != null)
                        {
                            if (!_startedGrabAttack)
                            {
                                // While pulling, the animation is restarted each time it finishes,
                                // so it keeps playing until the victim arrives.
                                if (Animator.Finished)
                                {
                                    PlayAnimation(CurrentAttack.AnimNormal.AnimLoop.ID, false);
                                }

                                if (MagnetGrabbedEnemy(deltaTime))
                                {
                                    // Once the pull ends, the victim is snapped to the base grab
                                    // position, since the override above reports the victim's own
                                    // position.
                                    GrabTarget.Position = base.GetGrabVictimPosition();

                                    MeleeAttackStats multiHit = GetGrabMultiHit();
                                    if (multiHit != null)
                                    {
                                        ++CurrentAttackStep;
                                        StartGrabMultiHitAttack(multiHit);
                                    }
                                    else
                                    {
                                        EnemyAttackStats enemyAttack = CurrentAttack as EnemyAttackStats;
                                        if (enemyAttack != null)
                                        {
                                            // Max keeps any existing hit duration while making
                                            // sure the grab lasts at least the attack's
                                            // MinimumGrabDuration.
                                            _grabHitDuration = Math.Max(_grabHitDuration, enemyAttack.MinimumGrabDuration);
                                        }

                                        PlayAnimation(CurrentAttack.AnimNormal.AnimLoop.ID, false);
                                    }

                                    _startedGrabAttack = true;
                                }
                            }

                            // A positive hit duration keeps the multi-hit running. Otherwise the
                            // move to GrabAttack waits for the animation to finish and happens
                            // only on the authority.
                            if (_startedGrabAttack && _grabHitDuration > 0)
                            {
                                UpdateGrabMultiHitAttack(deltaTime);
                            }
                            else if (_startedGrabAttack && Animator.Finished && HasAuthority)
                            {
                                _fsm.ChangeState((byte)States.GrabAttack);
                            }
                        }
                    }
                    break;
                case StateStep.EXIT:
                    // Leaving for GrabAttack or GrabCrush keeps hold of the victim. Any other next
                    // state releases it as interrupted.
                    if (_fsm.NextState != (byte)States.GrabAttack && _fsm.NextState != (byte)States.GrabCrush)
                    {
                        StopGrab(StopGrabReason.AttackerInterrupted);
                    }
                    break;
            }
        }

        protected override void StateKO(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.INIT:
                    // Emitters are stopped before the base KO logic runs. The effect reference
                    // itself is kept.
                    _flamesFX?.StopEmitters();
                    break;
            }

            base.StateKO(stateStep, deltaTime);
        }
    }
}
