/*
 * An enemy that auto-blocks every attack, rolls at its target in repeated charges and is left
 * vulnerable after the last one. _currentChargeAttackCounter and _recurringAttack are shared with
 * the charge state: when a charge hits a wall before the difficulty limit, that state stores the
 * attack and sets Idle, and the next update of Idle, Roaming or Seeking goes back into Charge
 * through ShouldKeepCharging. Message 130 resets the counter and moves a running charge into
 * Recovery or on to Vulnerable. Attack weighting favours the first setting when not blocking and
 * later settings while blocking. Vulnerable waits a difficulty-scaled time and then goes back to
 * Seeking.
 */
using System;
using System.ComponentModel;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Combat;
using Paris.Engine.Data;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Stats;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Paris.Game.Attacks;
using Paris.Game.Damage;
using Paris.Game.Data;
using Paris.Engine.Damage;

namespace Paris.Game.Actor
{
  public partial class EnemyShieldCharger : Enemy
  {
    private const string CATEGORY_SHIELD_CHARGER = "Shield Charger";

    [GameObjectAttributes]
    [Category("Shield Charger")]
    [Description("The time in seconds this enemy is vulnerable after its roll attack.")]
    public DifficultyFloat VulnerableTimeAfterWallHit { get; set; } = new DifficultyFloat(1f, 1f, 1f);

    [GameObjectAttributes]
    [Category("Shield Charger")]
    [Description("How long does this enemy stay in the [AnimStart] animation when using a roll attack?")]
    public DifficultyFloat ChargeAnticTime { get; set; } = new DifficultyFloat(1f, 1f, 1f);

    [GameObjectAttributes]
    [Category("Shield Charger")]
    [Description("How many times does this enemy use their roll attack?")]
    public DifficultyInt ChargeAttackTime { get; set; } = new DifficultyInt(1, 1, 1);

    [GameObjectAttributes]
    [Category("Shield Charger")]
    [Description("Additional time to stay in antic when started from outside screen")]
    public float ChargeAnticOutscreenAdditionalTime { get; set; }

    [GameObjectAttributes]
    [Category("Sound")]
    [Description("Sound played when enemy hits a target")]
    public SoundID HitTargetSound { get; set; } = new SoundID();

    [GameObjectAttributes]
    [Category("Sound")]
    [Description("Sound played when enemy hits a wall or camera bounds")]
    public SoundID HitWallSound { get; set; } = new SoundID();

    [GameObjectAttributes]
    [Category("Sound")]
    [Description("Sound played when enemy spawns in from outside the screen ")]
    public SoundID SpawnSound { get; set; } = new SoundID();

    /// <summary>
    /// Raised on each entry to Charge. Reset to 0 by Init, Reset, the final wall hit, message 130,
    /// interrupted charges and Vulnerable.
    /// </summary>
    protected int _currentChargeAttackCounter;

    /// <summary>
    /// Set by the charge Recovery phase just before switching to Vulnerable, which plays it.
    /// </summary>
    protected string _vulnerableAnimName;

    /// <summary>
    /// Non-null means a chained charge is waiting to restart from Idle, Roaming or Seeking.
    /// </summary>
    private MeleeAttackStats _recurringAttack;

    protected EnemyAttackStats _strongAttack;
    protected EnemyAttackStats _grudge;
    protected EnemyAttackStats _charge;
    protected EnemyAttackStats _jump;

    public override Vector3 Position
    {
      get
      {
        return base.Position;
      }
      set
      {
        base.Position = value;
      }
    }

    public override void Init()
    {
      base.Init();
      this._recurringAttack = (MeleeAttackStats) null;
      this._currentChargeAttackCounter = 0;
      this._vulnerableAnimName = (string) null;
    }

    public override void Reset()
    {
      base.Reset();
      this._recurringAttack = (MeleeAttackStats) null;
      this._currentChargeAttackCounter = 0;
      this._vulnerableAnimName = (string) null;
    }

    protected override void AddStates()
    {
      base.AddStates();
      this._fsm.AddState(new State(this.StateVulnerable));
    }

    public override bool CanAutoBlockAttack(GameObject2d attacker, int? attackBoxIndex, DamageInfoEx dmg, int? vulnerabilityBoxIndex)
    {
      // Every attack is reported as auto-blockable, whatever the attacker or boxes.
      return true;
    }

