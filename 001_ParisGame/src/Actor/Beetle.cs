/*
 * Adds two boss attacks, an electro beam and a multi-shot, on top of Boss by registering two extra
 * FSM states and mapping their attack-state indices to them. The electro beam runs in three
 * phases. The body rises in Z until it is off screen. A separate beam animator then roams the
 * playfield until the beam duration runs out. The body then comes back down and returns to Idle
 * once it is on the ground. While that state is active, every attack-box query is answered by the
 * beam animator instead of the body animator. The multi-shot wraps the base ranged-attack state
 * and places each shot step at a stepped height on the left or right side of the attack area.
 */
#region ================== Using



#endregion

#region ================== Namespaces

using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Context;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Game.Attacks;

#endregion

namespace Paris.Game.Actor
{
    // Combat.AttackPhase below names the engine's attack phase.
    using Combat = Paris.Engine.Combat;
    public class Beetle : Boss
    {
        /// <summary>
        /// Attack-state indices as read from CurrentEnemyAttack.EnemyAttackState.Index.
        /// GetStateByEnemyAttackState maps them to BeetleState, and GetAttackStateNames lists them.
        /// </summary>
        protected enum BeetleAttackState
        {
            ElectroBeam = 9,
            MultiShot = 10
        }

        /// <summary>
        /// FSM state bytes for the handlers registered in AddStates, cast to EnemyState or byte
        /// where the base API needs it.
        /// </summary>
        protected enum BeetleState
        {
            ElectroBeam = 34,
            MultiShot = 35
        }

        /// <summary>
        /// Drawn apart from the body's Animator. During ElectroBeam it supplies the attack boxes,
        /// so the beam sprite is what hits.
        /// </summary>
        private Animator2d _beamAnimator = new Animator2d();

        #region Inspector Variables
        [GameObjectAttributes]
        [Category("Boss")]
        [Description("Duration of the electro beam attack.")]
        public float ElectroBeamDuration { get; set; } = 6.0f;

        [GameObjectAttributes]
        [Category("Boss")]
        [Description("Delay before setting a new direction for the beam attack.")]
        public float ElectroBeamRerouteTime { get; set; } = 2.0f;

        [GameObjectAttributes]
        [Category("Boss")]
        [Description("Electro beam movement speed.")]
        public float ElectroBeamMovementSpeed { get; set; } = 100.0f;

        [GameObjectAttributes]
        [Category("Boss")]
        [Description("Electro beam start leave screen speed.")]
        public float ElectroBeamLeaveScreenSpeed { get; set; } = 400.0f;

        /// <summary>
        /// Has no initializer, so it is 0 unless set, which gives no Z acceleration while leaving
        /// the screen.
        /// </summary>
        [GameObjectAttributes]
        [Category("Boss")]
        [Description("Electro beam start leave screen speed.")]
        public float ElectroBeamLeaveScreenAcceleration { get; set; }

        /// <summary>
        /// Its sign is opposite to ElectroBeamLeaveScreenSpeed (400 by default), so Z movement
        /// reverses on re-entry. The Third phase then waits for IsOnGround.
        /// </summary>
        [GameObjectAttributes]
        [Category("Boss")]
        [Description("Electro beam end enter screen speed.")]
        public float ElectroBeamEnterScreenSpeed { get; set; } = -400.0f;

        #endregion Inspector Variables

        /// <summary>
        /// During MultiShot the boss may only turn toward its target at step 0 or below. From step
        /// 1 on it keeps its facing, and with it the side the shots travel toward.
        /// </summary>
        protected override bool CanFaceTarget =>
            base.CanFaceTarget && (CurrentEnemyAttack == null || CurrentEnemyAttack.EnemyAttackState.Index != (byte)BeetleAttackState.MultiShot ||
                                   CurrentAttackStep <= 0);

        /// <summary>
        /// Counts down only in the Second electro-beam phase and is reset to ElectroBeamRerouteTime
        /// on each reroute.
        /// </summary>
        private float _electroBeamRerouteTimer;
        /// <summary>
        /// These flags record that the beam animator was already switched to its start or recovery
        /// clip, so the Second and Third phases switch it only once. Reset and PreInit clear them.
        /// </summary>
        private bool _beamAnimatorStarting;
        private bool _beamAnimatorRecovering;

        protected override void AddStates()
        {
            base.AddStates();

            // The Beetle handlers are added after all base states.
            _fsm.AddState(new State(StateElectroBeam));
            _fsm.AddState(new State(StateMultiShot));
        }

