/*
 * Extends the player character with a grab-and-stab combo, a held-block charge attack, a two-stage
 * special attack and faster health regeneration during combat. The ground and air grab antic
 * states lunge forward using the configured forces. They then hand off to the grab states, where
 * an attack press enters the power grab mash state and a power-attack press tries a power throw
 * through TryThrow. The mash state counts stabs down from FeralGrabMaxStabs + 1 against an idle
 * timer, reusing the _localTimer field that StateGrab also uses. Overridden properties keep the
 * grab held when leaving a grab state for the mash or a throw.
 */
using System;
using System.ComponentModel;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Combat;
using Paris.Engine.Damage;
using Paris.Engine.Data;
using Paris.Engine.Effects;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Shaders;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Paris.Engine.Messaging;
using Paris.Engine.Utilities;
using Microsoft.Xna.Framework;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Data;
using Paris.Game.Damage;

namespace Paris.Game.Actor
{
    public class Wolverine : Player
    {
        /// <summary>
        /// Extra FSM states with byte IDs 41, 42 and 43, registered beside the PlayerState values
        /// in the same FSM. Count and Custom both evaluate to 44.
        /// </summary>
        protected enum WolverineState
        {
            PowerGrabMash = 41,
            BlockChargeAttack,
            SpecialAttackFinisher,
            Count,
            Custom = Count
        }

        /// <summary>
        /// Stabs left in the current mash. It is set to FeralGrabMaxStabs + 1 on entry and drops by
        /// one each time a stab's damage is dealt.
        /// </summary>
        private int _mashCount;
        /// <summary>
        /// False while the current stab animation plays. It becomes true once that stab's damage
        /// has been applied and the mash is waiting for input.
        /// </summary>
        private bool _doneMash;

        /// <summary>
        /// Attack IDs resolved with GetAttack each time the matching state begins or a new stab
        /// starts.
        /// </summary>
        private AttackID _powerMashAttack = new AttackID("PhoenixMashAttack");
        private AttackID _blockChargeAttack = new AttackID("PlayerBlockChargedAttack");
        private AttackID _wolverineSpecial = new AttackID("WolverineSpecialAttack");
        private AttackID _wolverineSpecialFinisher = new AttackID("WolverineSpecialAttackFinisher");
        /// <summary>
        /// Block-hold flash that fades linearly from 90% opaque white to transparent. StateBlock
        /// starts it with a heartbeat loop on Begin and stops it on End.
        /// </summary>
        private TintedFlashAnimation _blockHoldFlash = TintedFlashAnimation.CreateLerp(
                TintedFlashMode.Linear,
                ColorHelper.WithAlpha(Color.White, 0.9f), Color.Transparent, 0f, 0.2f, 0f);
        
        /// <summary>
        /// With the default of 3, the mash starts with 4 counted: stabs leave 3, then 2, then 1.
        /// The next attack press at 1 attempts the throw. If that throw fails, one more stab brings
        /// the count to 0 and the state returns to Idle.
        /// </summary>
        [GameObjectAttributes]
        [Category("Wolverine")]
        [Description("How many stabs can Wolverine do before he throws the enemy.")]
        public int FeralGrabMaxStabs { get; set; } = 3;

        /// <summary>
        /// This countdown only runs in StatePowerGrabMash after a stab has landed. It is reloaded
        /// to this value whenever a new stab is started.
        /// </summary>
        [GameObjectAttributes]
        [Category("Wolverine")]
        [Description("If the player does nothing for this during (in seconds) Wolverine will let go. Resets after stabbing (hitting the attack button while holding)")]
        public float HoldGrabMaxIdleTime { get; set; } = 0.5f;

        /// <summary>
        /// Compared against _blockStartTimer in StateBlock. When the timer reaches this value, the
        /// state switches to BlockChargeAttack.
        /// </summary>
        [GameObjectAttributes]
        [Category("Wolverine")]
        [Description("How long does the player have to hold to active the block attack.")]
        public float HoldBlockReleaseTime { get; set; } = 1f;

        /// <summary>
        /// Used by StateGrabAntic. X is multiplied by the facing value for both speed and max
        /// speed, and Z becomes the initial speed on the gravity axis. Facing left with the default
        /// gives a speed of (-200, 0, 200).
        /// </summary>
        [GameObjectAttributes]
        [Category("Wolverine")]
        [Description("How much force wolverine gets during his grab attack.")]
        public Vector3 GrabLungeForce { get; set; } = new Vector3(200, 0, 200);

        /// <summary>
        /// Same use as GrabLungeForce, but applied by StateAirGrabAntic when the grab starts in the
        /// air.
        /// </summary>
        [GameObjectAttributes]
        [Category("Wolverine")]
        [Description("How much force wolverine gets during his grab attack.")]
        public Vector3 GrabLungeForceAir { get; set; } = new Vector3(200, 0, 200);