    protected override void ProcessAttackResult(AttackResult attackResult, AttackResultProcessType processType)
    {
      // When the result code equals 4, a new attack state is chosen before the base handling runs.
      if (attackResult.Result == 4)
        this.SelectAttackState();
      base.ProcessAttackResult(attackResult, processType);
    }

    public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
    {
      base.ProcessMessage(sender, messageType, param);
      // Acts only on message 130 and only when RemoteRole is ParisAuthority; the counter is reset
      // even outside Charge.
      if (messageType != 130 || this.RemoteRole != NetworkRole.ParisAuthority)
        return;
      this._currentChargeAttackCounter = 0;
      if (!this._fsm.IsInState((byte) EnemyState.Charge))
        return;
      // A charge already in Recovery goes straight to Vulnerable; any other phase is pushed into
      // Recovery.
      if (this.CurrentAttackPhase == AttackPhase.Recovery)
        this._fsm.ChangeState((byte) ShieldChargerState.Vulnerable);
      else
        this.CurrentAttackPhase = AttackPhase.Recovery;
    }

    public override bool TryGetAttackChoiceModifiers(EnemyAttackSettings setting, out int chanceModifier)
    {
      chanceModifier = 0;
      // When not blocking, the setting with InternalIndex 0 gets a modifier of 100. While
      // blocking, every setting with an index above 0 gets 100. Any other case falls back to base.
      if (!this._fsm.IsInState((byte) EnemyState.Block) && setting.InternalIndex == 0)
      {
        chanceModifier = 100;
        return true;
      }
      if (this._fsm.IsInState((byte) EnemyState.Block) && setting.InternalIndex > 0)
      {
        chanceModifier = 100;
        return true;
      }
      return base.TryGetAttackChoiceModifiers(setting, out chanceModifier);
    }

    private bool ShouldKeepCharging(StateStep stateStep, float deltaTime)
    {
      // For example, with ChargeAttackTime 3 on the current difficulty and counter 2, a pending
      // attack keeps the charge chain going; at counter 3 it stops.
      bool keepCharging = this._recurringAttack != null && this._currentChargeAttackCounter < this.ChargeAttackTime.Get(GameInfo.Singleton.DifficultySetting);
      switch (stateStep)
      {
        case StateStep.OnUpdate:
          if (keepCharging)
          {
            this.CurrentAttack = this._recurringAttack;
            // Restores the stored attack and re-enters Charge; the caller then skips its own base
            // state logic.
            this._fsm.ChangeState((byte) EnemyState.Charge);
            break;
          }
          break;
        case StateStep.OnReturn:
          // The pending attack is dropped on return, but the value computed above is still
          // returned, so a true result also skips the caller's base OnReturn.
          this._recurringAttack = (MeleeAttackStats) null;
          break;
      }
      return keepCharging;
    }

    protected Vector2 GetChargeAngle(Vector2 targetPosition)
    {
      // The angle to the target is in radians and ChargeMaxAngle is in degrees. The comparisons
      // treat angles as 0 to 2π.
      float angle = ParisMath.Angle(ParisMath.NormalizedOrZero(targetPosition - this.Position2D));
      float radian = ParisMath.DegreeToRadian(this.ChargeMaxAngle);
      // Facing right, angles in (r, π) clamp to r and angles in (π, 2π − r) clamp to 2π − r, which
      // keeps a cone around 0. Facing left, the angle is clamped to [π − r, π + r]. With a 30°
      // limit, 1.2 rad facing right becomes about 0.524.
      if (this.IsFacingRight)
      {
        if (angle > radian && (double) angle < 3.14159274101257)
          angle = radian;
        else if ((double) angle < 6.28318548202515 - (double) radian && (double) angle > 3.14159274101257)
          angle = MathHelper.TwoPi - radian;
      }
      else
        angle = ParisMath.Clamp(angle, MathHelper.Pi - radian, MathHelper.Pi + radian);
      return ParisMath.Vector2FromAngle(angle);
    }