        public override void Init()
        {
            base.Init();

            // Outside the editor the beam animator uses the body's animation set, so the
            // AnimNormal2 clip IDs used by the beam resolve against it.
            if (!ContextManager.Singleton.EditorMode)
            {
                _beamAnimator.AnimationSetPath = AnimationSet;
            }
        }

        public override void Reset()
        {
            base.Reset();

            if (!ContextManager.Singleton.EditorMode)
            {
                _beamAnimator.AudioMessageEnabled = true;
            }

            // Keeps the top camera boundary from holding the body back.
            BodyComponent.CollideWithCameraBoundaryTop = false;

            _beamAnimatorStarting = false;
            _beamAnimatorRecovering = false;
        }

        /// <summary>
        /// Only MultiShot is added here. ElectroBeam is left to the base check.
        /// </summary>
        protected override bool IsStateAttackState(EnemyState state)
        {
            if (state == (EnemyState)BeetleState.MultiShot)
                return true;

            return base.IsStateAttackState(state);
        }

        public override List<string> GetAttackStateNames()
        {
            List<string> names = base.GetAttackStateNames();
            GetAttackStateNamesAddStates(names, typeof(BeetleAttackState));
            return names;
        }

        public override int GetAttackBoxCount()
        {
            // This is the same redirect used by the three overrides below: while in ElectroBeam,
            // the box comes from the beam animator.
            if (_fsm.IsInState((byte)BeetleState.ElectroBeam))
            {
                return _beamAnimator.GetAttackBoxCount();
            }

            return base.GetAttackBoxCount();
        }

        public override Animator2dData.HitBox GetAttackBoxInfo(int index)
        {
            if (_fsm.IsInState((byte)BeetleState.ElectroBeam))
            {
                return _beamAnimator.GetAttackBoxInfo(index);
            }

            return base.GetAttackBoxInfo(index);
        }

        public override Rectangle GetAttackBox(int index, bool global = true)
        {
            if (_fsm.IsInState((byte)BeetleState.ElectroBeam))
            {
                return _beamAnimator.GetAttackBox(index, global);
            }

            return base.GetAttackBox(index, global);
        }

        public override string GetAttackBoxName(int index)
        {
            if (_fsm.IsInState((byte)BeetleState.ElectroBeam))
            {
                return _beamAnimator.GetAttackBoxName(index);
            }

            return base.GetAttackBoxName(index);
        }

        protected override Vector2? GetMoveToStartActionDestination(byte state)
        {
            // The electro beam always starts from the attack-area centre.
            if (state == (byte)BeetleState.ElectroBeam)
            {
                return AttackPositionCenter;
            }

            // At step 0 the side is picked 50/50 at random, and later steps stay on the side the
            // boss is already on. The step size uses integer division: with TopLeft.Y 100,
            // BottomLeft.Y 401.5 and 4 attacks, (int)301.5 / 3 = 100, so step 2 gives Y = 300.
            // Math.Max keeps a single-attack list from dividing by zero.
            if (state == (byte)BeetleState.MultiShot)
            {
                // Get a random position.
                bool randomLeftSide = CurrentAttackStep == 0
                    ? ParisMath.GetRandom() < 0.5
                    : Position.X < AttackPositionCenter.X;

                float topStep = (int)(AttackPositionBottomLeft.Y - AttackPositionTopLeft.Y) /
                                Math.Max(CurrentEnemyAttack.AttackList.Count - 1, 1);
                return new Vector2(randomLeftSide ? AttackPositionTopLeft.X : AttackPositionTopRight.X,
                    AttackPositionTopLeft.Y + topStep * CurrentAttackStep);
            }

            return base.GetMoveToStartActionDestination(state);
        }

        protected override byte GetStateByEnemyAttackState(byte state)
        {
            // Values that are neither beam nor multi-shot fall through to the base mapping.
            BeetleAttackState enemyAttackState = (BeetleAttackState)state;

            switch (enemyAttackState)
            {
                case BeetleAttackState.ElectroBeam:
                    return (byte)BeetleState.ElectroBeam;
                case BeetleAttackState.MultiShot:
                    return (byte)BeetleState.MultiShot;
            }

            return base.GetStateByEnemyAttackState(state);
        }

