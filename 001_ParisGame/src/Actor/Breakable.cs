/*
 * Drives a breakable scene object through a state machine. AddStates registers one handler per
 * BreakableState in enum order, Reset starts it in Spawn or Idle, and ProcessAttackResult moves it
 * to Hurt or into the death chain when a damaging hit lands on it. Hurt leads to Cooldown and then
 * back to Idle, while a dead breakable runs PreDeath, Death and PostDeath. Each of those three
 * calls OnDeathStep, so the configured attacks, pickup, shadow removal and despawn fire at their
 * chosen step. The timed steps share _stateTimer, which is zeroed on entering each, and IsStepOver
 * decides when a step ends.
 */
using System;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Combat;
using Paris.Engine.Data;
using Paris.Engine.GameObject;
using Paris.Engine.Damage;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Scene;
using Paris.Game.Attacks;
using Paris.Game.Damage;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A scene object that takes hits until it breaks: it spawns, idles, shows its hurt, waits
    /// out a cooldown, and dies through a pre-death, a death and a post-death step, at each of
    /// which it can set off its attack on death, drop its pickup, lose its shadow or go away.
    /// </summary>
    public class Breakable : NonPlayerCharacter
    {
        protected const string CATEGORY_BREAKABLE = "Breakable";

        /// <summary>
        /// The breakable's FSM states, in the order they are added; derived objects add theirs
        /// from 10 on.
        /// </summary>
        public enum BreakableState
        {
            Spawn,
            Idle,
            Hurt,
            Cooldown,
            Triggered,
            Fall,
            Bump,
            PreDeath,
            Death,
            PostDeath
        }

        /// <summary>
        /// The same states under the name the turrets use.
        /// </summary>
        protected enum ActorState
        {
            /// <summary>
            /// Each member is cast from its BreakableState twin, so a (byte) cast of either enum
            /// gives the same FSM state value.
            /// </summary>
            Spawn = BreakableState.Spawn,
            Idle = BreakableState.Idle,
            Hurt = BreakableState.Hurt,
            Cooldown = BreakableState.Cooldown,
            Triggered = BreakableState.Triggered,
            Fall = BreakableState.Fall,
            Bump = BreakableState.Bump,
            PreDeath = BreakableState.PreDeath,
            Death = BreakableState.Death,
            PostDeath = BreakableState.PostDeath
        }

        /// <summary>
        /// The step of the death at which an event (attack, pickup, shadow, despawn) happens.
        /// </summary>
        public enum BreakableDeathState
        {
            None,
            PreDeath,
            Death,
            PostDeath
        }

        /// <summary>
        /// What the breakable does to the wave of the trigger it belongs to.
        /// </summary>
        public enum WaveTriggerAction
        {
            None,
            AddToWave
        }

        #region Properties

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("The animation to play when this breakable spawns.")]
        public virtual AnimationID SpawnAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category("Animation")]
        public virtual AnimationID DeathAnimation { get; set; } = new AnimationID();

        /// <summary>
        /// An empty PreDeathAnimation makes a killing hit go straight to Death, so events set to
        /// the PreDeath step then never fire.
        /// </summary>
        public AnimationID PreDeathAnimation { get; set; } = new AnimationID();
        public AnimationID PostDeathAnimation { get; set; } = new AnimationID();
        public AnimationID CooldownAnimation { get; set; } = new AnimationID();
        public AnimationID TriggerAnim { get; set; } = new AnimationID();
        public AnimationID BumpAnimation { get; set; } = new AnimationID();
        public AnimationID FallAnim { get; set; } = new AnimationID();
        public AnimationID LandingAnim { get; set; } = new AnimationID();

        /// <summary>
        /// A duration above zero ends its step after that many seconds; zero ends it when the
        /// step's animation finishes, or on the first update if there is no animation.
        /// </summary>
        public float PreDeathAnimationDuration { get; set; }
        public float DeathAnimationDuration { get; set; }
        public float PostDeathAnimationDuration { get; set; }
        [Description("Seconds of cooldown; 0 waits for the cooldown animation to finish.")]
        public float CooldownAnimationDuration { get; set; }

        public SoundID PreDeathSound { get; set; } = new SoundID();
        public SoundID PostDeathSound { get; set; } = new SoundID();
        public SoundID LandingSound { get; set; } = new SoundID();

        /// <summary>
        /// Used only when the ID resolves to a MeleeAttackStats and AttackRadius is above zero;
        /// otherwise nothing happens.
        /// </summary>
        public AttackID AttackOnDeath { get; set; } = new AttackID();
        public AttackID AttackOnDeath2 { get; set; } = new AttackID();
        public bool AttackOnDeathShoot { get; set; }
        /// <summary>
        /// Each event property names the death step at which OnDeathStep fires it. None never
        /// matches a step, so it switches the event off. By default the first attack, the pickup
        /// and the shadow removal happen at Death, and the despawn at PostDeath.
        /// </summary>
        public BreakableDeathState AttackEvent { get; set; } = BreakableDeathState.Death;
        public BreakableDeathState AttackEvent2 { get; set; } = BreakableDeathState.None;
        public BreakableDeathState DespawnEvent { get; set; } = BreakableDeathState.PostDeath;
        public BreakableDeathState PickupSpawnEvent { get; set; } = BreakableDeathState.Death;
        public BreakableDeathState RemoveShadowEvent { get; set; } = BreakableDeathState.Death;
        public WaveTriggerAction TriggerAction { get; set; }

        [Description("Radius of the attack on death around the breakable; 0 for none.")]
        public float AttackRadius { get; set; }
        public float AttackRadiusPlayer { get; set; }
        public Vector3 AttackRadiusOffset { get; set; }
        public AttackTargetType AttackTargets { get; set; } = AttackTargetType.Combatant;

        public string PickupPath { get; set; }
        public string PostDeathFXPath { get; set; }
        public bool PostDeathFXInheritFlip { get; set; }
        public bool PostDeathResetToIdle { get; set; }

        public bool IgnoreEnemyProjectile { get; set; }
        public bool CanOnlyBreakOnGround { get; set; }
        public bool BlockWaveCompletion { get; set; }
        public bool BlinkDuringDeath { get; set; }
        public bool FaceHitOnDeath { get; set; }
        public bool DieOnLanding { get; set; }
        public bool UseGravity { get; set; }
        public bool IsPlayfield { get; set; }
        public bool DisableRepulseOnX { get; set; }
        public bool DisableRepulseOnY { get; set; }
        public Color ColorFlashOnDeath { get; set; } = Color.White;
        public float ColorFlashFrequency { get; set; }
        public Color HurtTintedColor { get; set; } = Color.White;
        public Vector3 ManualAnimationOffset { get; set; }
        public float DeathVerticalSpeed { get; set; }
        public Impulse DeathHorizontalImpulse { get; set; }
        public GameObjectHandle SpawnerHandle { get; set; } = new GameObjectHandle();

        public bool BumpEnabled { get; set; }
        public Rectangle BumpZone { get; set; }
        public Range BumpBlinkAwayDelay { get; set; } = new Range();
        public Range BumpBounceAngleRandomness { get; set; } = new Range();
        public Range BumpBounceCount { get; set; } = new Range();
        public float BumpBounceDecelXY { get; set; }
        public Vector3 BumpBounceHorizontalReboundMultiplier { get; set; }
        public float BumpBounceVerticalReboundExtraFactor { get; set; }
        public float BumpBounceVerticalReboundMinSpeedX { get; set; }
        public float BumpBounceVerticalReboundMultiplierXY { get; set; }
        public Range BumpBounceVerticalReboundZ { get; set; } = new Range();
        public float BumpDisappearDuration { get; set; }
        public float BumpLaunchImpulseXY { get; set; }
        public float BumpLaunchImpulseZ { get; set; }

        /// <summary>
        /// Whether hits still hurt the breakable while it cools down.
        /// </summary>
        protected virtual bool CanBeHurtInCooldown => false;

        #endregion

        /// <summary>
        /// A breakable replicates only what every non-player character does.
        /// </summary>
        private class BreakableReplication : NonPlayerCharacterReplication
        {
        }

        private readonly BreakableReplication _replication = new BreakableReplication();
        /// <summary>
        /// Seconds spent in the current timed step; Cooldown, PreDeath, Death and PostDeath zero it
        /// on Enter and add deltaTime on each Update.
        /// </summary>
        private float _stateTimer;

        protected override CharacterReplication Replication => _replication;

        public override bool IsInStateHurt => _fsm.IsInState((byte)BreakableState.Hurt);
        /// <summary>
        /// Any of the three death steps counts as knocked out, so a breakable in PostDeath stays KO
        /// unless PostDeathResetToIdle sends it back to Idle.
        /// </summary>
        public override bool IsInStateKO => _fsm.IsInState((byte)BreakableState.PreDeath) || _fsm.IsInState((byte)BreakableState.Death) || _fsm.IsInState((byte)BreakableState.PostDeath);
        public override bool IsInStateKnockdown => _fsm.IsInState((byte)BreakableState.Bump);
        public override bool IsInStateThrown => false;
        /// <summary>
        /// True only while falling and still in the air; once IsOnGround holds, StateFall leaves
        /// the state.
        /// </summary>
        public override bool IsJumping => _fsm.IsInState((byte)BreakableState.Fall) && !IsOnGround;

        /// <summary>
        /// A breakable does not stagger.
        /// </summary>
        public override bool StartStagger(Character staggerInstigator = null)
        {
            return false;
        }

        /// <summary>
        /// The AddState calls follow the order of BreakableState, whose values the (byte) casts in
        /// this class pass to the FSM.
        /// </summary>
        protected override void AddStates()
        {
            base.AddStates();

            _fsm.AddState(new State(StateSpawn));
            _fsm.AddState(new State(StateIdle));
            _fsm.AddState(new State(StateHurt));
            _fsm.AddState(new State(StateCooldown));
            _fsm.AddState(new State(StateTriggered));
            _fsm.AddState(new State(StateFall));
            _fsm.AddState(new State(StateBump));
            _fsm.AddState(new State(StatePreDeath));
            _fsm.AddState(new State(StateDeath));
            _fsm.AddState(new State(StatePostDeath));
        }

        public override void Reset()
        {
            base.Reset();

            // With no spawn animation the breakable starts ready in Idle, skipping the Spawn
            // state.
            _fsm.ChangeState((byte)(SpawnAnim.IsEmpty ? BreakableState.Idle : BreakableState.Spawn));
        }

        #region Attacks

        protected override void ProcessAttackResult(AttackResult attackResult, AttackResultProcessType processType)
        {
            base.ProcessAttackResult(attackResult, processType);

            // Only damaging hits on this breakable change its state or play a sound here; hits on
            // others and hits that did no damage stop here after the base handling.
            if (attackResult.Victim != this || !attackResult.DidDamage)
            {
                return;
            }

            if (IsDead)
            {
                if (FaceHitOnDeath && attackResult.Instigator is GameObject2d instigator)
                {
                    Face(instigator);
                }
                // A killing hit can face the instigator first, so the death animations play turned
                // toward whoever broke it.
                _fsm.ChangeState((byte)(PreDeathAnimation.IsEmpty ? BreakableState.Death : BreakableState.PreDeath));
            }
            else if (!_fsm.IsInState((byte)BreakableState.Cooldown) || CanBeHurtInCooldown)
            {
                _fsm.ChangeState((byte)BreakableState.Hurt);
            }

            PlayProcessedAttackSounds(attackResult, processType);
        }

        /// <summary>
        /// Plays the sound of a hit the breakable took: its death, a blocked or armored hit, or
        /// its hurt.
        /// </summary>
        protected void PlayProcessedAttackSounds(AttackResult attackResult, AttackResultProcessType processType)
        {
            if (attackResult.Victim != this)
            {
                return;
            }

            // Checks run in order death, block, damage, so a killing hit plays only DeathSound and
            // an armored hit plays HitArmoredSound instead of HurtSound.
            if (IsDead)
                AudioManagerBase.Singleton.PlaySound(DeathSound);
            else if (attackResult.Result == AttackResult.RESULT_BLOCK)
                AudioManagerBase.Singleton.PlaySound(BlockSound);
            else if (attackResult.DidDamage)
                AudioManagerBase.Singleton.PlaySound(IsCurrentlyArmored ? HitArmoredSound : HurtSound);
        }

        /// <summary>
        /// Sets off what the breakable does at a step of its death.
        /// </summary>
        protected virtual void OnDeathStep(BreakableDeathState step)
        {
            // The five checks are independent, so several events can fire at one step and both
            // attacks can fire together. Deactivation comes last, so the attacks, pickup and
            // shadow change all run while the object is still active.
            if (AttackEvent == step)
                ExplodeOnDeath(AttackOnDeath);
            if (AttackEvent2 == step)
                ExplodeOnDeath(AttackOnDeath2);

            // Only the instance with authority spawns the pickup, so a pickup is not spawned once
            // per copy of the breakable.
            if (PickupSpawnEvent == step && !String.IsNullOrEmpty(PickupPath) && HasAuthority)
            {
                GameObjectPoolManager.Singleton.SpawnObject(PickupPath, Position);
            }

            if (RemoveShadowEvent == step)
            {
                ToggleShadow(false);
            }

            if (DespawnEvent == step)
            {
                Active = false;
            }
        }

        private void ExplodeOnDeath(AttackID attackID)
        {
            // An empty ID or an attack that is not melee yields null and the explosion is skipped.
            MeleeAttackStats attack = attackID.IsEmpty ? null : attackID.GetAttack() as MeleeAttackStats;
            if (attack == null || AttackRadius <= 0f)
            {
                return;
            }

            // CurrentAttack is set before the explosion, so the hit results it produces refer to
            // this attack. The blast is centred on Position plus AttackRadiusOffset: at position
            // (100, 50, 0) with offset (0, 0, 20), the centre is (100, 50, 20).
            CurrentAttack = attack;
            Character.ExplodeOnCharacters(this, attack, Position + AttackRadiusOffset, AttackRadius, AttackTargets);
        }

        #endregion

        #region States

        /// <summary>
        /// Returns false for a null or empty ID without playing anything. Several states use that
        /// to skip straight to their next state.
        /// </summary>
        private bool PlayStateAnimation(AnimationID animation, bool loop = false)
        {
            if (animation == null || animation.IsEmpty)
            {
                return false;
            }
            PlayAnimation(animation.ID);
            return true;
        }

        /// <summary>
        /// True once a step that has a duration has lasted it, or, with none, once its animation
        /// is over.
        /// </summary>
        private bool IsStepOver(float duration, bool hasAnimation)
        {
            // For example, with a duration of 0.5 the step ends on the first update where the
            // timer reaches 0.5. With a duration of 0 and no animation, it ends on the first
            // update.
            return duration > 0f ? _stateTimer >= duration : (!hasAnimation || Animator.Finished);
        }

        protected virtual void StateSpawn(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // With no spawn animation the state hands over to Idle at once; otherwise it
                    // waits for the animation to finish.
                    if (!PlayStateAnimation(SpawnAnim))
                        _fsm.ChangeState((byte)BreakableState.Idle);
                    break;
                case StateStep.Update:
                    if (Animator.Finished)
                        _fsm.ChangeState((byte)BreakableState.Idle);
                    break;
            }
        }

        protected virtual void StateIdle(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    PlayStateAnimation(IdleAnim, true);
                    break;
            }
        }

        protected virtual void StateHurt(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // The tint is applied on Enter and cleared on Exit, so any way out of Hurt,
                    // including straight into a death step, restores the normal colour.
                    AnimationColor = HurtTintedColor;
                    // A missing hitstun animation skips directly to Cooldown.
                    if (!PlayStateAnimation(HitstunAnim))
                        _fsm.ChangeState((byte)BreakableState.Cooldown);
                    break;
                case StateStep.Update:
                    if (Animator.Finished)
                        _fsm.ChangeState((byte)BreakableState.Cooldown);
                    break;
                case StateStep.Exit:
                    AnimationColor = Color.White;
                    break;
            }
        }

        protected virtual void StateCooldown(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    _stateTimer = 0f;
                    PlayStateAnimation(CooldownAnimation);
                    break;
                case StateStep.Update:
                    _stateTimer += deltaTime;
                    // With CooldownAnimationDuration 0 and an empty CooldownAnimation, this
                    // returns to Idle on the first update.
                    if (IsStepOver(CooldownAnimationDuration, !CooldownAnimation.IsEmpty))
                        _fsm.ChangeState((byte)BreakableState.Idle);
                    break;
            }
        }

        protected virtual void StateTriggered(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // With no trigger animation the state returns to Idle at once.
                    if (!PlayStateAnimation(TriggerAnim))
                        _fsm.ChangeState((byte)BreakableState.Idle);
                    break;
                case StateStep.Update:
                    if (Animator.Finished)
                        _fsm.ChangeState((byte)BreakableState.Idle);
                    break;
            }
        }

        protected virtual void StateFall(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    PlayStateAnimation(FallAnim, true);
                    break;
                case StateStep.Update:
                    if (IsOnGround)
                    {
                        AudioManagerBase.Singleton.PlaySound(LandingSound);
                        PlayStateAnimation(LandingAnim);
                        // On landing the sound and landing animation start, then the state
                        // changes. DieOnLanding goes straight to Death, skipping PreDeath and its
                        // events.
                        _fsm.ChangeState((byte)(DieOnLanding ? BreakableState.Death : BreakableState.Idle));
                    }
                    break;
            }
        }

        protected virtual void StateBump(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // With no bump animation the state returns to Idle at once.
                    if (!PlayStateAnimation(BumpAnimation))
                        _fsm.ChangeState((byte)BreakableState.Idle);
                    break;
                case StateStep.Update:
                    if (Animator.Finished)
                        _fsm.ChangeState((byte)BreakableState.Idle);
                    break;
            }
        }

        protected virtual void StatePreDeath(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    _stateTimer = 0f;
                    AudioManagerBase.Singleton.PlaySound(PreDeathSound);
                    PlayStateAnimation(PreDeathAnimation);
                    // The pre-death events fire on entry, before any time has passed in this step.
                    OnDeathStep(BreakableDeathState.PreDeath);
                    break;
                case StateStep.Update:
                    _stateTimer += deltaTime;
                    if (IsStepOver(PreDeathAnimationDuration, !PreDeathAnimation.IsEmpty))
                        _fsm.ChangeState((byte)BreakableState.Death);
                    break;
            }
        }

        protected virtual void StateDeath(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    _stateTimer = 0f;
                    // Turning off CanBeHurt here stops further hits from restarting the death
                    // chain while it plays out.
                    CanBeHurt = false;
                    PlayStateAnimation(DeathAnimation);
                    // Two notifications go out, one typed as a game message and one as an engine
                    // message, before the Death-step events fire.
                    SendMessageAll((int)GameMessageType.BreakableDead, null);
                    SendMessageAll(MessageType.BreakableDeath);
                    OnDeathStep(BreakableDeathState.Death);
                    break;
                case StateStep.Update:
                    _stateTimer += deltaTime;
                    if (IsStepOver(DeathAnimationDuration, !DeathAnimation.IsEmpty))
                        _fsm.ChangeState((byte)BreakableState.PostDeath);
                    break;
            }
        }

        protected virtual void StatePostDeath(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    _stateTimer = 0f;
                    AudioManagerBase.Singleton.PlaySound(PostDeathSound);
                    PlayStateAnimation(PostDeathAnimation);
                    if (!String.IsNullOrEmpty(PostDeathFXPath))
                    {
                        // The effect spawns at the breakable's position. It copies the breakable's
                        // flip only when it is an AnimatedGameObject and PostDeathFXInheritFlip is
                        // set.
                        GameObject2d fx = GameObjectPoolManager.Singleton.SpawnObject(PostDeathFXPath, Position);
                        if (fx is AnimatedGameObject animatedFX && PostDeathFXInheritFlip)
                            animatedFX.HorizontalFlipped = HorizontalFlipped;
                    }
                    OnDeathStep(BreakableDeathState.PostDeath);
                    break;
                case StateStep.Update:
                    _stateTimer += deltaTime;
                    // Without PostDeathResetToIdle the breakable stays in PostDeath. With it, once
                    // the step is over, the breakable is hurtable again and back in Idle, ready to
                    // be broken anew.
                    if (PostDeathResetToIdle && IsStepOver(PostDeathAnimationDuration, !PostDeathAnimation.IsEmpty))
                    {
                        CanBeHurt = true;
                        _fsm.ChangeState((byte)BreakableState.Idle);
                    }
                    break;
            }
        }

        #endregion
    }
}