        /// <summary>
        /// Returned by HealthRefillDelay only while InCombat and IsPassiveUnlocked are both true.
        /// </summary>
        [GameObjectAttributes]
        [Category("Passive Ability")]
        [Description("Delay in seconds between each shot of health regeneration.")]
        public float PassiveHealthRegenDelay = 1f;

        /// <summary>
        /// Returned by HealthRefillAmount under the same combat and passive condition as
        /// PassiveHealthRegenDelay.
        /// </summary>
        [GameObjectAttributes]
        [Category("Passive Ability")]
        [Description("Amount of HP restored at each regeneration interval.")]
        public int PassiveHealthRegenAmount = 2;

        #region Overrides
        /// <summary>
        /// Reports the grab as not interruptible while the mash state is active; otherwise it is
        /// interruptible.
        /// </summary>
        public override bool CanGrabBeInterupted
        {
            get
            {
                return !_fsm.IsInState((byte)WolverineState.PowerGrabMash);
            }
        }
        /// <summary>
        /// Adds the mash state to the base cases in which the grab attack affects the grabbed
        /// target.
        /// </summary>
        public override bool GrabAttackAffectsGrabTarget
        {
            get
            {
                return base.GrabAttackAffectsGrabTarget || _fsm.IsInState((byte)WolverineState.PowerGrabMash);
            }
        }

        /// <summary>
        /// False when the next state is Throw or the mash, so leaving a grab state for either one
        /// keeps the target held. StatePowerGrabMash's End step also reads this, so a mash that
        /// goes to Idle releases the target.
        /// </summary>
        public override bool ShouldStopGrabInDestructor
        {
            get
            {
                return _fsm.NextState != (byte)PlayerState.Throw && _fsm.NextState != (byte)WolverineState.PowerGrabMash;
            }
        }
        /// <summary>
        /// Air counterpart of ShouldStopGrabInDestructor: moving on to AirThrow or the mash keeps
        /// the air-grabbed target held.
        /// </summary>
        public override bool ShouldStopAirGrabInDestructor
        {
            get
            {
                return _fsm.NextState != (byte)PlayerState.AirThrow && _fsm.NextState != (byte)WolverineState.PowerGrabMash;
            }
        }

        /// <summary>
        /// While in BlockHold, a parry leads to the block charge attack instead of the base parry
        /// state.
        /// </summary>
        protected override byte ParryState
        {
            get
            {
                if (_fsm.CurrentState == (byte)PlayerState.BlockHold)
                {
                    // Hold block
                    return (byte)WolverineState.BlockChargeAttack;
                }
                return base.ParryState;
            }
        }

        /// <summary>
        /// Outside combat, or with the passive locked, the base delay applies unchanged.
        /// </summary>
        protected override float HealthRefillDelay
        {
            get
            {
                if (InCombat && IsPassiveUnlocked)
                {
                    return PassiveHealthRegenDelay;
                }
                return base.HealthRefillDelay;
            }
        }

