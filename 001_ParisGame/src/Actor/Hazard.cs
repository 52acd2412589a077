/*
 * Runs a stage danger as a finite-state machine: Reset resolves the melee attack and picks the
 * first state, then Waiting, Warning, Idle (on), SpinOff, Off and SpinOn cycle while Tick counts
 * the lifetime and the delay after a hit. Only Idle creates the DamageInfo that
 * GetAttackBoxDamageInfo hands out, and leaving Idle, entering Death or despawning clears it. Kill
 * is this class's only path into Death, which leads to Dead and, by default, Despawn.
 */
using System;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Scene;
using Paris.Game.Attacks;
using Paris.Game.Damage;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A danger of the stage: after an optional wait and warning it is on (its attack hurts what
    /// touches it) for OnTimer seconds, then off for OffTimer seconds, and so on, until its time
    /// limit or its death; with no timers it simply stays on.
    /// </summary>
    public class Hazard : Actor2d
    {
        /// <summary>
        /// Category name given to the editor attribute on Attack; protected, so derived hazards can
        /// use it for their own settings.
        /// </summary>
        protected const string CATEGORY_HAZARD = "Hazard";

        /// <summary>
        /// An FSM state of a hazard, and the hazard's own states in the order they are added;
        /// derived hazards add theirs from 8 on.
        /// </summary>
        public new class State : FSM.State
        {
            /// <summary>
            /// Changing a value here, or reordering the AddState calls, would send ChangeState to a
            /// different handler.
            /// </summary>
            public const byte Waiting = 0;
            public const byte Warning = 1;
            public const byte Idle = 2;
            public const byte SpinOff = 3;
            public const byte Off = 4;
            public const byte SpinOn = 5;
            public const byte Death = 6;
            public const byte Dead = 7;

            public State(StateHandler handler) : base(handler)
            {
            }
        }

        /// <summary>
        /// The on state under the name the touch-triggered hazards use.
        /// </summary>
        protected static class TouchyState
        {
            /// <summary>
            /// Same value as State.Idle (2), so a touch hazard entering TouchyState.Idle runs
            /// StateIdle.
            /// </summary>
            public const byte Idle = State.Idle;
        }

        #region Properties

        /// <summary>
        /// Reset resolves this to MeleeAttackStats; an empty ID or an attack of another stats type
        /// leaves the hazard with no damage info to give, even while on.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_HAZARD)]
        [Description("Attack the hazard deals while it is on.")]
        public AttackID Attack { get; set; } = new AttackID();

        /// <summary>
        /// Any animation may be left empty: PlayStateAnimation then plays nothing, an empty SpinOff
        /// or SpinOn animation skips that state, and an empty DeathAnimation sends Death straight
        /// to Dead on its first update.
        /// </summary>
        public AnimationID ActiveAnimation { get; set; } = new AnimationID();
        public AnimationID WaitingAnimation { get; set; } = new AnimationID();
        public AnimationID OffAnimation { get; set; } = new AnimationID();
        public AnimationID SpinOnAnimation { get; set; } = new AnimationID();
        public AnimationID SpinOffAnimation { get; set; } = new AnimationID();
        public AnimationID DeathAnimation { get; set; } = new AnimationID();
        public AnimationID BlobAnimation { get; set; } = new AnimationID();
        public AnimationID EditorAnimation { get; set; } = new AnimationID();
        public AnimationTextureID DefaultPalette { get; set; } = new AnimationTextureID();

        /// <summary>
        /// Example with OnTimer 2, OffTimer 3 and no spin animations: on for 2 s, off for 3 s, then
        /// on again, a 5 s cycle.
        /// </summary>
        [Description("Seconds on before turning off; 0 stays on.")]
        public float OnTimer { get; set; }
        /// <summary>
        /// At 0, Off's countdown ends on its first update, so the hazard turns straight back on.
        /// </summary>
        [Description("Seconds off before turning on again.")]
        public float OffTimer { get; set; }
        /// <summary>
        /// Only a positive value makes InitialState Waiting; otherwise Reset goes straight to Idle
        /// unless a warning is set up.
        /// </summary>
        [Description("Seconds off before the first time on.")]
        public float OffTimerInitial { get; set; }
        /// <summary>
        /// Counted by _lifeTimer from Reset across all states, but only on ticks where the hazard
        /// is active and not dying.
        /// </summary>
        [Description("Seconds before the hazard dies; 0 for none.")]
        public float TimeLimit { get; set; }

        /// <summary>
        /// Both Reset and the end of Waiting check this before calling TrySetupWarning, which must
        /// also return true for Warning to be entered.
        /// </summary>
        public bool UsePreemptiveWarning { get; set; }
        /// <summary>
        /// Warning counts up to this many seconds, then turns the hazard on.
        /// </summary>
        public float WarningDuration { get; set; }
        public Vector2 WarningOffset { get; set; }
        public bool PlayWarningInAutoscroll { get; set; }
        public bool PlayWarningIncomingSide { get; set; }

        /// <summary>
        /// When set, each attack outcome swaps in a freshly generated DamageInfo; when not, the one
        /// made on entering Idle stays until Idle is left.
        /// </summary>
        [Description("Hits a target again each time it is touched.")]
        public bool IsMultihit { get; set; }
        public bool DieOnHitTarget { get; set; }
        /// <summary>
        /// With 0.5, the first hit starts a 0.5 s countdown in Tick and later hits during it do not
        /// restart it; with 0 the hazard is killed at once.
        /// </summary>
        public float DieOnHitTargetDelay { get; set; }
        /// <summary>
        /// Checked in Idle before OnTimer, so a finished active animation kills the hazard even
        /// while an on timer is running.
        /// </summary>
        public bool DieOnAnimatorFinished { get; set; }
        /// <summary>
        /// When false, the hazard stays in the scene in the Dead state.
        /// </summary>
        public bool DespawnAfterDeath { get; set; } = true;
        public bool BlinkOnDeath { get; set; }
        public bool StopAnimationForBlinkOnDeath { get; set; }
        public bool WaitForAnimationFinishForBlinkOnDeath { get; set; }
        public bool HasShadow { get; set; }
        public bool IgnoreAutoScroll { get; set; }
        public bool BlockWaveCompletion { get; set; }
        public bool BlockWaveCompletionNonAutoScroll { get; set; }
        public bool SurvivalEnabledOutsideArena { get; set; }
        public bool TeleportTargetOnHit { get; set; }
        public Vector3 TeleportOffset { get; set; }
        public float AttackRadius { get; set; }
        public float AttackRadiusPlayer { get; set; }
        public Vector3 AttackRadiusOffset { get; set; }
        public AttackTargetType AttackTargets { get; set; } = AttackTargetType.Combatant;
        public string ActiveFXPath { get; set; }
        /// <summary>
        /// Spawned from the object pool at the hazard's position on entering Death, if not empty.
        /// </summary>
        public string DeathFXPath { get; set; }
        /// <summary>
        /// Played on every attack outcome, whatever its result.
        /// </summary>
        public SoundID HitTargetSound { get; set; } = new SoundID();
        /// <summary>
        /// Played each time the hazard enters Idle.
        /// </summary>
        public SoundID LoopSound { get; set; } = new SoundID();

        /// <summary>
        /// Whether the hazard leaves the scene on its own when the level changes; a hazard an
        /// owner manages answers true.
        /// </summary>
        public virtual bool ShouldNotifyDespawn => false;

        /// <summary>
        /// The state the hazard starts in after a reset.
        /// </summary>
        protected virtual byte InitialState => OffTimerInitial > 0f ? State.Waiting : State.Idle;

        #endregion

        /// <summary>
        /// Resolved once per Reset; null when Attack is empty or not a melee attack.
        /// </summary>
        protected MeleeAttackStats _currentAttack;
        /// <summary>
        /// Non-null only while the hazard is on: set on entering Idle, cleared on leaving it, on
        /// entering Death and in Despawn.
        /// </summary>
        protected DamageInfo _currentDamageInfo;
        private float _lifeTimer;
        /// <summary>
        /// Countdown to death after a hit; 0 or below means no countdown is running.
        /// </summary>
        private float _hitTargetTimer;
        /// <summary>
        /// Makes Kill act once and stops Tick's timers once death has begun.
        /// </summary>
        private bool _dying;

        protected override void AddStates()
        {
            base.AddStates();

            _fsm.AddState(new State(StateWaiting));
            _fsm.AddState(new State(StateWarning));
            _fsm.AddState(new State(StateIdle));
            _fsm.AddState(new State(StateSpinOff));
            _fsm.AddState(new State(StateOff));
            _fsm.AddState(new State(StateSpinOn));
            _fsm.AddState(new State(StateDeath));
            _fsm.AddState(new State(StateDead));
        }

        public override void Reset()
        {
            base.Reset();

            _currentAttack = Attack.IsEmpty ? null : Attack.GetAttack() as MeleeAttackStats;
            _currentDamageInfo = null;
            _lifeTimer = 0f;
            _hitTargetTimer = 0f;
            _dying = false;

            // Short-circuit: TrySetupWarning is called only when UsePreemptiveWarning is on, and a
            // failed setup falls back to InitialState.
            if (!UsePreemptiveWarning || !TrySetupWarning())
                _fsm.ChangeState(InitialState);
            else
                _fsm.ChangeState(State.Warning);
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            // An inactive or dying hazard neither ages nor counts down its hit delay.
            if (_dying || !Active)
            {
                return;
            }

            _lifeTimer += deltaTime;
            // A TimeLimit of 0 disables the limit; the limit is checked first, so the hit delay is
            // not counted down on the frame it kills.
            if (TimeLimit > 0f && _lifeTimer >= TimeLimit)
            {
                Kill();
            }
            else if (_hitTargetTimer > 0f)
            {
                _hitTargetTimer -= deltaTime;
                if (_hitTargetTimer <= 0f)
                    Kill();
            }
        }

        /// <summary>
        /// Gets ready to warn of the hazard before it turns on; true when a warning is shown.
        /// </summary>
        protected virtual bool TrySetupWarning()
        {
            // The base version needs only warnings on and a positive duration; derived hazards can
            // override it with their own checks.
            return UsePreemptiveWarning && WarningDuration > 0f;
        }

        public override DamageInfo GetAttackBoxDamageInfo(int index)
        {
            // Every attack box gets the same info, null while the hazard is off.
            return _currentDamageInfo;
        }

        public override void OnAttackOutcome(AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
        {
            base.OnAttackOutcome(attackResult, attackBoxIndex, vulnerabilityBoxIndex);

            AudioManagerBase.Singleton.PlaySound(HitTargetSound);

            if (IsMultihit && _currentAttack != null)
            {
                _currentDamageInfo = _currentAttack.GenerateDamageInfo(this);
            }

            if (DieOnHitTarget && _hitTargetTimer <= 0f)
            {
                if (DieOnHitTargetDelay > 0f)
                    _hitTargetTimer = DieOnHitTargetDelay;
                else
                    Kill();
            }
        }

        /// <summary>
        /// Ends the hazard through its death.
        /// </summary>
        public void Kill()
        {
            // Calling Kill again while dying does nothing.
            if (!_dying)
            {
                _dying = true;
                _fsm.ChangeState(State.Death);
            }
        }

        /// <summary>
        /// Takes the hazard out of the scene.
        /// </summary>
        public override void Despawn()
        {
            // Cleared before the base despawn, so the hazard gives no damage info once out of the
            // scene.
            _currentDamageInfo = null;
            base.Despawn();
        }

        #region States

        private void PlayStateAnimation(AnimationID animation, bool loop)
        {
            if (animation != null && !animation.IsEmpty)
                PlayAnimation(animation.ID);
        }

        protected virtual void StateWaiting(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // _localTimer is shared by all states and each Enter sets it: a countdown here
                    // and in Off, a count up in Warning and Idle.
                    _localTimer = OffTimerInitial;
                    PlayStateAnimation(WaitingAnimation, true);
                    break;
                case StateStep.Update:
                    _localTimer -= deltaTime;
                    if (_localTimer <= 0f)
                        _fsm.ChangeState(UsePreemptiveWarning && TrySetupWarning() ? State.Warning : State.Idle);
                    break;
            }
        }

        protected virtual void StateWarning(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    _localTimer = 0f;
                    break;
                case StateStep.Update:
                    _localTimer += deltaTime;
                    if (_localTimer >= WarningDuration)
                        _fsm.ChangeState(State.Idle);
                    break;
            }
        }

        /// <summary>
        /// The hazard is on: its attack is live and it loops its active animation.
        /// </summary>
        protected virtual void StateIdle(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    _localTimer = 0f;
                    // A fresh DamageInfo for each on phase; stays null when _currentAttack is
                    // null.
                    _currentDamageInfo = _currentAttack?.GenerateDamageInfo(this);
                    PlayStateAnimation(ActiveAnimation, OnTimer > 0f || !DieOnAnimatorFinished);
                    AudioManagerBase.Singleton.PlaySound(LoopSound);
                    break;
                case StateStep.Update:
                    _localTimer += deltaTime;
                    if (DieOnAnimatorFinished && Animator.Finished)
                        Kill();
                    else if (OnTimer > 0f && _localTimer >= OnTimer)
                        _fsm.ChangeState(SpinOffAnimation.IsEmpty ? State.Off : State.SpinOff);
                    break;
                case StateStep.Exit:
                    // Leaving Idle makes the hazard harmless during SpinOff, Off and SpinOn.
                    _currentDamageInfo = null;
                    break;
            }
        }

        protected virtual void StateSpinOff(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    PlayStateAnimation(SpinOffAnimation, false);
                    break;
                case StateStep.Update:
                    if (Animator.Finished)
                        _fsm.ChangeState(State.Off);
                    break;
            }
        }

        protected virtual void StateOff(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    _localTimer = OffTimer;
                    PlayStateAnimation(OffAnimation, true);
                    break;
                case StateStep.Update:
                    _localTimer -= deltaTime;
                    if (_localTimer <= 0f)
                        _fsm.ChangeState(SpinOnAnimation.IsEmpty ? State.Idle : State.SpinOn);
                    break;
            }
        }

        protected virtual void StateSpinOn(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    PlayStateAnimation(SpinOnAnimation, false);
                    break;
                case StateStep.Update:
                    if (Animator.Finished)
                        _fsm.ChangeState(State.Idle);
                    break;
            }
        }

        protected virtual void StateDeath(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // Clears the damage info whichever state the hazard died from.
                    _currentDamageInfo = null;
                    PlayStateAnimation(DeathAnimation, false);
                    if (!String.IsNullOrEmpty(DeathFXPath))
                        GameObjectPoolManager.Singleton.SpawnObject(DeathFXPath, Position);
                    break;
                case StateStep.Update:
                    if (DeathAnimation.IsEmpty || Animator.Finished)
                        _fsm.ChangeState(State.Dead);
                    break;
            }
        }

        protected virtual void StateDead(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    if (DespawnAfterDeath)
                        Despawn();
                    break;
            }
        }

        #endregion
    }
}