    private void StartCameraBounce()
    {
      // Reverses horizontal travel at 200 and sets 300 on Z; a zero X speed gives no horizontal
      // bounce. The deceleration override reuses the acceleration so the bounce slows down.
      this.BodyComponent.Displacement.Speed = new Vector3(200f * (float) -Math.Sign(this.BodyComponent.Displacement.Speed.X), 0.0f, 300f);
      this.BodyComponent.Displacement.MaxSpeed = new Vector3(0.0f, 0.0f, this.GravityMaxSpeed);
      this.BodyComponent.Displacement.Acceleration = new Vector3(400f, 400f, this.GravityAcceleration);
      this.BodyComponent.Displacement.OverrideDeceleration = new Vector3?(this.BodyComponent.Displacement.Acceleration);
      this.Scene.ApplyGeneralCameraShake(GameSettings.Singleton.ThrownBounceShakeIntensity, GameSettings.Singleton.ThrownBounceShakeDuration, (RumbleLevel) 3, (ParisInputType) 10, 0UL);
      AudioManagerBase.Singleton.PlaySound(this.BounceSound, -1);
    }

    public override void OnAttackOutcome(AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
    {
      base.OnAttackOutcome(attackResult, attackBoxIndex, vulnerabilityBoxIndex);
      // The hit sound plays only when damage was done while charging.
      if (!attackResult.DidDamage || !this._fsm.IsInState((byte) EnemyState.Charge))
        return;
      AudioManagerBase.Singleton.PlaySound(this.HitTargetSound, -1);
    }

    protected override void StateRoaming(StateStep stateStep, float deltaTime)
    {
      // Each of these idle-type states first checks for a pending chained charge and returns if
      // one is restarted.
      if (this.ShouldKeepCharging(stateStep, deltaTime))
        return;
      base.StateRoaming(stateStep, deltaTime);
    }

    protected override void StateSeeking(StateStep stateStep, float deltaTime)
    {
      if (this.ShouldKeepCharging(stateStep, deltaTime))
        return;
      base.StateSeeking(stateStep, deltaTime);
    }

    protected override void StateIdle(StateStep stateStep, float deltaTime)
    {
      if (this.ShouldKeepCharging(stateStep, deltaTime))
        return;
      base.StateIdle(stateStep, deltaTime);
    }

    /// <summary>
    /// Base block logic is replaced: movement stops except gravity, and after BlockDuration a new
    /// attack is chosen.
    /// </summary>
    public override void StateBlock(StateStep stateStep, float deltaTime)
    {
      switch (stateStep)
      {
        case StateStep.OnTransition:
          this.PlayAnimation(this.BlockAnim.ID, false, 1f);
          this.BodyComponent.Displacement.Speed = Vector3.Zero;
          this.BodyComponent.Displacement.Acceleration = new Vector3(0.0f, 0.0f, this.GravityAcceleration);
          this.BodyComponent.Displacement.MaxSpeed = new Vector3(0.0f, 0.0f, this.GravityMaxSpeed);
          this._localTimer = this.BlockDuration;
          break;
        case StateStep.OnUpdate:
          this._localTimer -= deltaTime;
          if (this._localTimer > 0.0f)
            break;
          this.SelectAttackState();
          break;
      }
    }

    protected virtual void StateVulnerable(StateStep stateStep, float deltaTime)
    {
      switch (stateStep)
      {
        // Clears the chain so ShouldKeepCharging cannot restart a charge after Vulnerable ends.
        case StateStep.OnTransition:
          this._recurringAttack = (MeleeAttackStats) null;
          this._currentChargeAttackCounter = 0;
          this._localTimer = this.VulnerableTimeAfterWallHit.Get(GameInfo.Singleton.DifficultySetting);
          // Only the authority plays the animation and counts down; other peers stay here until
          // their state changes from outside.
          if (!this.HasAuthority)
            break;
          this.Animator.Play(this._vulnerableAnimName, false, 1f);
          this._forceReplicateAnimation = true;
          break;
        case StateStep.OnUpdate:
          if (!this.HasAuthority)
            break;
          this._localTimer -= deltaTime;
          if (this._localTimer > 0.0f)
            break;
          this._fsm.ChangeState((byte) EnemyState.Seeking);
          break;
      }
    }

    public enum ShieldChargerState
    {
      /// <summary>
      /// ID used with _fsm.ChangeState to enter StateVulnerable.
      /// </summary>
      Vulnerable = 32, // 0x00000020
    }
  }
}
