/*
 * Drives one of three linked boss queens, chosen by Character: Eradica holds the shared health bar
 * and follows attack patterns, Extirpia follows patterns from the second phase on, and Extermina
 * fights freely, dodging non-player hits and countering player hits. Pattern followers step
 * through fixed per-phase attack lists. StartEnemyAttack holds each attack back until the queen
 * has hopped to its position, switched to the right ground or flight lane and, in Phase2, waited
 * for the other queen to reach the same pattern index. Damage on the other queens is forwarded by
 * message to Eradica, whose health thresholds change phase and whose knockout is broadcast so
 * queens that are not yet KO die. Pattern changes are made on the authority, and
 * WritePacketInternal and ReadPacketInternal carry phase and indices to other peers.
 */
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Scene;
using Paris.Engine.Utilities;
using Paris.Game.Camera;
using Paris.Game.Combat;
using Paris.Game.Controller;
using Paris.Game.Damage;
using Paris.Game.Data;
using Paris.Game.Triggers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Microsoft.Xna.Framework;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Boss made of three linked queens
    /// </summary>
    public class QueenOfAnnihilation : Boss
    {
        /// <summary>
        /// Editor category shared by the tunable properties below, so they are listed together
        /// under one heading.
        /// </summary>
        protected const string CATEGORY_BOSS_QUEENS = "Boss - Queens";

        /// <summary>
        /// Phase1 and Phase2 double as indices into the pattern, position and summon-chance arrays,
        /// and Count sizes those arrays; None is given to Extermina, who follows no pattern.
        /// </summary>
        private enum PatternPhase
        {
            None = -1,
            Phase1,
            Phase2,
            Count
        }

        /// <summary>
        /// Entries of the pattern lists; GetAttackSettings maps each one to the EnemyAttackSettings
        /// resolved in Init, and None maps to null.
        /// </summary>
        private enum PatternAttack
        {
            None = -1,
            NegativeWhipGround,
            NegativeWhipAir,
            CentipedeStrike,
            TargetSummon
        }

        /// <summary>
        /// Extra FSM states registered in AddStates; their values are cast to int for
        /// _fsm.ChangeState, so they must stay distinct from the inherited state ids.
        /// </summary>
        protected enum QueenOfAnnihilationState
        {
            LaneSwitchToStartAction = 34,
            ThresholdHurt = 35,
            WaitForSynchronizedAttack = 36,
            Dodge = 37,
            Custom = 38
        }

        /// <summary>
        /// Which of the three queens this instance represents.
        /// </summary>
        public enum Queen
        {
            /// <summary>
            /// Eradica is also the fallback the static predicates use when the object is null or
            /// not a queen.
            /// </summary>
            Eradica,
            Extirpia,
            Extermina
        }

        /// <summary>
        /// Summon Extirpia below this health ratio.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_QUEENS)]
        [Description("Summon Extirpia below this health ratio.")]
        [ConditionalProperty("Paris.Game.Actor.QueenOfAnnihilation.StaticIsHpHolder")]
        public float SummonExtirpiaHealthThreshold { get; set; } = 0.75f;

        /// <summary>
        /// Summon Extermina below this health ratio.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_QUEENS)]
        [Description("Summon Extermina below this health ratio.")]
        [ConditionalProperty("Paris.Game.Actor.QueenOfAnnihilation.StaticIsHpHolder")]
        public float SummonExterminaHealthThreshold { get; set; } = 0.25f;

        /// <summary>
        /// Vertical upward impulse for jumping into the flight lane.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_QUEENS)]
        [Description("Vertical upward impulse for jumping into the flight lane.")]
        [ConditionalProperty("Paris.Game.Actor.QueenOfAnnihilation.StaticIsPatternFollower")]
        public float JumpImpulse { get; set; } = 500f;

        /// <summary>
        /// The ground negative whip attack
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_QUEENS)]
        [ConditionalProperty("Paris.Game.Actor.QueenOfAnnihilation.StaticIsPatternFollower")]
        public EnemyAttackID NegativeWhipGroundAttack { get; set; } = new EnemyAttackID();

        /// <summary>
        /// The air negative whip attack
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_QUEENS)]
        [ConditionalProperty("Paris.Game.Actor.QueenOfAnnihilation.StaticIsPatternFollower")]
        public EnemyAttackID NegativeWhipAirAttack { get; set; } = new EnemyAttackID();

        /// <summary>
        /// The centipede strike attack, this always plays on the ground
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_QUEENS)]
        [ConditionalProperty("Paris.Game.Actor.QueenOfAnnihilation.StaticIsPatternFollower")]
        public EnemyAttackID CentipedeStrikeAttack { get; set; } = new EnemyAttackID();

        /// <summary>
        /// The target summon attack, which triggers Swarmers
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_QUEENS)]
        [ConditionalProperty("Paris.Game.Actor.QueenOfAnnihilation.StaticIsPatternFollower")]
        public EnemyAttackID TargetSummonAttack { get; set; } = new EnemyAttackID();

        /// <summary>
        /// Animation for ordering swarmers to attack.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_QUEENS)]
        [Description("Animation for ordering swarmers to attack.")]
        [ConditionalProperty("Paris.Game.Actor.QueenOfAnnihilation.StaticIsPatternFollower")]
        public AnimationID TargetSummonAnimation { get; set; } = new AnimationID();

        /// <summary>
        /// The animation to play when dodging an incoming attack.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_QUEENS)]
        [ConditionalProperty("Paris.Game.Actor.QueenOfAnnihilation.StaticIsRedQueen")]
        public AnimationID DodgeAnimation { get; set; } = new AnimationID();

        /// <summary>
        /// Hurt Duration Factor to use on the first queen right before bringing in the second one for dramatic effect.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_QUEENS)]
        [Description("Hurt Duration Factor to use on the first queen right before bringing in the second one for dramatic effect.")]
        [ConditionalProperty("Paris.Game.Actor.QueenOfAnnihilation.StaticIsHpHolder")]
        public float PhaseThresholdHurtDurationFactor { get; set; } = 2f;

        /// <summary>
        /// Melee attack to use on the Extermina queen when player attacks the body too much.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_QUEENS)]
        [ConditionalProperty("Paris.Game.Actor.QueenOfAnnihilation.StaticIsRedQueen")]
        public EnemyAttackID MeleeBodyCounterAttack { get; set; } = new EnemyAttackID();

        /// <summary>
        /// The chance of dodging a player's ranged attack.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_QUEENS)]
        [Description("The chance of dodging a player's ranged attack.")]
        [ConditionalProperty("Paris.Game.Actor.QueenOfAnnihilation.StaticIsRedQueen")]
        public float DodgeRangedAttackChance { get; set; } = .2f;
        /// <summary>
        /// Editor predicates for ConditionalProperty; a null or non-queen object counts as Eradica,
        /// so it sees the HP-holder and pattern-follower properties but not the red-queen ones.
        /// </summary>
        public static bool StaticIsHpHolder(object o) => ((o as QueenOfAnnihilation)?.Character ?? Queen.Eradica) == Queen.Eradica;
        /// <summary>
        /// True for Eradica and Extirpia, matching IsPatternFollower.
        /// </summary>
        public static bool StaticIsPatternFollower(object o) => !(((o as QueenOfAnnihilation)?.Character ?? Queen.Eradica) == Queen.Extermina);
        public static bool StaticIsRedQueen(object o) => ((o as QueenOfAnnihilation)?.Character ?? Queen.Eradica) == Queen.Extermina;

        #region States

        /// <summary>
        /// Squared distance compared with LengthSquared in StartEnemyAttack: a queen 40 or more
        /// units from her next attack position hops there first; an offset of (30, 30) gives 1800,
        /// which is at least 1600, so she hops.
        /// </summary>
        private const float HOP_MAX_DESTINATION_DISTANCE_SQUARED = 40f * 40f;

        /// <summary>
        /// Slots per summon deck: each chance in _summonOptionsChances is multiplied by this to get
        /// a count of copies, so 0.2 gives 2 entries and 0.8 gives 8.
        /// </summary>
        private const int SUMMON_CHANCE_RESOLUTION = 10;

        /// <inheritdoc />
        public override bool CanUpdateSummons => false;
        /// <summary>
        /// Extermina can always hit a new victim; the pattern queens only when the base allows it.
        /// </summary>
        public override bool CanHitNewVictim => base.CanHitNewVictim || IsRedQueen;
        /// <summary>
        /// Only Extermina takes a combat ring slot; the pattern queens never do.
        /// </summary>
        protected override bool CanAcquireCombatRingSlot => IsRedQueen && base.CanAcquireCombatRingSlot;
        /// <summary>
        /// Set in Reset, moved to Phase2 when the first health threshold is crossed, and
        /// overwritten by ReadPacketInternal.
        /// </summary>
        private QueenOfAnnihilation.PatternPhase _currentPatternPhase;
        /// <summary>
        /// Position in QueenPatterns[CurrentPhaseIndex]; the same index also picks the move-to
        /// position, so both lists are read with this one value.
        /// </summary>
        private int _currentPatternAttackIndex;
        /// <summary>
        /// Reset puts this at -1, so the first synchronized wait blocks until the other queen
        /// reports an index.
        /// </summary>
        private int _otherQueenPatternAttackReadyIndex; //the farthest attack index, used to stay in sync with the other queen
        /// <summary>
        /// Eradica's attack lists, indexed by phase: 11 attacks in Phase1 and 10 in Phase2; each
        /// list must have as many entries as the matching list in _attackPositions built in Reset,
        /// since both are read at _currentPatternAttackIndex.
        /// </summary>
        private readonly List<PatternAttack>[] _patternQueen1Attacks = {
            new List<PatternAttack>
            {
                PatternAttack.NegativeWhipGround,
                PatternAttack.NegativeWhipAir,
                PatternAttack.NegativeWhipGround,
                PatternAttack.NegativeWhipAir,
                PatternAttack.NegativeWhipGround,
                PatternAttack.NegativeWhipAir,
                PatternAttack.NegativeWhipGround,
                PatternAttack.NegativeWhipAir,
                PatternAttack.CentipedeStrike,
                PatternAttack.CentipedeStrike,
                PatternAttack.TargetSummon
            },
            new List<PatternAttack>
            {
                PatternAttack.NegativeWhipGround,
                PatternAttack.NegativeWhipAir,
                PatternAttack.NegativeWhipAir,
                PatternAttack.NegativeWhipGround,
                PatternAttack.NegativeWhipGround,
                PatternAttack.NegativeWhipAir,
                PatternAttack.NegativeWhipAir,
                PatternAttack.NegativeWhipGround,
                PatternAttack.CentipedeStrike,
                PatternAttack.TargetSummon
            }
        };
        /// <summary>
        /// Extirpia's lists; the Phase1 slot is null because Reset puts her straight into Phase2,
        /// and her Phase2 list has 10 entries like Eradica's so both indices wrap at the same point
        /// when they synchronize.
        /// </summary>
        private readonly List<PatternAttack>[] _patternQueen2Attacks = {
            null,
            new List<PatternAttack>
            {
                PatternAttack.NegativeWhipAir,
                PatternAttack.NegativeWhipGround,
                PatternAttack.NegativeWhipAir,
                PatternAttack.NegativeWhipGround,
                PatternAttack.NegativeWhipAir,
                PatternAttack.NegativeWhipGround,
                PatternAttack.NegativeWhipAir,
                PatternAttack.NegativeWhipGround,
                PatternAttack.CentipedeStrike,
                PatternAttack.TargetSummon
            }
        };
        /// <summary>
        /// Extermina would get Extirpia's set here, but every use of it in this class is behind
        /// IsPatternFollower or !IsRedQueen.
        /// </summary>
        private List<PatternAttack>[] QueenPatterns => IsFirstQueen ? _patternQueen1Attacks : _patternQueen2Attacks;
        /// <summary>
        /// The attack the pattern wants next; FinishAttack keeps the index in range with a modulo.
        /// </summary>
        private PatternAttack CurrentPatternAttack => QueenPatterns[CurrentPhaseIndex][_currentPatternAttackIndex];
        //value from _attackPositions based on the current phase and pattern index
        private Vector2 CurrentAttackMoveToPosition => _attackPositions[CurrentPhaseIndex][_currentPatternAttackIndex];
        /// <summary>
        /// Midpoints of the left and right edges, used in the position lists for the centipede
        /// strike and target summon slots.
        /// </summary>
        private Vector2 AttackPositionCenterLeft => (AttackPositionTopLeft + AttackPositionBottomLeft) * 0.5f;
        private Vector2 AttackPositionCenterRight => (AttackPositionTopRight + AttackPositionBottomRight) * 0.5f;
        /// <summary>
        /// Per-phase move-to positions, rebuilt in Reset from the inherited corner positions; slots
        /// for phases a queen never enters stay null.
        /// </summary>
        private List<Vector2>[] _attackPositions = new List<Vector2>[(int)PatternPhase.Count];
        /// <summary>
        /// Per-phase weights aligned by index with the Summons array; InitializeRandomSummons turns
        /// them into a shuffled deck.
        /// </summary>
        private List<float>[] _summonOptionsChances = new List<float>[(int)PatternPhase.Count];
        /// <summary>
        /// Pattern attack settings, resolved in Init only for pattern followers and only outside
        /// editor mode.
        /// </summary>
        private EnemyAttackSettings _negativeWhipGroundAttackSettings;
        private EnemyAttackSettings _negativeWhipAirAttackSettings;
        private EnemyAttackSettings _centipedeStrikeAttackSettings;
        private EnemyAttackSettings _targetSummonAttackSettings;
        /// <summary>
        /// Extermina's counter attack, started from StateHurt after a player has struck her.
        /// </summary>
        private EnemyAttackSettings _meleeBodyCounterAttackSettings;
        /// <summary>
        /// Attack held back until a hop finishes; FinishHop restarts it.
        /// </summary>
        private EnemyAttackSettings _hopNextAttack;
        /// <summary>
        /// Attack held back until the lane switch reaches the right lane; cleared when that state
        /// exits.
        /// </summary>
        private EnemyAttackSettings _laneSwitchNextAttack;
        /// <summary>
        /// Attack held back until the other queen is ready; while non-null it also tells
        /// StartEnemyAttack the wait already happened, so the resumed call does not wait again.
        /// </summary>
        private EnemyAttackSettings _synchronizedNextAttack;
        /// <summary>
        /// True while rising into the flight lane, false while dropping to the ground.
        /// </summary>
        private bool _isJumpingUp;
        /// <summary>
        /// HurtDurationFactor saved on entering the threshold hurt and restored on leaving it.
        /// </summary>
        private float _oldHurtDurationFactor;
        /// <summary>
        /// Seconds after which a rise into the flight lane counts as finished even if the height
        /// was not reached.
        /// </summary>
        private const float LANE_SWITCH_TIME_LIMIT = 1f;
        /// <summary>
        /// Size of Extermina's dodge deck; with DodgeRangedAttackChance 0.2 the test i &lt; 1.0
        /// holds only for i = 0, so one of five cards is a dodge.
        /// </summary>
        private const int DODGE_RANGED_ATTACK_CHANCE_RESOLUTION = 5;
        /// <summary>
        /// Drawn in order by ApplyAttack and reshuffled when used up, so each run of five counted
        /// hits dodges exactly as many times as the deck has true cards.
        /// </summary>
        private List<bool> _dodgeRangedAttackChanceDeck = new List<bool>();
        private int _dodgeRangedAttackDeckIndex;
        /// <summary>
        /// Player to counter with MeleeBodyCounterAttack; set from the GoToPlayerPosition message
        /// and consumed in StateHurt.
        /// </summary>
        private Player _mustCounterWithSpikesTarget;
        /// <summary>
        /// Marks that phase or indices changed so the next packet carries them; WritePacketInternal
        /// clears it.
        /// </summary>
        private bool _shouldSyncPatternInfo;
        /// <summary>
        /// Set when a player dodged or parried this queen's pattern attack; FinishHurt then
        /// completes the attack so the pattern index still advances.
        /// </summary>
        private bool _isPatternAttackParried;
        #endregion
        /// <summary>
        /// Camera block of the active BeatEmUpCamera, asserted to exist; used to start the next
        /// wave when the threshold hurt ends.
        /// </summary>
        private CameraBlockTrigger CurrentCameraBlock
        {
            get
            {
                var cameraBlock = (Scene2d.Active.CurrentCamera as BeatEmUpCamera)?.CameraBlock;
                Assert.Throw(cameraBlock != null, "Missing camera block trigger for spawning Queens.");
                return cameraBlock;
            }
        }

        protected override bool HasBossBar => IsHpHolder; // Only show healthbar for the first queen
        /// <summary>
        /// IsHpHolder and IsFirstQueen are both true only for Eradica.
        /// </summary>
        private bool IsHpHolder => Character == Queen.Eradica;
        private bool IsFirstQueen => Character == Queen.Eradica;
        private bool IsGreenQueen => Character == Queen.Extirpia;
        private bool IsRedQueen => Character == Queen.Extermina;
        private bool IsPatternFollower => Character == Queen.Eradica || Character == Queen.Extirpia;

        /// <summary>
        /// Gets or sets which Queen this instance represents (Eradica, Extirpia, Extermina).
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_QUEENS)]
        [Description("Which of the three queens this instance represents.")]
        public Queen Character
        {
            get;
            set;
        }
        /// <summary>
        /// Phase as an array index; it is -1 for Extermina, so it must not index the per-phase
        /// arrays for her.
        /// </summary>
        private int CurrentPhaseIndex => (int)_currentPatternPhase;

        /// <inheritdoc />
        public override void Init()
        {
            // Each attack and animation ID is bound to this queen or her Animator before any
            // lookup; pattern followers then resolve the four pattern attacks and Extermina only
            // her counter attack.
            base.Init();
            NegativeWhipGroundAttack.Source = this;
            NegativeWhipAirAttack.Source = this;
            CentipedeStrikeAttack.Source = this;
            TargetSummonAttack.Source = this;
            MeleeBodyCounterAttack.Source = this;
            TargetSummonAnimation.Source = Animator;
            DodgeAnimation.Source = Animator;
            
            if (IsPatternFollower)
            {
                NegativeWhipGroundAttack.GetIsMeleeAndIndex();
                NegativeWhipAirAttack.GetIsMeleeAndIndex();
                CentipedeStrikeAttack.GetIsMeleeAndIndex();
                TargetSummonAttack.GetIsMeleeAndIndex();
                // In editor mode the settings stay null, so GetAttackSettings returns null there.
                if (!GameContextManager.Singleton.EditorMode)
                {
                    _negativeWhipGroundAttackSettings = NegativeWhipGroundAttack.GetAttack();
                    _negativeWhipAirAttackSettings = NegativeWhipAirAttack.GetAttack();
                    _centipedeStrikeAttackSettings = CentipedeStrikeAttack.GetAttack();
                    _targetSummonAttackSettings = TargetSummonAttack.GetAttack();
                }
                _pushback.CanBePushedBack = false; // Don't let the player push around the Patterned Queens.
            }
            else
            {
                MeleeBodyCounterAttack.GetIsMeleeAndIndex();
                if (!GameContextManager.Singleton.EditorMode)
                {
                    _meleeBodyCounterAttackSettings = MeleeBodyCounterAttack.GetAttack();
                }
            }
        }

        /// <inheritdoc />
        public override void Reset()
        {
            // Eradica starts in Phase1, Extirpia in Phase2 and Extermina in None, and every
            // deferred attack and pending flag is cleared.
            base.Reset();
            _currentPatternAttackIndex = 0;
            // -1 means the other queen has reported nothing yet.
            _otherQueenPatternAttackReadyIndex = -1; //sync attacks
            _currentPatternPhase = IsFirstQueen ? PatternPhase.Phase1 : (IsGreenQueen ? PatternPhase.Phase2 : PatternPhase.None);
            _hopNextAttack = null;
            _laneSwitchNextAttack = null;
            _synchronizedNextAttack = null;
            _isJumpingUp = false;
            _shouldSyncPatternInfo = false;
            _mustCounterWithSpikesTarget = null;
            _isPatternAttackParried = false;
            if (IsPatternFollower)
            {
                // Pattern queens start armored; StartEnemyAttack and the hop exit set armor again.
                HasArmor = true;
            }
            // Position lists are rebuilt each reset from the current corner positions, entry for
            // entry with the attack lists.
            if (IsFirstQueen)
            {
                _attackPositions[(int)PatternPhase.Phase1] = new List<Vector2>
                {
                    AttackPositionTopRight,
                    AttackPositionTopRight,
                    AttackPositionBottomLeft,
                    AttackPositionBottomLeft,
                    AttackPositionTopLeft,
                    AttackPositionTopLeft,
                    AttackPositionBottomRight,
                    AttackPositionBottomRight,
                    AttackPositionCenterRight,
                    AttackPositionCenterLeft,
                    AttackPositionCenterLeft
                };
                _attackPositions[(int)PatternPhase.Phase2] = new List<Vector2>
                {
                    AttackPositionTopRight,
                    AttackPositionTopRight,
                    AttackPositionBottomLeft,
                    AttackPositionBottomLeft,
                    AttackPositionTopLeft,
                    AttackPositionTopLeft,
                    AttackPositionBottomRight,
                    AttackPositionBottomRight,
                    AttackPositionCenterRight,
                    AttackPositionCenterRight
                };
                // With SUMMON_CHANCE_RESOLUTION 10 this yields a deck of 2 copies of Summons[0]
                // and 8 of Summons[1].
                _summonOptionsChances[(int)PatternPhase.Phase1] = new List<float> { 0.2f, 0.8f, 0, 0 }; //must keep align with Summons array
                // The Phase2 deck holds 2 copies of Summons[2] and 8 of Summons[3].
                _summonOptionsChances[(int)PatternPhase.Phase2] = new List<float> { 0, 0, 0.2f, 0.8f }; //must keep align with Summons array
            }
            else if (IsGreenQueen)
            {
                _attackPositions[(int)PatternPhase.Phase2] = new List<Vector2>
                {
                    AttackPositionBottomLeft,
                    AttackPositionBottomLeft,
                    AttackPositionTopRight,
                    AttackPositionTopRight,
                    AttackPositionBottomRight,
                    AttackPositionBottomRight,
                    AttackPositionTopLeft,
                    AttackPositionTopLeft,
                    AttackPositionCenterLeft,
                    AttackPositionCenterLeft
                };
                // Extirpia draws from the first two summons at the same 2-to-8 split.
                _summonOptionsChances[(int)PatternPhase.Phase2] = new List<float> { 0.2f, 0.8f };
            }
            else if (IsRedQueen)
            {
                _dodgeRangedAttackChanceDeck.Clear();
                for (int i = 0; i < DODGE_RANGED_ATTACK_CHANCE_RESOLUTION; i++)
                {
                    // A card is a dodge when i < chance × 5, so 0.3 gives i < 1.5 and two dodge
                    // cards out of five.
                    _dodgeRangedAttackChanceDeck.Add(i < DodgeRangedAttackChance * DODGE_RANGED_ATTACK_CHANCE_RESOLUTION);
                    Helpers.Shuffle(_dodgeRangedAttackChanceDeck, ParisMath.DefaultRandomizer);
                }
                _dodgeRangedAttackDeckIndex = 0;
            }
        }

        /// <inheritdoc />
        public override void PostReset()
        {
            base.PostReset();
            if (!Active)
            {
                Active = true;//reactivate the queens as they may have been deactivated within CleanupSpawnedObjects
            }
            Animator.Visible = true;
        }

        /// <inheritdoc />
        protected override void AddMessageLinks()
        {
            // Subscribes to the queen messages handled in ProcessMessage.
            base.AddMessageLinks();
            this.LinkMessage((int)BossMessageType.QOAHurtReplicationEnemy);
            this.LinkMessage((int)BossMessageType.QOAKnockOut);
            this.LinkMessage((int)BossMessageType.QOASyncPatternAttackReadyIndex);
            this.LinkMessage((int)BossMessageType.QOASummonExtermina);
        }

        /// <inheritdoc />
        protected override void AddStates()
        {
            base.AddStates();
            // Registers the custom states handled by the private State methods below.
            _fsm.AddState(new State(StateLaneSwitchToStartAction));
            _fsm.AddState(new State(StateThresholdHurt));
            _fsm.AddState(new State(StateWaitForSynchronizedAttack));
            _fsm.AddState(new State(StateDodge));
        }

        /// <inheritdoc />
        protected override Vector2? GetMoveToStartActionDestination(byte state)
        {
            // Pattern queens walk to the position of their current pattern slot; Extermina uses
            // the base choice.
            if (!IsRedQueen)
            {
                return CurrentAttackMoveToPosition;
            }
            return base.GetMoveToStartActionDestination(state);
        }

        /// <summary>
        /// Returns null for None, or for settings left unresolved in editor mode.
        /// </summary>
        private EnemyAttackSettings GetAttackSettings(PatternAttack patternAttack)
        {
            switch (patternAttack)
            {
                case PatternAttack.NegativeWhipGround:
                    return _negativeWhipGroundAttackSettings;
                case PatternAttack.NegativeWhipAir:
                    return _negativeWhipAirAttackSettings;
                case PatternAttack.CentipedeStrike:
                    return _centipedeStrikeAttackSettings;
                case PatternAttack.TargetSummon:
                    return _targetSummonAttackSettings;
                default:
                    return null;
            }
        }

        /// <inheritdoc />
        public override EnemyAttackSettings GetRandomAttack(EnemyAttackSettings.AttackRangeCategory rangeCategory, EnemyAttackSettings.AttackReaction reaction, bool needsDepthCheck, List<EnemyAttackChoice> choicesResult = null)
        {
            // Pattern queens ignore range, reaction and depth and take whatever their pattern
            // dictates.
            if (IsPatternFollower)
            {
                return GetAttackSettings(CurrentPatternAttack);
            }
            return base.GetRandomAttack(rangeCategory, reaction, needsDepthCheck, choicesResult);
        }

        /// <inheritdoc />
        protected override bool StartEnemyAttack(EnemyAttackSettings atk)
        {
            // Checks run in order, and each hold re-enters this method when done: a far position
            // starts a hop (FinishHop resumes), a lane mismatch starts a lane switch (its Update
            // resumes), and in Phase2 a synchronized wait (its Update resumes); only when all pass
            // does the base start the attack.
            if (HasAuthority && IsPatternFollower)
            {
                if ((CurrentAttackMoveToPosition - Position2D).LengthSquared() >= HOP_MAX_DESTINATION_DISTANCE_SQUARED)
                {
                    _hopNextAttack = atk;
                    //queens are bigger so hop to a new position
                    var pos3d = CurrentAttackMoveToPosition.ToVector3();
                    StartHop(pos3d, checkLanding: true);
                    return true;
                }
                // Armor is restored before each pattern attack, including ones resumed after a hop
                // or lane switch.
                HasArmor = true;
                if (atk.RequireFlight != IsFlying)
                {
                    _laneSwitchNextAttack = atk;
                    _fsm.ChangeState((int)QueenOfAnnihilationState.LaneSwitchToStartAction);
                    return true;
                }
                else if (_currentPatternPhase > 0 && _synchronizedNextAttack == null)
                {
                    // _currentPatternPhase > 0 means Phase2; the null check stops the resumed call
                    // from waiting again, since this field is cleared only when the wait state
                    // exits.
                    _synchronizedNextAttack = atk;
                    _fsm.ChangeState((int)QueenOfAnnihilationState.WaitForSynchronizedAttack);
                    return true;
                }
            }
            return base.StartEnemyAttack(atk);
        }

        /// <summary>
        /// Called after a hop action finishes
        /// </summary>
        protected override void FinishHop()
        {
            // The held attack is restarted and now passes the distance check if the hop landed
            // close enough; the base FinishHop is skipped in that case.
            if (HasAuthority && _hopNextAttack != null)
            {
                StartEnemyAttack(_hopNextAttack);
                _hopNextAttack = null;
                return;
            }
            base.FinishHop();
        }

        /// <inheritdoc />
        protected override void FinishAttack()
        {
            base.FinishAttack();
            if (HasAuthority && IsPatternFollower)
            {
                // Wraps around, so index 10 of Eradica's 11-entry Phase1 list goes back to 0, then
                // flags the change for replication.
                _currentPatternAttackIndex = (_currentPatternAttackIndex + 1) % QueenPatterns[CurrentPhaseIndex].Count;
                _shouldSyncPatternInfo = true;
                // A flying queen goes through the lane switch, which drops her to the ground and
                // then idles, since no attack is held for it.
                if (IsFlying)
                {
                    _fsm.ChangeState((int)QueenOfAnnihilationState.LaneSwitchToStartAction);
                }
                else
                {
                    _fsm.ChangeState((byte)FSMState.Idle);
                }
            }
        }

        /// <inheritdoc />
        /// <param name="attackResult"></param>
        /// <param name="processType"></param>
        protected override void ProcessAttackResult(AttackResult attackResult, AttackResultProcessType processType)
        {
            base.ProcessAttackResult(attackResult, processType);
            // Only positive damage on the authority is considered.
            if (HasAuthority && attackResult.DamageDone > 0)
            {
                if (IsHpHolder)
                {
                    // Rebuilds the ratio from before this hit so each threshold triggers only on
                    // the hit that crosses it; with MaxHP 1000, HP 760 hit for 20 gives 0.78
                    // before and 0.74 after, crossing 0.75.
                    var prevHPRatio = (float)(HP + attackResult.DamageDone) / MaxHP;
                    // The lower threshold is tested first, so a single hit crossing both runs only
                    // this branch.
                    if (prevHPRatio > SummonExterminaHealthThreshold && HPRatio <= SummonExterminaHealthThreshold)
                    {
                        _fsm.ChangeState((int)QueenOfAnnihilationState.ThresholdHurt);
                    }
                    else if (prevHPRatio > SummonExtirpiaHealthThreshold && HPRatio <= SummonExtirpiaHealthThreshold)
                    {
                        // The new phase is set before the broadcast; queens visible on screen
                        // enter the threshold hurt when the message arrives.
                        _currentPatternPhase = PatternPhase.Phase2;
                        SendMessageAll((int)BossMessageType.QOASummonExtermina);
                    }
                }
                else
                {
                    // Reproduce the hurt reaction on the other Queens. 
                    SendMessageAll((int)BossMessageType.QOAHurtReplicationEnemy, new SecondaryQueenHitMessageExtraInfo(this, (AttackResultEx)attackResult));
                }
            }
        }

        /// <inheritdoc />
        /// <param name="attacker"></param>
        /// <param name="attackBoxIndex"></param>
        /// <param name="dmg"></param>
        /// <param name="vulnerabilityBoxIndex"></param>
        public override AttackResult ApplyAttack(GameObject2d attacker, int attackBoxIndex, DamageInfo dmg, int vulnerabilityBoxIndex)
        {
            // Hits on Extermina from anything but a player draw from the dodge deck, and player
            // hits mark that player for a counter.
            if (IsRedQueen && !IsDead)
            {
                if (!(attacker is Player)
                    && !ShouldIgnoreAttack(dmg))
                {
                    // Draw and advance; when the index reaches the deck size the deck is
                    // reshuffled and restarted.
                    var dodge = _dodgeRangedAttackChanceDeck[_dodgeRangedAttackDeckIndex++];
                    if (_dodgeRangedAttackDeckIndex >= DODGE_RANGED_ATTACK_CHANCE_RESOLUTION)
                    {
                        Helpers.Shuffle(_dodgeRangedAttackChanceDeck, ParisMath.DefaultRandomizer);
                        _dodgeRangedAttackDeckIndex = 0;
                    }
                    if (dodge)
                    {
                        // A dodge records the hit as processed and returns a default result
                        // without calling the base ApplyAttack.
                        var dmgEx = dmg as DamageInfoEx;
                        var result = CreateDefaultAttackResult(attacker, attackBoxIndex, dmgEx, vulnerabilityBoxIndex);

                        this.AddHitToProcessed(dmg);

                        DodgeIncomingAttack(dmgEx, result);

                        return result;
                    }
                }
                else
                {
                    // Special attacks, heavy swings and a fatality in progress do not trigger a
                    // counter.
                    var player = attacker as Player;
                    if (player != null
                        && !ShouldIgnoreAttack(dmg)
                        && !player.IsInSpecialAttack
                        && !player.IsInStateHeavySwing
                        && !_fsm.IsInState((int)FSMState.PlayerMoveFatality))
                    {
                        // Sent to this queen herself; ProcessMessage stores the player and
                        // StateHurt starts the counter.
                        SendMessage(this, (int)MovementMessageType.GoToPlayerPosition, new GameObjectNetworkMessageExtraInfo(player), true, true);
                    }
                }
            }
            return base.ApplyAttack(attacker, attackBoxIndex, dmg, vulnerabilityBoxIndex);
        }

        /// <inheritdoc />
        /// <param name="attackInfo"></param>
        /// <param name="attackResult"></param>
        public override void OnAttackDodge(DamageInfoEx attackInfo, AttackResult attackResult)
        {
            base.OnAttackDodge(attackInfo, attackResult);
            // Switches to the Dodge state after the base handling.
            _fsm.ChangeState((int)QueenOfAnnihilationState.Dodge);
        }

        /// <inheritdoc />
        /// <param name="sender"></param>
        /// <param name="messageType"></param>
        /// <param name="param"></param>
        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);
            switch (messageType)
            {
                case (int)BossMessageType.QOAHurtReplicationEnemy:
                    // Only Eradica takes forwarded damage, so the queens share her health bar.
                    if (IsHpHolder)
                    {
                        var paramEx = (SecondaryQueenHitMessageExtraInfo)param;
                        ReproduceHurt(paramEx.AttackResultInfo);
                    }
                    break;
                case (int)BossMessageType.QOAKnockOut:
                    // Queens already in the KO state are not killed again.
                    if (!IsInStateKO)
                    {
                        Kill();
                    }
                    break;
                case (int)BossMessageType.QOASyncPatternAttackReadyIndex:
                    if (IsPatternFollower)
                    {
                        var paramEx = (QueenPatternAttackReadyMessageExtraInfo)param;
                        // A queen ignores her own broadcast.
                        if (paramEx.Queen != Character)
                        {
                            _otherQueenPatternAttackReadyIndex = paramEx.PatternAttackIndex;
                        }
                    }
                    break;
                case (int)BossMessageType.QOASummonExtermina:
                    // Queens not visible on screen skip the threshold hurt.
                    if (IsVisibleOnScreen)
                    {
                        _fsm.ChangeState((int)QueenOfAnnihilationState.ThresholdHurt);
                    }
                    break;
                case (int)MovementMessageType.GoToPlayerPosition:
                    if (HasAuthority)
                    {
                        var paramEx = (GameObjectNetworkMessageExtraInfo)param;
                        // The cast assumes the message carries a Player.
                        _mustCounterWithSpikesTarget = (Player)paramEx.GameObject;
                    }
                    break;
            }
        }

        private void ReproduceHurt(AttackResultEx attackResult)
        {
            // Applies damage another queen took to this queen's health with the number hidden,
            // then rewrites the forwarded result from this queen's side before running the usual
            // result processing.
            var dmgEx = (DamageInfoEx)attackResult.DamageInfo;
            var isNotDead = !IsDead;
            // HP and armor are captured before Hurt because the damage done is the difference: 500
            // before and 470 after gives DamageDone 30.
            var currentHp = CurrentHP;
            var currentArmorHp = ReinforcedArmorHP;
            dmgEx.HideValue = true;
            if (Hurt(dmgEx))
            {
                attackResult.DamageDone = currentHp - CurrentHP;
                if (IsKO)
                {
                    attackResult.Result = AttackResultType.Knockdown;
                }
                else
                {
                    attackResult.Result = AttackResultType.Hurt;
                }
                attackResult.WasOnGround = IsOnGround;
                // True only on the hit that takes this queen from alive to dead.
                attackResult.VictimHasJustDied = CanDie && IsDead && isNotDead;
                InternalProcessAttackResult(attackResult, currentHp, currentArmorHp);
            }
        }

        /// <inheritdoc />
        protected override bool ShouldBeFlying()
        {
            // Keeps the current lane, so only the lane switch state changes IsFlying for these
            // queens.
            return IsFlying;
        }

        /// <summary>
        /// Draws the next summon from the shuffled deck and advances only when spawning succeeds;
        /// runs only on the authority.
        /// </summary>
        private void SelectRandomSummon()
        {
            void IncrementSummonIndex()
            {
                //move onto the next attack
                _summonIndex++;
                if (_summonIndex >= _summonOptions.Count)
                {
                    //Reshuffle the cycle
                    Helpers.Shuffle(_summonOptions, ParisMath.DefaultRandomizer);
                    _summonIndex = 0;
                }
            }

            if (!HasAuthority)
            {
                return;
            }

            // Drops summons that are inactive or were made by another object, iterating backward
            // so RemoveAt does not skip entries.
            for (int i = _activeSummons.Count - 1; i >= 0; i--)
            {
                var summon = _activeSummons[i];
                if (!summon.Active || summon.Creator != this)
                {
                    _activeSummons.RemoveAt(i);
                }
            }

            // Builds the deck lazily when it is empty.
            if (_summonOptions.Count == 0)
            {
                InitializeRandomSummons();
            }

            if (_summonOptions.Count > 0
                && TrySpawnSummon())
            {
                IncrementSummonIndex();
            }
        }

        /// <summary>
        /// Fills the deck with copies of each Summons entry in proportion to its chance for the
        /// current phase, then shuffles; an all-zero chance list leaves it empty, and
        /// SelectRandomSummon then spawns nothing.
        /// </summary>
        private void InitializeRandomSummons()
        {
            _summonOptions.Clear();
            // Summons must have at least as many entries as the chance list, since each chance
            // index reads Summons[i].
            for (int i = 0; i < _summonOptionsChances[(int)_currentPatternPhase].Count; i++)
            {
                for (int j = 0; j < _summonOptionsChances[(int)_currentPatternPhase][i] * SUMMON_CHANCE_RESOLUTION; j++)
                {
                    _summonOptions.Add(Summons[i]);
                }
            }
            if (_summonOptions.Count > 0)
            {
                Helpers.Shuffle(_summonOptions, ParisMath.DefaultRandomizer);
                _summonIndex = 0;
            }
        }

        /// <inheritdoc />
        protected override void FinishHurt()
        {
            // The threshold hurt ends straight in Idle, skipping the base FinishHurt.
            if (_fsm.CurrentState == (int)QueenOfAnnihilationState.ThresholdHurt)
            {
                _fsm.ChangeState((int)FSMState.Idle);
                return;
            }
            // A parried pattern attack is finished here so the pattern index advances;
            // FinishAttack changes state before the base FinishHurt runs.
            if (_isPatternAttackParried)
            {
                _isPatternAttackParried = false;
                FinishAttack();
            }
            base.FinishHurt();
        }

        /// <summary>
        /// Overriden to count player parries against Pattern attack as dodges so we get the correct attack flow.
        /// </summary>
        public override void OnAttackOutcome(AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
        {
            base.OnAttackOutcome(attackResult, attackBoxIndex, vulnerabilityBoxIndex);
            // A Dodge result on this queen's own attack is how a player parry shows up; FinishHurt
            // consumes the flag when the following hurt ends.
            if (attackResult != null 
                && attackResult.Victim != null
                && attackResult.Result == AttackResultType.Dodge
                && IsPatternFollower)
            {
                _isPatternAttackParried = true;
            }
        }

        /// <inheritdoc />
        /// <param name="packetWriter"></param>
        protected override void WritePacketInternal(BinaryWriter packetWriter, bool forGameSync)
        {
            // Layout is a bool, then, if it is true, three bytes for phase, attack index and the
            // other queen's ready index; ReadPacketInternal reads them in the same order.
            if (IsPatternFollower)
            {
                var writePatternInfo = forGameSync || _shouldSyncPatternInfo;
                packetWriter.Write(writePatternInfo);
                if (writePatternInfo)
                {
                    // Each value is cast to a byte.
                    packetWriter.Write((byte)_currentPatternPhase);
                    packetWriter.Write((byte)_currentPatternAttackIndex);
                    packetWriter.Write((byte)_otherQueenPatternAttackReadyIndex);
                    _shouldSyncPatternInfo = false;
                }
            }
            base.WritePacketInternal(packetWriter, forGameSync);
        }

        /// <inheritdoc />
        /// <param name="packetReader"></param>
        protected override void ReadPacketInternal(BinaryReader packetReader, bool forGameSync)
        {
            if (IsPatternFollower)
            {
                // Must mirror WritePacketInternal field for field, before the base data.
                var readPatternInfo = packetReader.ReadBoolean();
                if (readPatternInfo)
                {
                    _currentPatternPhase = (PatternPhase)packetReader.ReadByte();
                    _currentPatternAttackIndex = packetReader.ReadByte();
                    _otherQueenPatternAttackReadyIndex = packetReader.ReadByte();
                }
            }
            base.ReadPacketInternal(packetReader, forGameSync);
        }

        // Idle state handler
        protected override void StateIdle(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Update:
                    // On the authority a pattern queen skips the base idle whenever a next attack
                    // is selected; otherwise she falls through to it.
                    if (HasAuthority && IsPatternFollower)
                    {
                        if (Target == null)
                        {
                            UpdateTarget(); // We need the player's direction
                        }

                        // The roam idle timer keeps advancing while a pattern queen waits in idle.
                        _roamIdleTimer += deltaTime;

                        // We know the next attack or fetch a random one
                        if (TrySelectNextAttack(false))
                        {
                            // Start attack
                            SelectAttackState();
                            break;
                        }
                    }
                    base.StateIdle(stateStep, deltaTime);
                    break;
                default:
                    base.StateIdle(stateStep, deltaTime);
                    break;
            }
        }

        // Hop state handler
        /// <inheritdoc />
        /// <param name="stateStep"></param>
        /// <param name="deltaTime"></param>
        protected override void StateHop(StateStep stateStep, float deltaTime)
        {
            base.StateHop(stateStep, deltaTime);
            switch (stateStep)
            {
                case StateStep.Exit:
                    // Armor is restored after every hop.
                    HasArmor = true;
                    break;
            }
        }

        // Attack melee state handler
        /// <inheritdoc />
        /// <param name="stateStep"></param>
        /// <param name="deltaTime"></param>
        protected override void StateAttackMelee(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // Idle movement starts when a melee attack begins, before the base handler
                    // runs.
                    StartIdleMovement();
                    break;
                case StateStep.Update:
                    break;
                case StateStep.EarlyUpdate:
                    break;
                case StateStep.LateUpdate:
                    break;
                case StateStep.Exit:
                    break;
            }
            base.StateAttackMelee(stateStep, deltaTime);
        }

        // Attack ranged state handler
        /// <inheritdoc />
        /// <param name="stateStep"></param>
        /// <param name="deltaTime"></param>
        protected override void StateAttackRanged(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // Plays the target summon animation; the summon waits until it has finished.
                    PlayAnimation(TargetSummonAnimation.ID, false, 1f);
                    break;
                case StateStep.Update:
                    //summon only done afterwards
                    if (Animator.Finished && Animator.CurrentAnimationID == TargetSummonAnimation.GetAnimID())
                    {
                        // Runs on each update while the finished summon animation is current;
                        // SelectRandomSummon returns early when not on the authority.
                        SelectRandomSummon();
                    }
                    break;
                case StateStep.EarlyUpdate:
                    break;
                case StateStep.LateUpdate:
                    break;
                case StateStep.Exit:
                    break;
            }
            base.StateAttackRanged(stateStep, deltaTime);
        }

        /// <inheritdoc />
        /// <param name="stateStep"></param>
        /// <param name="deltaTime"></param>
        protected override void StateKO(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    if (HasAuthority)
                    {
                        // Only Eradica broadcasts her knockout; receivers not already KO are
                        // killed in ProcessMessage.
                        if (IsHpHolder)
                        {
                            SendMessageAll((int)BossMessageType.QOAKnockOut, null, true, true);
                        }
                    }
                    break;
                case StateStep.Update:
                    break;
                case StateStep.EarlyUpdate:
                    break;
                case StateStep.LateUpdate:
                    break;
                case StateStep.Exit:
                    break;
            }
            base.StateKO(stateStep, deltaTime);
        }

        /// <summary>
        /// Moves between ground and flight lanes: rises with JumpImpulse when grounded or drops
        /// when flying, then resumes the held attack or idles.
        /// </summary>
        private void StateLaneSwitchToStartAction(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // Client attacks cannot move the queen during the switch; Exit re-enables it.
                    CanBeMovedByClientAttack = false;
                    Face(Target);
                    _isJumpingUp = !IsFlying;
                    _localTimer = 0;
                    if (_isJumpingUp)
                    {
                        StartJump(JumpImpulse);
                        PlayAnimation(JumpUpAnim.ID, false, 1f);
                    }
                    else
                    {
                        if (HasAuthority)
                        {
                            // Only the authority clears IsFlying.
                            IsFlying = false;
                        }
                        StartIdleMovement();
                    }
                    break;
                case StateStep.Update:
                    // The switch ends on landing when dropping, or when a rise reaches the flight
                    // floor offset above the floor or the 1-second limit has passed.
                    if ((!_isJumpingUp && IsOnGround)
                        || (_isJumpingUp
                            && (Position.Z >= GameSettings.Singleton.FlightFloorOffset + BodyComponent.FloorHeightIgnoringPits
                                || _localTimer >= LANE_SWITCH_TIME_LIMIT))) // Failsafe
                    {
                        if (HasAuthority)
                        {
                            // IsFlying becomes true after a rise and false after a drop.
                            IsFlying = _isJumpingUp;
                        }
                        if (_laneSwitchNextAttack != null)
                        {
                            StartEnemyAttack(_laneSwitchNextAttack);
                        }
                        else
                        {
                            _fsm.ChangeState((byte)FSMState.Idle);
                        }
                    }
                    break;
                case StateStep.LateUpdate:
                case StateStep.EarlyUpdate:
                    break;
                case StateStep.Exit:
                    CanBeMovedByClientAttack = true;
                    _laneSwitchNextAttack = null;
                    break;
            }
        }

        /// <summary>
        /// Long hurt marking a phase change; it delegates to base.StateHurt rather than the
        /// override, so no spike counter runs during it.
        /// </summary>
        private void StateThresholdHurt(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // The pattern restarts at index 0 and is flagged for replication.
                    _currentPatternAttackIndex = 0;
                    _shouldSyncPatternInfo = true;
                    _oldHurtDurationFactor = HurtDurationFactor;
                    HurtDurationFactor = PhaseThresholdHurtDurationFactor;
                    // The queen cannot be hurt while the longer hurt plays, and spawned objects
                    // are cleared before the next wave.
                    CanBeHurt = false;
                    CleanupSpawnedObjects(true);
                    break;
                case StateStep.Exit:
                    CanBeHurt = true;
                    HurtDurationFactor = _oldHurtDurationFactor;
                    // On exit Eradica starts the camera block's next wave and rebuilds the summon
                    // deck for the phase now in effect.
                    if (HasAuthority && IsFirstQueen)
                    {
                        CurrentCameraBlock.ForceStartNextWave();
                        InitializeRandomSummons();
                    }
                    break;
            }
            base.StateHurt(stateStep, deltaTime);
        }

        /// <inheritdoc />
        /// <param name="stateStep"></param>
        /// <param name="deltaTime"></param>
        protected override void StateHurt(StateStep stateStep, float deltaTime)
        {
            base.StateHurt(stateStep, deltaTime);
            switch (stateStep)
            {
                case StateStep.Update:
                    // A stored player target triggers Extermina's counter once unless she is KO;
                    // packet replication is forced for the new target and attack.
                    if (HasAuthority && _mustCounterWithSpikesTarget != null && !IsKO)
                    {
                        SetTarget(_mustCounterWithSpikesTarget, true);
                        _mustCounterWithSpikesTarget = null;
                        ReplicationNPC.ForcePacketReplication = true;
                        StartEnemyAttack(_meleeBodyCounterAttackSettings);
                    }
                    break;
            }
        }

        /// <summary>
        /// Reports this queen's pattern index, then waits until the other queen has reported one at
        /// least as large; Extirpia ready at index 3 waits while Eradica's last report is 2 and
        /// starts once Eradica reports 3.
        /// </summary>
        private void StateWaitForSynchronizedAttack(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    if (HasAuthority)
                    {
                        SendMessageAll((int)BossMessageType.QOASyncPatternAttackReadyIndex, new QueenPatternAttackReadyMessageExtraInfo(Character, _currentPatternAttackIndex));
                    }
                    break;
                case StateStep.Update:
                    if (HasAuthority && _otherQueenPatternAttackReadyIndex >= _currentPatternAttackIndex)
                    {
                        if (_synchronizedNextAttack != null)
                        {
                            StartEnemyAttack(_synchronizedNextAttack);
                        }
                        else
                        {
                            _fsm.ChangeState((byte)FSMState.Idle);
                        }
                    }
                    break;
                case StateStep.Exit:
                    // Clearing on exit lets the next pattern attack wait again.
                    _synchronizedNextAttack = null;
                    break;
            }
        }

        /// <summary>
        /// Slides away from the facing direction for the length of the dodge animation, then idles.
        /// </summary>
        private void StateDodge(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    if (HasAuthority)
                    {
                        // Speed is zeroed first; the slide runs opposite to HorizontalValue, and
                        // on the ground gravity stays on Z.
                        BodyComponent.Displacement.Speed = Vector3.Zero;
                        if (IsFlying)
                        {
                            BodyComponent.Displacement.Acceleration = new Vector3(GameSettings.Singleton.DodgeAcceleration, 0, 0);
                            BodyComponent.Displacement.MaxSpeed = new Vector3(GameSettings.Singleton.DodgeSpeed * -HorizontalValue, 0, 0);
                        }
                        else
                        {
                            BodyComponent.Displacement.Acceleration = new Vector3(GameSettings.Singleton.DodgeAcceleration, 0, GravityAcceleration);
                            BodyComponent.Displacement.MaxSpeed = new Vector3(GameSettings.Singleton.DodgeSpeed * -HorizontalValue, 0, GravityMaxSpeed);
                        }
                    }
                    PlayAnimation(DodgeAnimation.ID, false, 1); // Animation speed is 100% so we can see it, will still be fast
                    break;
                case StateStep.Update:
                    // The end of the dodge animation is the only exit from this state.
                    if (Animator.Finished)
                    {
                        _fsm.ChangeState((byte)FSMState.Idle);
                    }
                    break;
            }
        }
    }
}
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
