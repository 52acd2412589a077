/*
 * Runs the shield charger's charge. It holds a timed antic, longer and with a side warning when
 * starting off screen, then rolls along a clamped angle toward the target. Hitting the playfield
 * or camera bounds either chains another charge through Idle or bounces into Recovery and then
 * Vulnerable. The charge counter and _recurringAttack are shared with the rest of the class, and
 * message 130, sent to itself here, is handled by its ProcessMessage. The authority makes the
 * chain and recovery decisions, while every peer plays the bounce and animations.
 */
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Combat;
using Paris.Engine.Data;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Stats;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Engine.Scene;

namespace Paris.Game.Actor
{
  public partial class EnemyShieldCharger : Enemy
  {
    protected override void StateCharge(StateStep stateStep, float deltaTime)
    {
      switch (stateStep)
      {
        case StateStep.OnTransition:
          this.CanBeMovedByClientAttack = false;
          this._localTimer = 0.0f;
          // Counts every entry, including chained restarts from Idle, which later compare against
          // ChargeAttackTime.
          ++this._currentChargeAttackCounter;
          this.AttackAlternateCounter = 0;
          // Starting off screen shows a warning toward the camera centre and extends the antic by
          // ChargeAnticOutscreenAdditionalTime.
          if (!this.IsVisibleOnScreen)
          {
            if (this.Position.X > Scene2d.Active.CurrentCamera.CenterPos.X)
              this.PlayAttackWarning(Direction.Left);
            else
              this.PlayAttackWarning(Direction.Right);
            this._localTimer = this.ChargeAnticTime.Get(GameInfo.Singleton.DifficultySetting) + this.ChargeAnticOutscreenAdditionalTime;
          }
          else if (this._currentChargeAttackCounter <= 1)
          {
            if (this.CurrentAttack != null && !string.IsNullOrEmpty(this.CurrentAttack.AnimNormal2.AnimStart.ID))
              this.PlayAnimation(this.CurrentAttack.AnimNormal2.AnimStart.ID, false, 1f);
            this.AttackAlternateCounter = 1;
            this._localTimer = this.ChargeAnticTime.Get(GameInfo.Singleton.DifficultySetting);
          }
          else
            AudioManagerBase.Singleton.PlaySound(this.HitWallSound, -1);
          // A target is picked only when fully on screen and none is held; otherwise the roll
          // falls back to facing direction.
          if (this.IsFullyOnScreen && this.Target == null)
          {
            this.UpdateTarget();
            break;
          }
          break;
        case StateStep.OnUpdate:
          if (this.CurrentAttack == null)
          {
            this._fsm.ChangeState((byte) EnemyState.Idle);
            break;
          }
          // The warning keeps ticking while off screen; on first becoming visible it stops and the
          // spawn sound plays once.
          if (!this.IsVisibleOnScreen)
            this.TickAttackWarning(deltaTime);
          else if (this._warning != null && this._warning.Visible)
          {
            this.StopAttackWarning(false);
            AudioManagerBase.Singleton.PlaySound(this.SpawnSound, -1);
          }
          this.AttackAlternateCounter = 0;
          // Phase logic waits while the AnimNormal2 start animation plays, then switches to the
          // AnimNormal start animation.
          if (this.CurrentAttack != null && this.Animator.CurrentAnimationName == this.CurrentAttack.AnimNormal2.AnimStart.ID)
          {
            if (!this.Animator.Finished)
              break;
            this.PlayAnimation(this.CurrentAttack.AnimNormal.AnimStart.ID, false, 1f);
            break;
          }
          switch (this.CurrentAttackPhase)
          {
            case AttackPhase.Antic:
              this._localTimer -= deltaTime;
              if (this._localTimer <= 0.0f)
              {
                this.OnAttackAnticEnd();
                this.PlayAttackAnimation(this.CurrentAttack, this.CurrentAttack.AnimNormal.AnimLoop.ID);
                this.Face(this.Target);
                // Without a target the roll goes straight along the facing direction.
                Vector2 vector2 = this.Target != null ? this.GetChargeAngle(this.Target.Position2D) : ParisMath.InvertFacing(Vector2.UnitX, this.IsFacingRight);
                // Initial speed is the attack's speed along the direction, acceleration uses its
                // deceleration, and max speed caps at the initial speed plus gravity on Z.
                this.BodyComponent.Displacement.Speed = new Vector3(this.CurrentAttack.HorizontalDisplacement.Speed * vector2, 0.0f);
                this.BodyComponent.Displacement.Acceleration = new Vector3(this.CurrentAttack.HorizontalDisplacement.Deceleration * vector2, this.GravityAcceleration);
                this.BodyComponent.Displacement.MaxSpeed = this.BodyComponent.Displacement.Speed.WithZ(this.GravityMaxSpeed);
                // Returns here, so the base attack logic is skipped on the update that launches
                // the roll.
                return;
              }
              // The start animation loops for as long as the antic timer runs.
              if (this._localTimer > 0.0f && this.Animator.Finished && this.CurrentAttack != null)
              {
                this.Animator.Play(this.CurrentAttack.AnimNormal.AnimStart.ID, false, 1f);
                break;
              }
              break;
            case AttackPhase.Impact:
              // Camera-bounds collision is added once the charger is fully on screen, if the mask
              // lacks it.
              if (this.IsFullyOnScreen && (this.BodyComponent.CollisionMask & CollisionFlag.CameraBounds) == CollisionFlag.None)
                this.BodyComponent.CollisionMask |= CollisionFlag.CameraBounds;
              if (this.BodyComponent.HasCollidedWithPlayfieldOnX || this.BodyComponent.HasCollidedWithPlayfieldOnY || this.BodyComponent.CameraCollision.X != 0.0f)
              {
                if (this.HasAuthority)
                {
                  // With a limit of 3, the first two wall hits store the attack and go to Idle for
                  // a chained charge; the third goes to Recovery.
                  if (this._currentChargeAttackCounter < this.ChargeAttackTime.Get(GameInfo.Singleton.DifficultySetting))
                  {
                    this._recurringAttack = this.CurrentAttack;
                    this._fsm.SetState((byte) EnemyState.Idle);
                    return;
                  }
                  this._currentChargeAttackCounter = 0;
                  this.CurrentAttackPhase = AttackPhase.Recovery;
                  AudioManagerBase.Singleton.PlaySound(this.HitWallSound, -1);
                  this.SendMessage(this, 130, null, true, true);
                }
                // Runs on every peer, while the chain and recovery decisions above are made only
                // by the authority.
                this.StartCameraBounce();
                if (this.CurrentAttack != null)
                {
                  this.PlayAnimation(this.CurrentAttack.AnimNormal2.AnimRecovery.ID, false, 1f);
                  break;
                }
                break;
              }
              break;
            case AttackPhase.Recovery:
              if (!this.HasAuthority)
                break;
              // Cleared so that OnReturn does not send message 130 and reset the counter a second
              // time.
              this._wasStateInterrupted = false;
              this._currentChargeAttackCounter = 0;
              this.SendMessage(this, 130, null, true, true);
              // Vulnerable starts only once the bounce lands, using the recovery animation name
              // saved here.
              if (!this.JustLanded)
                break;
              this._vulnerableAnimName = this.CurrentAttack.AnimNormal.AnimRecovery.ID;
              this._fsm.ChangeState((byte) ShieldChargerState.Vulnerable);
              return;
          }
          break;
        case StateStep.OnReturn:
          // An authority charge left before reaching Recovery resets the chain and announces it
          // with message 130.
          if (this.HasAuthority && this._wasStateInterrupted)
          {
            this.SendMessage(this, 130, null, true, true);
            this._currentChargeAttackCounter = 0;
          }
          this.CanBeMovedByClientAttack = true;
          // Restores passive playfield speed from the configured flag and hides any leftover
          // warning.
          this.BodyComponent.IsAffectedByPlayfieldPassiveSpeed = this.CanBeAffectedByPlayfieldPassiveSpeed;
          this.StopAttackWarning(false);
          break;
      }
      this.BaseStateAttack(stateStep, deltaTime);
    }
  }
}