        /// <summary>
        /// With the defaults, regeneration in combat restores 2 HP every 1 second.
        /// </summary>
        protected override int HealthRefillAmount
        {
            get
            {
                if (InCombat && IsPassiveUnlocked)
                {
                    return PassiveHealthRegenAmount;
                }
                return base.HealthRefillAmount;
            }
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Registers the three Wolverine states after the base states, in the same order the enum
        /// declares them.
        /// </summary>
        protected override void AddStates()
        {
            base.AddStates();
            _fsm.AddState(new State(StatePowerGrabMash));
            _fsm.AddState(new State(StateBlockChargeAttack));
            _fsm.AddState(new State(StateSpecialAttackFinisher));
        }

        /// <summary>
        /// Is this character grabbing something?
        /// </summary>
        public override bool InGrabState()
        {
            // Counting the mash as a grab keeps InGrabState true while Wolverine is stabbing a
            // held target.
            return base.InGrabState() || _fsm.IsInState((byte)WolverineState.PowerGrabMash);
        }

        /// <summary>
        /// Throws the grabbed target with the character's power throw and switches to throwState,
        /// returning true on success. It returns false without changing anything if there is no
        /// target, no power throw attack, or the stick points more vertically than horizontally.
        /// For example, (0.3, 0.8) fails, while (0, 0) throws toward the current facing.
        /// </summary>
        private bool TryThrow(byte throwState)
        {
            if (GrabTarget == null) return false;

            var throwInfo = CurrentCharacterInfo.PowerThrowAttack.GetAttack();
            var direction = GetDirection();
            if (throwInfo != null && (direction == Vector2.Zero || (direction.X != 0 && Math.Abs(direction.X) >= Math.Abs(direction.Y))))
            {
                _throwWasPowerThrow = true;
                // A sideways stick also turns Wolverine to face the throw direction before the
                // target is placed.
                if (direction.X != 0)
                    HorizontalFlipped = direction.X < 0;
                // Moves the target onto the thrower's position, shifted by -1 on Y.
                GrabTarget.Position = Position.WithY(Position.Y - 1.0f);
                var damageInfo = throwInfo.GenerateDamageInfo(this);
                // The damage depth is taken from the target's 3D vulnerability box, so the throw
                // hit matches the victim's own depth.
                damageInfo.Depth = GrabTarget.Get3DVulnerabilityBoxDepth();
                var horizontalValue = 0.0f;
                // A neutral stick throws along the facing value. Otherwise the raw stick X is
                // used, so a half tilt of 0.5 is passed on as 0.5.
                if (direction.X == 0)
                    horizontalValue = HorizontalValue;
                else
                    horizontalValue = direction.X;

                var knockdownType = throwInfo.KnockdownType.GetknockdownType();

                // Crash if we can't launch the target.
                Assert.Throw(knockdownType != null, "Knockdown type unsupported.");

                // Launches the target using the horizontal and vertical impulses from the throw's
                // knockdown type.
                GrabTarget.StartThrown(this, Position.WithY(Position.Y - 0.1f), horizontalValue, knockdownType.KnockdownHorizontalImpulse, knockdownType.KnockdownVerticalImpulse, Vector2.One, new Impulse(0, 0), damageInfo);


                // Send a message that we literally just used a grab attack and got someone.
                SendMessage(this, (int)CharacterMessageType.GrabThrowTarget, new CharacterThrownExtraInfo(GrabTarget, new Vector2(horizontalValue, 0), Position.WithY(Position.Y - 0.1f), throwInfo));
                // The state changes only after the throw message is sent. A return of true tells
                // the caller to stop handling this update.
                _fsm.ChangeState(throwState);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The passive is announced each time HP recovers over time, but only in combat and with
        /// the passive unlocked.
        /// </summary>
        protected override void OnHPRecoveredOverTime()
        {
            if (InCombat && IsPassiveUnlocked)
            {
                OnPassiveAbilityInstantlyUsed();
            }
        }

        /// <summary>
        /// Air grab lunge. Begin clears any previous target, creates fresh grab-detection damage
        /// info and sets a forward speed scaled by GrabLungeForceAir under normal gravity. Updating
        /// decides the outcome.
        /// </summary>
        public override void StateAirGrabAntic(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Begin:
                    SetGrabTarget(null);
                    PlayAnimation(CurrentCharacterInfo.GrabAnticAnim.ID);
                    CurrentGrabDetectionDamageInfo = new DamageInfoEx(this) { IsUsedForGrabDetection = true }; // the grab detection, new for each grab
                    if (CurrentGrabDetectionDamageInfo != null)
                        CurrentGrabDetectionDamageInfo.RefreshAttack();
                    var direction4 = new Vector2(HorizontalValue, 0);
                    // With the default force and facing right, the speed becomes (200, 0, 200).
                    // The max speed keeps X capped at the same value and Z capped at the gravity
                    // maximum.
                    BodyComponent.Displacement.Speed = new Vector3(direction4.X * GrabLungeForceAir.X, 0, GrabLungeForceAir.Z);
                    BodyComponent.Displacement.MaxSpeed = new Vector3(direction4.X * GrabLungeForceAir.X, 0, GameSettings.Singleton.GravityMaxSpeed);
                    BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(GameSettings.Singleton.GravityAcceleration);
                    break;

                case StateStep.Updating:
                    // When HandleMovement returns false, the horizontal cap is rebuilt from walk
                    // speed along the facing, keeping the current Z cap.
                    if (!HandleMovement(0, true, true))
                    {
                        var direction2 = new Vector2(HorizontalValue, 0);
                        float Z = BodyComponent.Displacement.MaxSpeed.Z;
                        Vector2 vector2 = CurrentWalkSpeed * direction2;
                        BodyComponent.Displacement.MaxSpeed = vector2.ToVector3().WithZ(Z);
                    }

                    // Only the authoritative instance changes state. Landing is checked first and
                    // resolves to Grab or GrabAbort. While still airborne, a caught target leads
                    // to AirGrab, and a finished animation without a target leads to AirGrabAbort.
                    if (HasAuthority)
                    {
                        if (IsOnGround)
                        {
                            if (GrabTarget != null)
                                _fsm.ChangeState((byte)PlayerState.Grab);
                            else
                                _fsm.ChangeState((byte)PlayerState.GrabAbort);
                        }
                        else if (GrabTarget != null)
                        {
                            _fsm.ChangeState((byte)PlayerState.AirGrab);
                        }
                        else if(Animator.Finished)
                        {
                            _fsm.ChangeState((byte)PlayerState.AirGrabAbort);
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// Each update keeps the target's throw reaction in sync. A boss that can break grabs
        /// blocks all actions, and this early return also skips base.StateAirGrab. Otherwise, power
        /// attack on the ground tries an AirThrow and attack starts the mash, with both checked
        /// before the base logic.
        /// </summary>
        public override void StateAirGrab(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Updating:
                    if (GrabTarget != null)
                    {
                        //Sync the targets animation to wolverine
                        GrabTarget.SyncThrowReactionMessage(this,_lastThrowMessageData, false);
                    }

                    if (GrabTarget != null && GrabTarget.Active)
                    {
                        var targetAsBoss = GrabTarget as Boss;

                        if (targetAsBoss != null && targetAsBoss.CanDoGrabBreak)
                        {
                            //Do not do actions if it can do grab breaks.
                            return;

                        }
                    }

                    // A power throw is only tried once Wolverine is on the ground. If TryThrow
                    // returns false, the attack check below still runs.
                    if (IsOnGround && CheckAttackInput(ActionBackBuffers.PowerAttack))
                    {
                        if (TryThrow((byte)PlayerState.AirThrow))
                        {
                            return;
                        }
                    }

                    if (GrabTarget != null && CheckAttackInput(ActionBackBuffers.Attack))
                    {
                        _fsm.ChangeState((byte)WolverineState.PowerGrabMash);
                        return;
                    }
                    break;
            }
            base.StateAirGrab(stateStep, deltaTime);
        }

        /// <summary>
        /// Air grab miss. Begin pushes back _grabAbortTarget and spawns a hit effect. Updating lets
        /// idle inputs act once the animation ends and goes to Land on touching the ground. End
        /// clears the abort target and its replication flag.
        /// </summary>
        public override void StateAirGrabAbort(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Begin:
                    PlayAnimation(JumpDownAnim.ID);
                    // Hit point taken from the first vulnerability box of the grab animation's
                    // first frame, transformed by the current animator.
                    var rect = Animator.TransformBox(Animator.AnimationData.Animations[CurrentCharacterInfo.GrabAnim.GetAnimID()].Frames[0].VulnerabilityBoxes[0].Box);
                    // The overlap is a 1x1 rectangle at half the box height: on the left edge when
                    // flipped, on the right edge otherwise. The normal points along the facing.
                    var res = new AttackResultEx(_grabAbortTarget)
                    {
                        Victim = _grabAbortTarget,
                        Result = AttackResult.Different,
                        Overlap = HorizontalFlipped ? new Rectangle(rect.X, rect.Y + rect.Height / 2, 1, 1) : new Rectangle(rect.X + rect.Width, rect.Y + rect.Height / 2, 1, 1),
                        Normal = Vector3.UnitX * HorizontalValue
                    };
                    // Pushback needs an abort target, but the hit effect below is spawned either
                    // way.
                    if (_grabAbortTarget != null)
                    {
                        _grabAbortTarget.InitializePushback(GameSettings.Singleton.WeakGrabAbortPushbackImpulse, res.Normal);
                        _grabAbortTarget.ApplyPushback(this);
                    }
                    res.SpawnHitFX();
                    SetupCheckHeavyAttack();
                    break;

                case StateStep.Updating:
                    HandleMovement(0, true, true);
                    if (Animator.Finished)
                        CheckIdleInputs(deltaTime, true);

                    if (IsOnGround)
                    {
                        _fsm.ChangeState((byte)PlayerState.Land);
                        return;
                    }
                    break;

                case StateStep.End:
                    _grabAbortTarget = null;
                    ReplicationPlayer.ReplicateGrabAbortTarget = false;
                    break;
            }
        }

        /// <summary>
        /// Ground grab lunge, matching StateAirGrabAntic but using GrabLungeForce. Begin first
        /// stops any running attack so the grab can cancel it.
        /// </summary>
        public override void StateGrabAntic(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Begin:
                    if(CurrentAttack != null)
                        StopAttack(false);
                    SetGrabTarget(null);
                    CurrentGrabDetectionDamageInfo = new DamageInfoEx(this) { IsUsedForGrabDetection = true }; // the grab detection, new for each grab
                    if (CurrentGrabDetectionDamageInfo != null)
                        CurrentGrabDetectionDamageInfo.RefreshAttack();
                    PlayAnimation(CurrentCharacterInfo.GrabAnticAnim.ID);
                    var direction4 = new Vector2(HorizontalValue, 0);
                    BodyComponent.Displacement.Speed = new Vector3(direction4.X * GrabLungeForce.X, 0, GrabLungeForce.Z);
                    BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(GameSettings.Singleton.GravityAcceleration);
                    BodyComponent.Displacement.MaxSpeed = new Vector3(direction4.X * GrabLungeForce.X, 0, GameSettings.Singleton.GravityMaxSpeed);
                    break;

                case StateStep.Updating:
                    if (HasAuthority)
                    {
                        // A caught target is checked first, so it wins over touching the ground or
                        // a finished animation on the same frame.
                        if (GrabTarget != null)
                            _fsm.ChangeState((byte)PlayerState.Grab);
                        else if (IsOnGround)
                            _fsm.ChangeState((byte)PlayerState.GrabAbort);
                        else if (Animator.Finished)
                            _fsm.ChangeState((byte)PlayerState.GrabAbort);
                    }
                    break;
            }
        }

        /// <summary>
        /// Begin resets _localTimer and clears the input back buffers, so presses made before the
        /// grab cannot trigger a stab. Updating counts time held, then lets an attack press start
        /// the mash before the base grab logic runs.
        /// </summary>
        public override void StateGrab(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {

                case StateStep.Begin:
                    _localTimer = 0;
                    ClearBackBuffers();
                    break;

                case StateStep.Updating:
                    _localTimer += deltaTime;
                   
                    //Sends a wakeup event to the target once its grab reaction time has passed. A boss that can break grabs is forced to break free.
                    if (GrabTarget != null && GrabTarget.Active)
                    {
                        var target = GrabTarget as Enemy;
                        if (target != null)
                        {
                            var bossTarget = target as Boss;
                            var isBossFightBoss = bossTarget != null && bossTarget.CanDoGrabBreak;
                            // Once the hold time reaches the target's GrabReactionDuration, a
                            // wakeup is sent on every later update. Its payload is 1 for a boss
                            // that can break grabs and 0 otherwise.
                            if (_localTimer >= target.GrabReactionDuration)
                            {
                                // Forces the target to break.
                                SendMessage(GrabTarget, (int)ControllableMessageType.GrabWakeup, new IntNetworkMessageExtraInfo(isBossFightBoss?1:0), true);
                            }

                            // For such a boss, this return also skips base.StateGrab, so nothing
                            // else is handled while it breaks free.
                            if (isBossFightBoss)
                            {
                                //Do not do actions if it can do grab breaks.
                                return;
                            }
                        }
                    }

                    if (GrabTarget != null && CheckAttackInput(ActionBackBuffers.Attack))
                    {
                        _fsm.ChangeState((byte)WolverineState.PowerGrabMash);
                        return;
                    }

                    break;
            }

            base.StateGrab(stateStep, deltaTime);
        }

        /// <summary>
        /// Charge attack released from a long block hold. Begin sets the attack and plays its loop
        /// animation. Updating keeps sprint tracking live and allows power or special attacks to
        /// cancel. When UpdateAttack returns true, it hands off to a sprint or movement state.
        /// </summary>
        public virtual void StateBlockChargeAttack(StateStep stateStep, float deltaTime)
        {
            switch(stateStep)
            {
                case StateStep.Begin:
                    CurrentAttack = (MeleeAttackStats)_blockChargeAttack.GetAttack();
                    PlayAnimation(CurrentAttack.AnimNormal.AnimLoop.ID);
                break; 
                case StateStep.Updating:
                    Sprint.Start(Controller);

                    bool hasDirection = GetDirection() != Vector2.Zero;
                    Sprint.Update(deltaTime, hasDirection);

                    // Cancels are only allowed while the attack animator shows the recovery
                    // animation of _heavySwingAttack.
                    if (GetAttackAnimator(CurrentAttack).CurrentAnimationName == _heavySwingAttack.AnimNormal.AnimRecovery.ID)
                    {
                        if (CheckPowerAttack(true))
                            return;

                        if (CheckSpecialAttack(true))
                            return;
                    }
                    var move = UpdateAttack(deltaTime, HomingDataType.Normal);

                    if (move)
                    {
                        if (!DoSprintCheck(hasDirection))
                        {
                            SelectMovementState(deltaTime, true);
                        }
                        return;
                    }
                break;
                case StateStep.End:
                    // StopAttack is told whether the next state is also an attack state.
                    StopAttack(IsNextStateAnAttackState);
                break;
            }
            // BaseStateAttack runs for every step except when a cancel or the movement hand-off
            // above has already returned.
            BaseStateAttack(stateStep, deltaTime, false, false); 
        }

        /// <summary>
        /// Begin stops horizontal motion on the authority, plays the block start animation with the
        /// flash and resets the hold timer. Updating checks, in order: falling, the charge
        /// threshold, and release. End stops the flash.
        /// </summary>
        public override void StateBlock(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Begin:
                    if (HasAuthority)
                    {
                        FlyingHelper.StopHorizontalMovement(this, CurrentWalkAcceleration);
                    }
                    PlayAnimation(CurrentCharacterInfo.BlockStartAnim.ID);
                    StartTintedFlashEffect(_blockHoldFlash, TintedFlashLoopType.HeartBeat);
                    _blockStartTimer = 0.0f;
                    break;

                case StateStep.Updating:
                    _blockStartTimer += deltaTime;

                    // CONSISTENCY: Set to looping animation after start animation finishes.
                    if (Animator.Finished && Animator.CurrentAnimationName == CurrentCharacterInfo.BlockStartAnim.ID)
                    {
                        PlayAnimation(CurrentCharacterInfo.BlockLoopAnim.ID);
                    }

                    if (!IsOnGround)
                    {
                        _fsm.ChangeState((byte)PlayerState.Fall);
                        break;
                    }

                    // This check comes before the release check, so a hold that reaches
                    // HoldBlockReleaseTime starts the charge attack even on the frame the button
                    // is let go.
                    if (_blockStartTimer >= HoldBlockReleaseTime)
                    {
                        _fsm.ChangeState((byte)WolverineState.BlockChargeAttack);
                        break;
                    }

                    // Quick release
                    if (!((HasControl && IsTriggered(Controller.DodgeBlockParryAction)) || (!IsActivePlayerObject && _blockStartTimer <= 1.0f)))
                    {
                        _fsm.ChangeState((byte)PlayerState.Idle);
                        break;
                    }
                    break;
                case StateStep.End:
                    StopTintedFlashEffect();
                    break;
            }
        }

        /// <summary>
        /// Stab loop on a grabbed target. Each stab plays from its antic, and damage is dealt once
        /// its animation finishes. After that, the authority waits for input: attack starts another
        /// stab, power attack throws, and idling, running out of stabs or a dead target returns to
        /// Idle.
        /// </summary>
        public virtual void StatePowerGrabMash(StateStep stateStep, float deltaTime)
        {
            switch(stateStep)
            {
                case StateStep.Begin:
                    _doneMash = false;
                    // Any throw from the mash counts as a power throw.
                    _throwWasPowerThrow = true;
                    _mashCount = FeralGrabMaxStabs + 1; // Add a bit extra--we run out on the last repeat.
                    _localTimer = HoldGrabMaxIdleTime; // Have a timer that determines the maximum time that you can wait before wolverine just lets go.

                    StartAttack((MeleeAttackStats)_powerMashAttack.GetAttack(), false, HomingDataType.Normal, true, AttackPhase.Antic);
                    break;
                case StateStep.Updating:
                    // Nothing happens until the stab animation finishes, so the idle countdown
                    // only starts after each stab has landed.
                    if (!Animator.Finished)
                        break;
                    
                    if (!_doneMash)
                    {
                        if (GrabTarget != null)
                        {
                            var damageTaker = GrabTarget.DamageTaker;
                            var hitForce = damageTaker.CanBeHurt;
                            // The target's CanBeHurt is saved and forced on so the direct hit
                            // always applies. It is restored right after.
                            damageTaker.CanBeHurt = true;
                            // deal damage NOW
                            GrabTarget.ApplyAttackDirect(Position, CurrentAttackDamageInfo);
                            GrabTarget?.StartShake(GameSettings.Singleton.HitShakeDuration, GameSettings.Singleton.HitShakeFrequency, GameSettings.Singleton.HitShakeAmplitude);
                            damageTaker.CanBeHurt = hitForce;
                        }
                        _mashCount--;
                        _doneMash = true; // need to make it switch to follow-through phase
                        // Setting the End phase together with _doneMash keeps this stab from
                        // applying damage again on later updates.
                        CurrentAttackPhase = AttackPhase.End;
                    }
                    if (_doneMash)
                    {
                        if (HasAuthority)
                        {
                            _localTimer -= deltaTime;

                            // With HoldGrabMaxIdleTime at 0.5, no input for half a second after a
                            // stab lands releases the target through Idle.
                            if (_mashCount <= 0 || _localTimer <= 0 || (GrabTarget != null && GrabTarget.IsDead))
                            {
                                _fsm.ChangeState((byte)PlayerState.Idle);
                                return;
                            }

                            if (CheckAttackInput(ActionBackBuffers.PowerAttack))
                            {
                                if (TryThrow((byte)PlayerState.Throw))
                                {
                                    return;
                                }
                            }

                            if (CheckAttackInput(ActionBackBuffers.Attack))
                            {
                                // At one stab left, an attack press tries a throw. If TryThrow
                                // fails, for example because the stick points mostly up, one more
                                // stab is started instead.
                                if (_mashCount <= 1)
                                {
                                    if (TryThrow((byte)PlayerState.Throw))
                                    {
                                        return;
                                    }
                                }

                                // A new stab resets the idle timer and restarts the mash attack
                                // from its antic.
                                _doneMash = false;
                                _localTimer = HoldGrabMaxIdleTime;
                                StopAttack(false);
                                StartAttack((MeleeAttackStats)_powerMashAttack.GetAttack(), false, HomingDataType.Normal, true, AttackPhase.Antic);
                            }
                        }
                    }
                break;

                case StateStep.End:
                    // The grab and attack are released only when ShouldStopGrabInDestructor allows
                    // it, so leaving for Throw keeps the target for the throw.
                    if (ShouldStopGrabInDestructor && GrabTarget != null)
                    {
                        StopGrab(StopGrabReason.AttackerInterrupted);
                        if (CurrentAttack != null)
                            StopAttack(false);
                    }
                break;
            }
        }

        /// <summary>
        /// First stage of the special. Wolverine is invulnerable, the activation freeze and sound
        /// play, the solo or team-up flash is kept running, movement is optionally allowed and
        /// nearby enemies are pulled in. It hands over to the finisher when the loop animation
        /// ends.
        /// </summary>
        protected override void StateSpecialAttack(StateStep stateStep, float deltaTime)
        {
            // The flash is chosen on every step, so a team-up bonus gained mid-attack switches the
            // flash on the next update.
            TintedFlashAnimation specialFlash = _hasSpecialTeamUpBonus ? SpecialTeamActivatedFlash : SpecialSoloActivatedFlash;

            switch (stateStep)
            {
                case StateStep.Begin:
                    CanBeHurt = false;
                    CheckChangeDirection();
                    CurrentAttack = (MeleeAttackStats)_wolverineSpecial.GetAttack();
                    _isSpecialReadyForTeamUp = true;

                    RequestSpecialActivationFreeze();
                    AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.SpecialAttackSound, -1);

                    // The flash restarts only when it is inactive or a different animation is
                    // playing, so the heartbeat loop is not reset every frame.
                    if (!TintedFlashEffect.Active || TintedFlashEffect.Animation != specialFlash)
                        StartTintedFlashEffect(specialFlash, TintedFlashLoopType.HeartBeat);
                break;

                case StateStep.Updating:
                    if(!TintedFlashEffect.Active || TintedFlashEffect.Animation != specialFlash)
                        StartTintedFlashEffect(specialFlash, TintedFlashLoopType.HeartBeat);

                    if (CurrentCharacterInfo.SpecialAttackMoveSpeed > 0) //We want to enable some movement when we "Fire" off the special
                    {          
                        // With no stick input, the X cap is SpecialAttackMoveSpeed along the
                        // facing, for example (100, 0) facing right at speed 100. It drops to zero
                        // when SpecialAttackMoveSpeedOnlyOnInput is set.
                        Vector2 DirectionToUseWhileStationary = Vector2.UnitX;
                        if (CurrentCharacterInfo.SpecialAttackMoveSpeedOnlyOnInput)
                        {
                            DirectionToUseWhileStationary = Vector2.Zero;
                        }
                        BodyComponent.Displacement.MaxSpeed = new Vector3(DirectionToUseWhileStationary * CurrentCharacterInfo.SpecialAttackMoveSpeed * HorizontalValue, GravityMaxSpeed);
                        BodyComponent.Displacement.Acceleration = new Vector3(CurrentCharacterInfo.SpecialAttackMoveAcceleration, CurrentCharacterInfo.SpecialAttackMoveAcceleration, GravityAcceleration);


                        //Allow them to move in any direction (8D)
                        Vector2 direction = GetDirection();
                        // Any stick input replaces that cap with speed times the stick direction,
                        // allowing all eight directions.
                        if (direction.Length() > 0)
                        {
                            Vector2 vec = CurrentCharacterInfo.SpecialAttackMoveSpeed * direction;
                            BodyComponent.Displacement.MaxSpeed = vec.ToVector3().WithZ(GravityMaxSpeed);
                        }

                    }
                    //Vacuum Enemies
                    var playerAttack = CurrentAttack as PlayerAttackStats;

                    if (playerAttack != null &&
                        playerAttack.VacuumRadius > 0 &&
                        playerAttack.VacuumForce > 0)
                    {
                        // Squared distances are compared to avoid square roots. With a radius of
                        // 100, an enemy at distance 80 gives 6400, which is below 10000, so it is
                        // pulled.
                        float radiusSq = playerAttack.VacuumRadius * playerAttack.VacuumRadius;
                        foreach (var enemy in Scene.GetGameObjectsOfType<Enemy>())
                        {
                            var intensity = Vector3.DistanceSquared(Position, enemy.Position);
                            if (enemy.Active && enemy.BodyComponent.Enabled && !enemy.IsDead && intensity < radiusSq)
                            {
                                // The pull points from the enemy toward Wolverine. An enemy at
                                // exactly the same position gets a zero vector.
                                Vector3 force = (Position - enemy.Position).NormalizedOrZero();

                                enemy.BodyComponent.PlayfieldPassiveSpeed = force * playerAttack.VacuumForce;
                            }
                        }
                    }

                    // The finisher starts only after the special's loop animation has played to
                    // its end.
                    if (Animator.Finished && Animator.CurrentAnimationName == CurrentAttack.AnimNormal.AnimLoop.ID)
                    {
                        _fsm.ChangeState((byte)WolverineState.SpecialAttackFinisher);
                        return;
                    }
                    break;
                case StateStep.End:
                    // End makes Wolverine vulnerable again and clears the team-up bonus. The
                    // finisher's Begin makes it invulnerable once more straight away.
                    CanBeHurt = true;
                    _hasSpecialTeamUpBonus = false;
                    StopTintedFlashEffect();
                    break;
            }
            BaseStateAttack(stateStep, deltaTime, false, CurrentCharacterInfo.SpecialAttackMoveSpeed > 0); //Do not do forced hits
        }

        /// <summary>
        /// Second stage of the special. Wolverine stays invulnerable and holds in place, keeps
        /// pulling nearby enemies, and after the End phase animation finishes goes to Fall or a
        /// sprint or movement state depending on ground contact and input.
        /// </summary>
        protected void StateSpecialAttackFinisher(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Begin:
                    CanBeHurt = false;
                    CurrentAttack = (MeleeAttackStats)_wolverineSpecialFinisher.GetAttack();
                    // Vertical movement for the finisher is applied only when the attack enables
                    // it for the antic.
                    if (CurrentAttack.AttackerVerticalMovementEnabledAntic) ApplyAttackVerticalMovement();
                    break;

                case StateStep.Updating:
                    // Speed is zeroed every update, so Wolverine stays in place for the whole
                    // finisher.
                    BodyComponent.Displacement.Speed = Vector3.Zero;

                    //Vacuum Enemies
                    var playerAttack = CurrentAttack as PlayerAttackStats;

                    // Same pull as in StateSpecialAttack, now using the finisher attack's vacuum
                    // radius and force.
                    if (playerAttack != null &&
                        playerAttack.VacuumRadius > 0 &&
                        playerAttack.VacuumForce > 0)
                    {
                        float radiusSq = playerAttack.VacuumRadius * playerAttack.VacuumRadius;
                        foreach (var enemy in Scene.GetGameObjectsOfType<Enemy>())
                        {
                            var intensity = Vector3.DistanceSquared(Position, enemy.Position);
                            if (enemy.Active && enemy.BodyComponent.Enabled && !enemy.IsDead && intensity < radiusSq)
                            {
                                Vector3 force = (Position - enemy.Position).NormalizedOrZero();

                                enemy.BodyComponent.PlayfieldPassiveSpeed = force * playerAttack.VacuumForce;
                            }
                        }
                    }

                    if (UpdateAttack(deltaTime, HomingDataType.Normal))
                        CurrentAttackPhase = AttackPhase.End;
                    CheckAttackChangeOnLanding();

                    // The HasChanged check keeps this exit from overriding a state change already
                    // made by CheckAttackChangeOnLanding on this update.
                    if (!_fsm.HasChanged && CurrentAttackPhase == AttackPhase.End)
                    {
                        if (Animator.Finished)
                        {
                            if (!IsOnGround)
                                _fsm.ChangeState((byte)PlayerState.Fall);
                            else
                            {
                                var hasDirection = GetDirection() != Vector2.Zero;
                                if (!DoSprintCheck(hasDirection))
                                {
                                    // CONSISTENCY: see Melee.StateAttack
                                    SelectMovementState(deltaTime, true);
                                }
                            }
                            return;
                        }
                    }
                    break;

                case StateStep.End:
                    // Restores vulnerability on leaving, however the finisher ends.
                    CanBeHurt = true;
                    break;
            }
            BaseStateAttack(stateStep, deltaTime, false, CurrentCharacterInfo.SpecialAttackMoveSpeed > 0); //Do not do forced hits
        }

        #endregion
    }
}
