/*
 * A web-using boss that hops into position before charges, answers a parry with a set counter
 * attack, and can hop to the far side of the arena after melee attacks. It adds a SymbioteBurst
 * attack state that starts from the arena center. For a charge, the first step hops to the side
 * farther from the target, and later steps hop to a random Y on the nearest side. FinishHop reads
 * the next state stored before the hop and switches to it. A parry reaction during GrabAttack
 * damages the held victim directly instead of going through the base handler.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Game;
using Paris.Game.Combat;
using Paris.Game.Damage;
using Paris.Game.Data;
using System.Collections.Generic;
using System.ComponentModel;

namespace Paris.Game.Actor
{
    public class VenomBoss : WebUsingBoss
    {
        /// <summary>
        /// Values added to the base attack state names through GetAttackStateNamesAddStates.
        /// SymbioteBurst (10) is passed through unchanged by GetStateByEnemyAttackState.
        /// </summary>
        protected enum VenomBossAttackState : int
        {
            SymbioteBurst = 10,
            Custom = 11
        }

        #region Editor Properties
        [GameObjectAttributes]
        [Category("Boss")]
        public EnemyAttackID ParryAttack { get; set; } = new EnemyAttackID();

        /// <summary>
        /// Fetched in Init outside editor mode, so it stays null in the editor. It is started as an
        /// attack whenever a parry happens.
        /// </summary>
        private EnemyAttackSettings _parryAttackSettings;

        [GameObjectAttributes]
        [Category("Boss")]
        [Description("Reposition to arena sides after performing a melee attack")]
        public bool RepositionAfterMeleeAttack { get; set; } = false;
        #endregion

        #region Properties
        /// <summary>
        /// The boss counts as armored for the whole Hop state, as well as whenever the base says
        /// so.
        /// </summary>
        public override bool IsCurrentlyArmored => _fsm.IsInState((byte)States.Hop) || base.IsCurrentlyArmored;

        /// <summary>
        /// A parry counts as successful only while the block animation is the current animation.
        /// </summary>
        protected override bool IsSuccessfulParry => base.Animator.CurrentAnimationID == BlockAnim.GetAnimID();
        #endregion

        #region Engine Methods
        public override void Init()
        {
            base.Init();
            // The parry attack ID is given this boss as its source and resolved before its
            // settings are fetched.
            ParryAttack.Source = this;
            ParryAttack.GetIsMeleeAndIndex();

            if (!GameContextManager.Singleton.EditorMode)
            {
                _parryAttackSettings = ParryAttack.GetAttack();
            }
        }
        #endregion

        public override List<string> GetAttackStateNames()
        {
            List<string> attackStateNames = base.GetAttackStateNames();
            GetAttackStateNamesAddStates(attackStateNames, typeof(VenomBossAttackState));
            return attackStateNames;
        }

        protected override byte GetStateByEnemyAttackState(byte state)
        {
            if (state == (byte)VenomBossAttackState.SymbioteBurst)
            {
                return (byte)VenomBossAttackState.SymbioteBurst;
            }

            return base.GetStateByEnemyAttackState(state);
        }

        protected override void FinishHop()
        {
            // Goes only from the authority, and only if nothing changed state this frame. Charge
            // hops then enter Charge, and repositioning hops enter Idle.
            if (HasAuthority && !_fsm.HasChanged)
            {
                _fsm.ChangeState(_moveToStartActionNextState);
            }
        }

        protected override bool StartEnemyAttackState(byte attackState)
        {
            // Charges do not use the base start. The boss hops to the destination, keeping its
            // current Z, and the target state is stored for FinishHop. It returns false when no
            // destination exists.
            if (attackState == (byte)EnemyAttackSubState.Charge)
            {
                byte targetState = GetStateByEnemyAttackState(attackState);
                Vector2? dest = GetMoveToStartActionDestination(targetState);
                if (dest.HasValue)
                {
                    _moveToStartActionNextState = targetState;
                    StartHop(new Vector3(dest.Value.X, dest.Value.Y, Position.Z));
                    return true;
                }

                return false;
            }
            else
            {
                return base.StartEnemyAttackState(attackState);
            }
        }

        protected override Vector2? GetMoveToStartActionDestination(byte state)
        {
            if (state == (byte)States.Charge)
            {
                // Step 0: a target right of center sends the boss to the left edge X at the
                // target's Y. Later steps pick a random Y between the bottom and top edges and go
                // to the edge nearer the boss's current X.
                if (CurrentAttackStep == 0)
                {
                    return GetFarthestSideFromPosition(Target.Position2D);
                }
                else
                {
                    float y = ParisMath.GetRandom(AttackPositionBottomLeft.Y, AttackPositionTopLeft.Y);
                    return GetNearestSideFromPosition(new Vector2(Position.X, y));
                }
            }
            else if (state == (byte)VenomBossAttackState.SymbioteBurst)
            {
                return AttackPositionCenter;
            }

            return base.GetMoveToStartActionDestination(state);
        }

        public override void AnimationCustomMessageReceived(Animator2d animator, AnimationCustomMessage message)
        {
            if (message.Type == CustomMessageTypes.AnimationEvent)
            {
                CombatReactionAnimationMessageData stateData = message.GetData<CombatReactionAnimationMessageData>();
                if (stateData == null)
                {
                    return;
                }

                // A victim parry during GrabAttack builds damage from the current attack and hurts
                // the held victim directly. Attacked is broadcast only if Hurt returns true, and
                // the base handler is skipped. A null data payload also returns early.
                if (stateData.ReactionState == CombatReactionAnimationMessageData.Reaction.InstantVictimParried && _fsm.IsInState((byte)States.GrabAttack))
                {
                    if (_fsm.IsInState((byte)States.GrabAttack) && GrabTarget != null && CurrentAttack != null)
                    {
                        DamageInfoEx damageInfo = CurrentAttack.GenerateDamageInfo(this);
                        AttackResultEx attackResult = new AttackResultEx(GrabTarget, damageInfo) { Result = AttackResponse.Victim };
                        if (GrabTarget.Hurt(damageInfo))
                        {
                            SendMessageAll(GameMessages.Attacked, new AttackResultExtraInfo(attackResult, HP, (int)damageInfo.Damage, IsDead, Position, HorizontalFlipped), true, true);
                        }
                    }

                    return;
                }
            }

            base.AnimationCustomMessageReceived(animator, message);
        }

        /// <summary>
        /// Positions exactly at center X count as the left side.
        /// </summary>
        private bool IsOnRightSide(Vector2 position)
        {
            return position.X > AttackPositionCenter.X;
        }

        private Vector2 GetNearestSideFromPosition(Vector2 position)
        {
            return position.WithX(IsOnRightSide(position) ? AttackPositionTopRight.X : AttackPositionTopLeft.X);
        }

        private Vector2 GetFarthestSideFromPosition(Vector2 position)
        {
            return position.WithX(IsOnRightSide(position) ? AttackPositionTopLeft.X : AttackPositionTopRight.X);
        }

        protected override void FinishAttack()
        {
            base.FinishAttack();

            // Runs after the base finish, only on the authority, with the option on, a target
            // present, and a melee attack just finished. The destination and Idle are stored
            // before entering Hop so FinishHop can use them.
            if (HasAuthority && RepositionAfterMeleeAttack && Target != null && CurrentEnemyAttack.EnemyAttackState.Index == (byte)EnemyAttackSubState.Melee)
            {
                _moveToStartActionNextState = (byte)States.Idle;
                _moveToStartActionDestination = GetFarthestSideFromPosition(Target.Position2D);

                _fsm.ChangeState((byte)States.Hop);
            }
        }

        public override void OnAttackParry(DamageInfoEx attackInfo, AttackResult attackResult)
        {
            base.OnAttackParry(attackInfo, attackResult);
            // The counter attack starts right after the base parry handling.
            StartEnemyAttack(_parryAttackSettings);
        }

        protected override void StateCharge(StateStep stateStep, float deltaTime)
        {
            // The base charge logic runs first. INIT then sets the velocity at once, with no
            // wind-up countdown. It moves toward the center: negative X on the right side. The
            // MaxSpeed cap keeps the starting speed but uses GravityMaxSpeed for Z.
            base.StateCharge(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.INIT:
                    HorizontalFlipped = OnRightSide;
                    BodyComponent.Displacement.Speed = new Vector3(CurrentAttack.HorizontalDisplacement.Speed * (OnRightSide ? -1 : 1), 0, 0);
                    BodyComponent.Displacement.Acceleration = new Vector3(CurrentAttack.HorizontalDisplacement.Deceleration, 0, GravityAcceleration);
                    BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Speed.WithZ(GravityMaxSpeed);
                    break;
            }
        }
    }
}
