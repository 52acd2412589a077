/*
 * This turret, when hit from Idle or Cooldown by an instigator whose facing differs from its own,
 * plays a rotate animation, flips its facing and returns to the state it came from. Other hits
 * that land send it into Attack unless it is already rotating or attacking. While attacking or
 * rotating it ignores attacks, and it also ignores projectiles owned by a PossessedSilverSurfer.
 * It can be hurt during cooldown.
 */
#region

using System;
using System.ComponentModel;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.Damage;
using Paris.Game.Actor;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;

#endregion

namespace Paris.Game.Actor
{
	public class RotatingTurret : global::Paris.Game.Actor.Turret
	{
        #region ENUMERATOR

        protected enum RotatingTurretState
        {
            /// <summary>
            /// Rotate takes the next state value after the turret's own states. Count and Custom
            /// mark where further states can start.
            /// </summary>
            Rotate = 11,
            Count = 12,
            Custom = Count
        }

        #endregion

        [GameObjectAttributes]
        [Category("Turret")]
        public AnimationID RotateAnim { get; set; } = new AnimationID();

        protected override Boolean CanBeHurtInCooldown
        {
            get { return true; }
        }

        public override void Init()
        {
            // Binds the rotate animation to this turret's animator before the base initialisation
            // runs.
            this.RotateAnim.Source = this.Animator;

            base.Init();
        }

        public override void Uninit()
        {
            base.Uninit();

            this._fsm.Uninit();
        }

        protected override void AddStates()
        {
            base.AddStates();

            this._fsm.AddState(new Paris.Engine.FSM.FSM.State(this.StateRotate));
        }

        protected override Boolean ShouldIgnoreAttack(DamageInfo dmg)
        {
            // Starts as ignored. Only when the turret is in neither Attack nor Rotate does the
            // projectile-owner check decide.
            Boolean ignoreAttack = true;

            if (!_fsm.IsInState((Byte) Turret.TurretState.Attack))
            {
                if (!_fsm.IsInState((Byte) RotatingTurretState.Rotate))
                {
                    ignoreAttack = false;

                    Projectile project = dmg.Owner as Projectile;
                    if (project != null)
                    {
                        if (project != null && project.Owner is PossessedSilverSurfer)
                        {
                            ignoreAttack = true;
                        }
                    }
                }
            }

            return ignoreAttack;
        }
        protected override void ProcessAttackResult(AttackResult attackResult, AttackResultProcessType processType)
        {
            switch (attackResult.Result)
            {
                case (int)AttackResult.ResultType.Hit:
                case (int) AttackResult.ResultType.DamageOverride:
                {
                        // Rotation is chosen only from Idle or Cooldown. A null instigator or
                        // matching facing falls through to the Attack check.
                        if (_fsm.IsInState((Byte) Turret.TurretState.Idle) ||
                            _fsm.IsInState((Byte) Turret.TurretState.Cooldown))
                        {
                            if (attackResult.Instigator != null)
                            {
                                if (attackResult.Instigator.IsFacingRight != this.IsFacingRight)
                                {
                                    this._fsm.ChangeState((Byte) RotatingTurretState.Rotate);
                                    // Breaks out of the switch so this hit does not also start an
                                    // attack.
                                    break;
                                }
                            }

                        }

                        if (!_fsm.IsInState((Byte) RotatingTurretState.Rotate) && // keep rotating if already rotating
                                 !_fsm.IsInState((Byte) Turret.TurretState.Attack))
                                    // do not rotate if responding to player
                        {
                            this._fsm.ChangeState((Byte) Turret.TurretState.Attack);
                        }

                        break;
                }
            }

            // Sounds play for every result, including ones that are not hits.
            PlayProcessedAttackSounds(attackResult, processType);
        }

        public void StateRotate(StateStep stateStep, Single deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Activate:
                {
                    this.PlayAnimation(this.RotateAnim.ID, false, 1.0f);
                    break;
                }
                case StateStep.Update:
                {

                    if (this.Animator.Finished)
                    {
                        // Flips only after the animation finishes. In this file Rotate is entered
                        // only from Idle or Cooldown, so PreviousState is one of those.
                        this.HorizontalFlipped = !this.HorizontalFlipped;
                        this._fsm.ChangeState(this._fsm.PreviousState);
                    }

                    break;
                }
            }
        }
    }
}
