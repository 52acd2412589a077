/*
 * Silver Surfer is a player character whose rising and air attacks hand their movement to a
 * SurfAttack helper, which is reset and given this actor on every Reset. The class exposes its
 * state machine and itself through ICosmicSurfer and adds two states: a rising coast that turns
 * flying on for its duration, and a post-air-attack state that idles while counting as grounded.
 * It counts the distinct enemies in a cosmic hold that one tackle damages toward an achievement,
 * and resets the count as each tackle starts. With the passive unlocked, the parry list is
 * replaced by a single cosmic awareness attack.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Paris.Engine.Attributes;
using Paris.Game.Combat;
using Paris.Game.Camera;
using Paris.Engine.Scene;
using Paris.Engine.Audio;
using Microsoft.Xna.Framework.Graphics;
using Paris.Game.Attacks;
using Paris.Engine.Combat;
using Paris.Game.Data;
using Paris.Engine.Stats;
using Paris.Engine.Achievements;

namespace Paris.Game.Actor
{
    public class SilverSurfer : Player, ICosmicSurfer, IComboAchievementPlayer
    {
        /// <summary>
        /// Category names that group the tuning properties below.
        /// </summary>
        protected const string CATEGORY_SILVER_SURFER = "Silver Surfer";
        protected const string CATEGORY_SILVER_SURFER_AIR_ATTACK = CATEGORY_SILVER_SURFER + " - Air Attack";
        protected const string CATEGORY_SILVER_SURFER_RISING_ATTACK = CATEGORY_SILVER_SURFER + " - Rising Attack";

        /// <summary>
        /// Custom state IDs: AttackRisingCoast is 41, PostAirAttack is 42, and Count and Custom are
        /// both 43.
        /// </summary>
        protected enum SilverSurferState
        {
            AttackRisingCoast = 41,
            PostAirAttack,
            Count,
            Custom = Count
        }

        /// <summary>
        /// One helper per actor, reused across resets; Reset calls its Reset before Setup(this).
        /// </summary>
        SurfAttack _surfAttack = new SurfAttack();

        [GameObjectAttributes()]
        [Category(CATEGORY_SILVER_SURFER_AIR_ATTACK)]
        public float AirAttackCoastHorizontalAcceleration { get; set; } = 300;
        [GameObjectAttributes()]
        [Category(CATEGORY_SILVER_SURFER_AIR_ATTACK)]
        [Description("Vertical speed during the coasting phase of the attack.")]
        public float AirAttackCoastHorizontalSpeed { get; set; } = 300;
        [GameObjectAttributes()]
        [Category(CATEGORY_SILVER_SURFER_AIR_ATTACK)]
        [Description("Vertical acceleration during the coasting phase of the attack.")]
        public float AirAttackCoastVerticalAcceleration { get; set; } = 200;
        [GameObjectAttributes()]
        [Category(CATEGORY_SILVER_SURFER_AIR_ATTACK)]
        [Description("Max vertical speed when rising back up during the coasting phase of the attack.")]
        public float AirAttackCoastVerticalMaxSpeed { get; set; } = 300;

        [GameObjectAttributes()]
        [Category(CATEGORY_SILVER_SURFER_RISING_ATTACK)]
        public AnimationID RisingAttackAnim { get; set; } = new AnimationID("Attackrising");
        [GameObjectAttributes()]
        [Category(CATEGORY_SILVER_SURFER_RISING_ATTACK)]
        [Description("Height at which the board rises again.")]
        public float RisingAttackPushUpHeightThreshold { get; set; } = 60;
        [GameObjectAttributes()]
        [Category(CATEGORY_SILVER_SURFER_RISING_ATTACK)]
        [Description("Horizontal speed during the coasting phase of the attack.")]
        public float RisingAttackCoastHorizontalSpeed { get; set; } = 300;
        [GameObjectAttributes()]
        [Category(CATEGORY_SILVER_SURFER_RISING_ATTACK)]
        [Description("Horizontal acceleration during the coasting phase of the attack.")]
        public float RisingAttackCoastHorizontalAcceleration { get; set; } = 1600;
        [GameObjectAttributes()]
        [Category(CATEGORY_SILVER_SURFER_RISING_ATTACK)]
        [Description("Vertical acceleration during the coasting phase of the attack.")]
        public float RisingAttackCoastVerticalAcceleration { get; set; } = 200;
        [GameObjectAttributes()]
        [Category(CATEGORY_SILVER_SURFER_RISING_ATTACK)]
        [Description("Max vertical speed when rising back up during the coasting phase of the attack.")]
        public float RisingAttackCoastVerticalMaxSpeed { get; set; } = 300;
        [GameObjectAttributes()]
        [Category(CATEGORY_SILVER_SURFER_RISING_ATTACK)]
        [Description("The landing animation is sped up by this factor at the end of the coasting phase of the attack.")]
        public float RisingAttackCoastLandingSpeed { get; set; } = 1.5f;

        /// <summary>
        /// Only the first entry is used, and only when the passive is unlocked; SetupAttacks reads
        /// index 0, so the list must hold an entry then.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Passive Ability")]
        public List<CharacterAttackInfo> CosmicAwarenessParryAttack { get; set; } = new List<CharacterAttackInfo>();

        /// <summary>
        /// Counted per tackle: with the default of 3, the third distinct enemy in a cosmic hold hit
        /// during one tackle unlocks the achievement.
        /// </summary>
        [GameObjectAttributes()]
        [Category(CATEGORY_SILVER_SURFER)]
        [Description("Number of Enemies in Cosmic Hold effect to hit with single TackleAttack to unlock achievement")]
        public int AchievementComboRequirement { get; set; } = 3;
        /// <summary>
        /// Counter and ID history of the targets hit in the current tackle; both are cleared
        /// together.
        /// </summary>
        private int _achievementComboCounter = 0;
        private List<Guid> _comboTargetHistory = new List<Guid>();

        protected override Character.ShieldType ShieldBlockType
        {
            get { return Character.ShieldType.Shield; }
        }

        /// <summary>
        /// Also grounded in PostAirAttack or Fall when the playfield under him is not flagged as a
        /// pit; over a pit only the base test applies.
        /// </summary>
        public override bool IsOnGround
        {
            get
            {
                return base.IsOnGround || ((_fsm.IsInState((byte)SilverSurferState.PostAirAttack) || _fsm.IsInState((byte)PlayerState.Fall)) && !GetIsOverPit());
            }
        }

        /// <summary>
        /// The explicit implementations give the interface the live state machine and this actor.
        /// </summary>
        FSM ICosmicSurfer.SurferFSM { get { return _fsm; } }
        Character ICosmicSurfer.SurferCharacter { get { return this; } }

        /// <summary>
        /// State IDs are exposed as numbers so outside code can send this actor to idle or to the
        /// rising coast.
        /// </summary>
        public byte IdleState { get { return (byte)PlayerState.Idle; } }

        public byte AttackRisingCoastState { get { return (byte)SilverSurferState.AttackRisingCoast; } }

        /// <summary>
        /// Returns the live list itself, so a caller's changes affect the duplicate check.
        /// </summary>
        public List<Guid> ComboTargetHistory
        {
            get { return _comboTargetHistory; }
        }

        /// <summary>
        /// The rising attack animation ID is bound to this actor's animator before base
        /// initialisation runs.
        /// </summary>
        public override void Init()
        {
            (RisingAttackAnim as BaseAnimationCollectionID).Source = Animator;
            base.Init();
        }

        public override void Reset()
        {
            base.Reset();
            _surfAttack.Reset();
            _surfAttack.Setup(this);
        }

        protected override void SetupAttacks()
        {
            base.SetupAttacks();
            // The passive replaces every parry attack the base set up with the single cosmic
            // awareness attack.
            if (IsPassiveUnlocked)
            {
                _parryAttacks.Clear();
                _parryAttacks.Add(CosmicAwarenessParryAttack[0].AttackID.GetAttack<PlayerAttackStats>());
            }
        }

        protected override void AddStates()
        {
            base.AddStates();
            _fsm.AddState(new State(this.StateAttackRisingCoast));
            _fsm.AddState(new State(this.StatePostAirAttack));
        }

        /// <summary>
        /// Ends the rising attack by going straight to Idle.
        /// </summary>
        public void StopRisingAttack()
        {
            _fsm.ChangeState((byte)PlayerState.Idle);
        }

        private bool GetIsOverPit()
        {
            // PIT is a bit in the coverage flags at the actor's 2D position; a set bit means he is
            // over a pit.
            return (Scene2d.Active.Playfield.GetHeightAtPos(Position2D).Flag & CoveragePoints.PIT) != 0;
        }

        /// <summary>
        /// A repeat hit on the same enemy is ignored by ID. Once the counter reaches the
        /// requirement, each further new target calls the unlock again.
        /// </summary>
        public void IncreaseAchievementCombo(Enemy target)
        {
            if (_comboTargetHistory.Contains(target.Id)) return;

            _comboTargetHistory.Add(target.Id);
            _achievementComboCounter += 1;
            if (_achievementComboCounter >= AchievementComboRequirement)
            {
                AchievementManagerBase.Singleton.UnlockAchievement((int)AchievementID.SilverSurferTackle, CurrentSave);
            }
        }
        /// <summary>
        /// Clears both the counter and the ID history, so an enemy hit in an earlier tackle counts
        /// again.
        /// </summary>
        public void ResetAchievementCombo()
        {
            _achievementComboCounter = 0;
            _comboTargetHistory.Clear();
        }

        public override void OnAttackOutcome(Paris.Engine.Damage.AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
        {
            base.OnAttackOutcome(attackResult, attackBoxIndex, vulnerabilityBoxIndex);

            // Each enemy in a cosmic hold that a tackle hurts counts toward the achievement.
            if (attackResult.DidDamage && attackResult.Victim is Enemy enemy && _fsm.IsInState((byte)PlayerState.Tackle) && enemy.StatusEffectList.HasStatusEffect(StatusEffectType.CosmicHold))
                IncreaseAchievementCombo(enemy);
        }

        /// <summary>
        /// The base tackle runs first, then ENTER resets the combo so counts never carry over
        /// between tackles.
        /// </summary>
        public override void StateTackleAttack(StateStep stateStep, float deltaTime)
        {
            base.StateTackleAttack(stateStep, deltaTime);
            switch (stateStep)
            {
                case StateStep.ENTER:
                    ResetAchievementCombo();
                    break;
            }
        }

        /// <summary>
        /// On entry the surf helper starts; after the start animation it moves the actor each frame
        /// before the base update runs.
        /// </summary>
        public override void StateAttackRising(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.ENTER:
                    _surfAttack.StartStateAttackRising();
                    base.StateAttackRising(stateStep, deltaTime);
                    break;

                case StateStep.UPDATE:

                    // While the attack's start animation plays, the generic attack update handles
                    // the frame and the surf helper is not updated.
                    if (Animator.CurrentAnimationID == CurrentAttack?.AnimNormal.AnimStart.GetAnimID())
                    {
                        BaseStateAttack(stateStep, deltaTime, true, null, true);
                    }
                    else
                    {
                        _surfAttack.UpdateStateAttackRising(deltaTime);

                        // With no current attack and the phase not RECOVERY, the base update is
                        // skipped for this frame, which leaves movement to the surf helper.
                        if (CurrentAttack == null && CurrentAttackPhase != AttackPhase.RECOVERY)
                        {
                            return;
                        }

                        base.StateAttackRising(stateStep, deltaTime);
                    }
                    break;

                default:
                    base.StateAttackRising(stateStep, deltaTime);
                    break;
            }
        }

        /// <summary>
        /// Flying is toggled on entry and toggled again on exit, so the two calls must stay paired;
        /// each update hands coasting to the surf helper.
        /// </summary>
        protected void StateAttackRisingCoast(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.ENTER:

                    ToggleFlying();

                    break;

                case StateStep.UPDATE:

                    _surfAttack.UpdateStateAttackRisingCoast(deltaTime);

                    break;

                case StateStep.EXIT:
                    // Switches flying back once the coast is over, so he comes down under gravity.
                    ToggleFlying();
                    break;
            }
        }

        /// <summary>
        /// The base air attack runs first, then the surf helper applies its coast movement on each
        /// update.
        /// </summary>
        override protected void StateAirAttack(StateStep stateStep, float deltaTime)
        {
            base.StateAirAttack(stateStep, deltaTime);
            switch (stateStep)
            {
                case StateStep.ENTER:
                    break;

                case StateStep.UPDATE:

                    _surfAttack.UpdateAirAttackCoast(deltaTime);

                    break;
            }
        }

        public override void StateFall(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.ENTER:
                    // A fall that comes straight out of knockback is sent to PostAirAttack, and
                    // the early return skips the base fall entry.
                    if (_fsm.PreviousState == (byte)PlayerState.Knockback)
                    {
                        _fsm.ChangeState((byte)SilverSurferState.PostAirAttack);
                        return;
                    }
                    base.StateFall(stateStep, deltaTime);
                    break;

                default:
                    base.StateFall(stateStep, deltaTime);
                    break;
            }
        }

        /// <summary>
        /// Entry only plays the idle animation; every other step reuses the idle logic, and
        /// IsOnGround treats this state as grounded unless over a pit.
        /// </summary>
        private void StatePostAirAttack(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.ENTER:

                    PlayAnimation(IdleAnim.ID);

                    break;
            }

            if (stateStep != StateStep.ENTER) base.StateIdle(stateStep, deltaTime);
        }
    }
}