        public override Vector3 GetProjectileSpawnDirection(ProjectileSpawnInfo projectileSpawnInfo)
        {
            Vector3 dir = base.GetProjectileSpawnDirection(projectileSpawnInfo);

            // Keeps _rangeDir's Y and Z and the size of its X, but takes the X sign from the base
            // direction. For example, _rangeDir (-1,0,0) with a base dir.X of 0.7 gives (1,0,0). A
            // base dir.X of 0 gives X = 0.
            if (!UseProjectileDirectionSettings && _fsm.IsInState((byte)BeetleState.MultiShot))
            {
                return ParisMath.WithX(_rangeDir, Math.Abs(_rangeDir.X) * Math.Sign(dir.X));
            }

            return base.GetProjectileSpawnDirection(projectileSpawnInfo);
        }

        public void StateElectroBeam(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.PreInit:
                    // Sets up the attack with the body held still and invulnerable until the Third
                    // phase.
                    AttackAlternateCounter = 0;

                    IsFlying = false;
                    CanBeHurt = false;

                    BodyComponent.Displacement.ResetSpeed();

                    _localTimer = ElectroBeamDuration;

                    _electroBeamRerouteTimer = ElectroBeamRerouteTime;

                    _beamAnimatorStarting = false;
                    _beamAnimatorRecovering = false;

                    StartAttack(CurrentAttack);

                    // With MaxSpeed set equal to a zero Speed, the body stays capped at rest until
                    // the First phase starts the climb.
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Speed;
                    break;
                case StateStep.Update:
                    // Falls back to the first attack of EnragedTriggerAttack, cast to
                    // MeleeAttackStats. The beam animator is ticked every update, whatever the
                    // phase.
                    if (CurrentAttack == null)
                    {
                        CurrentAttack = (MeleeAttackStats)EnragedTriggerAttack.AttackList[0].AttackID.GetAttack();
                    }

                    // Update sprites.
                    _beamAnimator.Tick(deltaTime);

                    switch (CurrentAttackPhase)
                    {
                        case Combat.AttackPhase.First:
                            // When the start clip ends, Z speed and acceleration are set for the
                            // climb, and the loop clip plays. The break skips the visibility test
                            // in this frame.
                            if (Animator.Finished && Animator.CurrentAnimationName == CurrentAttack.AnimNormal.AnimStart.ID)
                            {
                                BodyComponent.Displacement.Speed =
                                    ParisMath.WithZ(BodyComponent.Displacement.Speed, ElectroBeamLeaveScreenSpeed);
                                BodyComponent.Displacement.Acceleration = ParisMath.WithZ(BodyComponent.Displacement.Acceleration,
                                    ElectroBeamLeaveScreenAcceleration);
                                BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Speed;

                                PlayAnimation(CurrentAttack.AnimNormal.AnimLoop.ID);
                                break;
                            }

                            // Once the looping body is off screen, the beam starts and the body
                            // stops. It stays still until the first reroute, which comes after 2 s
                            // at default values.
                            if (!IsVisibleOnScreen && Animator.CurrentAnimationName == CurrentAttack.AnimNormal.AnimLoop.ID)
                            {
                                CurrentAttackPhase = Combat.AttackPhase.Second;
                                _beamAnimator.CurrentAnimationName = CurrentAttack.AnimNormal2.AnimStart.ID;
                                _beamAnimatorStarting = true;

                                BodyComponent.Displacement.Speed = Vector3.Zero;
                                BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Speed;
                            }

                            break;
                        case Combat.AttackPhase.Second:
                            // E.g. in render if no updates happened yet during this frame.
                            if (!_beamAnimatorStarting)
                            {
                                _beamAnimator.CurrentAnimationName = CurrentAttack.AnimNormal2.AnimStart.ID;
                                _beamAnimatorStarting = true;
                            }

                            // Moves the beam from its start clip to its loop clip once the start
                            // clip finishes.
                            if (_beamAnimator.Finished && _beamAnimator.CurrentAnimationName == CurrentAttack.AnimNormal2.AnimStart.ID)
                            {
                                _beamAnimator.CurrentAnimationName = CurrentAttack.AnimNormal2.AnimLoop.ID;
                            }

                            _localTimer -= deltaTime;
                            _electroBeamRerouteTimer -= deltaTime;

                            // Duration counts only in this phase: 6 s by default after the beam
                            // appears. Then the boss becomes hurtable, both animators recover, and
                            // Z speed turns to -400 so the body descends.
                            if (_localTimer <= 0.0f)
                            {
                                CurrentAttackPhase = Combat.AttackPhase.Third;
                                CanBeHurt = true;

                                PlayAnimation(CurrentAttack.AnimNormal.AnimRecovery.ID);
                                _beamAnimator.CurrentAnimationName = CurrentAttack.AnimNormal2.AnimRecovery.ID;
                                _beamAnimatorRecovering = true;

                                BodyComponent.Displacement.ResetSpeed();

                                BodyComponent.Displacement.Speed =
                                    ParisMath.WithZ(BodyComponent.Displacement.Speed, ElectroBeamEnterScreenSpeed);
                                BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Speed;
                            }
                            else
                            {
                                // Flip movement direction if colliding with camera boundary.
                                if (BodyComponent.CameraCollision.X != 0.0f || BodyComponent.PlayfieldCollision.X != 0.0f)
                                {
                                    BodyComponent.Displacement.Speed =
                                        ParisMath.WithX(BodyComponent.Displacement.Speed, -BodyComponent.Displacement.Speed.X);
                                    BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Speed;
                                }

                                // Reverses Y on a camera or playfield hit, the same way X is
                                // handled above.
                                if (BodyComponent.CameraCollision.Y != 0.0f || BodyComponent.PlayfieldCollision.Y != 0.0f)
                                {
                                    BodyComponent.Displacement.Speed =
                                        ParisMath.WithY(BodyComponent.Displacement.Speed, -BodyComponent.Displacement.Speed.Y);
                                    BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Speed;
                                }

                                // Every peer resets the timer, but only the authority picks a
                                // random heading, from 0 to 360 degrees. ForceNetworkSync then
                                // sends the new motion to the others.
                                if (_electroBeamRerouteTimer <= 0.0f)
                                {
                                    _electroBeamRerouteTimer = ElectroBeamRerouteTime;

                                    if (HasAuthority)
                                    {
                                        Vector3 movementDir =
                                            ParisMath.Vector3FromAngle(
                                                ParisMath.DegreeToRadian(ParisMath.GetRandom(0, 360)));

                                        BodyComponent.Displacement.ResetSpeed();

                                        // Speed and MaxSpeed are set to the same vector, scaled by
                                        // the current speed factor.
                                        BodyComponent.Displacement.Speed = movementDir * ElectroBeamMovementSpeed *
                                                                           CurrentMovementSpeedFactor;
                                        BodyComponent.Displacement.MaxSpeed = movementDir * ElectroBeamMovementSpeed *
                                                                              CurrentMovementSpeedFactor;

                                        ForceNetworkSync = true;
                                    }
                                }
                            }

                            break;
                        case Combat.AttackPhase.Third:
                            // E.g. in render if no updates happened yet during this frame.
                            if (!_beamAnimatorRecovering)
                            {
                                _beamAnimator.CurrentAnimationName = CurrentAttack.AnimNormal2.AnimRecovery.ID;
                                _beamAnimatorRecovering = true;
                            }

                            // The attack ends when the descending body lands, and the state
                            // returns to the boss Idle state.
                            if (IsOnGround)
                            {
                                FinishAttack();
                                _fsm.ChangeState((byte)BossState.Idle);
                            }

                            break;
                    }

                    break;
                case StateStep.LateUpdate:
                    // Runs after the update so the beam follows the body's final position for the
                    // frame.
                    _beamAnimator.SetPosition(Position2D);
                    break;
                case StateStep.Render:
                    // The beam is not drawn while the body is still leaving the screen.
                    if (CurrentAttackPhase != Combat.AttackPhase.First)
                    {
                        _beamAnimator.Render(GetRenderPriority());
                    }

                    break;
                case StateStep.Done:
                    // Restores hurtability even if the state is left early, and clears the pending
                    // enraged trigger.
                    CanBeHurt = true;
                    _shouldTriggerEnragedAttack = false;
                    break;
            }
        }

        public void StateMultiShot(StateStep stateStep, float deltaTime)
        {
            // The base ranged-attack handler runs for every step. PreInit then adds the Beetle's
            // own setup.
            StateAttackRanged(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.PreInit:
                    // Turns toward the attack-area centre and builds a unit X direction from the
                    // resulting facing. GetProjectileSpawnDirection uses this direction while in
                    // this state.
                    Face(AttackPositionCenter);
                    _rangeDir = ParisMath.InvertFacing(new Vector3(1.0f, 0.0f, 0.0f), IsFacingRight);
                    break;
            }
        }
    }
}
