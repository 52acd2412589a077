/*
 * Core state and data of a hero object that a player controls. Each player has several heroes, and
 * each hero's HP, energy and ammo live in a GamePlayerHeroInfo record on the player's
 * GamePlayerInfo. The Player object finds its record through PlayerIndex and forwards those
 * properties to it. Until SetPlayerInfo binds a player, they fall back to the Character base
 * values, zero or null. SetPlayerInfo must run first: it stores the player, wraps the current
 * record in a PlayerHealthStat (whose Tick drains or refills HP) and sets up attacks. AddStates
 * registers one state method per PlayerState value in enum order, so each member's number is its
 * FSM id; the simple state methods here move between those ids, mostly only on the side with
 * authority.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Paris.Engine;
using Paris.Engine.Combat;
using Paris.Engine.Gameplay;
using Paris.Engine.GameObject;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Scene;
using Paris.Game.Controller;
using Paris.Game.Data;
using Paris.Game.System;
using Paris.Game.Combat;
using System.Collections.Generic;
using Paris.Engine.Cutscenes;
using Paris.Engine.Effects;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Save;
using Paris.Game.Attacks;
using Paris.Game.Effects;
using Paris.Engine.Helper;
using Paris.Engine.Data;
using Paris.Engine.Audio;
using Paris.Engine.FSM;


namespace Paris.Game.Actor
{
    public partial class Player : Character, IPlayer, IObjectWithBodyComponent, IGameObject, IAnimatedGameObject, IFlying, IReloadableAssetUser, ITrigger3DActivator
    {
        public partial class PlayerHealthStat : IHealthStat
        {
            /// <summary>
            /// Runs one health tick. Vampire mode takes VampireHPLoss every VampireHPLossTickTime
            /// seconds while HP is above 1, never pushes HP below 1, and returns without any
            /// refill. NoRefill returns at once. Otherwise HP climbs back by healthRefillAmount
            /// every healthRefillDelay seconds, but only while HP is above 0 and below HPToRecover.
            /// For example, with a delay of 2 and 0.5 s frames, the fourth tick reaches 2, resets
            /// the timer and adds the amount. This method adds the amount without capping it at
            /// HPToRecover.
            /// </summary>
            public void Tick(float deltaTime, float healthRefillDelay, int healthRefillAmount, Action onHPRecovered = null)
            {
                if (CustomGameConfig.Singleton.IsActive(CustomGameSetting.Vampire))
                {
                    if (HP > 1)
                    {
                        // At 1 HP or less the drain timer stops accumulating, so it resumes from
                        // its old value if HP rises again.
                        _vampireConsumption += deltaTime;
                        if (_vampireConsumption >= GameSettings.Singleton.VampireHPLossTickTime)
                        {
                            // The timer restarts from zero rather than keeping the overshoot: with
                            // a tick time of 1 reached at 1.05, the extra 0.05 is dropped.
                            _vampireConsumption = 0;
                            // Floored at 1: with 3 HP and a loss of 5 the hero is left on 1.
                            HP = Math.Max(1, HP - GameSettings.Singleton.VampireHPLoss);
                        }
                    }
                    // In vampire mode this method returns here every time, so the refill below is
                    // never reached.
                    return;
                }

                if (CustomGameConfig.Singleton.IsActive(CustomGameSetting.NoRefill))
                    return;

                // A hero at 0 HP or below, or one already at or above its recover target, skips
                // the refill. The refill timer keeps its value instead of resetting, so a later
                // refill can come sooner once HP drops below the target again.
                if (HP <= 0 || HPToRecover <= HP)
                    return;

                _delayRefill += deltaTime;
                if (_delayRefill >= healthRefillDelay)
                {
                    // The callback compares against the HP read back after the write, so it fires
                    // only when the stored value actually went up (not for a zero refill amount,
                    // for instance).
                    int hp_before = HP;
                    _delayRefill = 0;
                    HP += healthRefillAmount;
                    if (HP > hp_before && null != onHPRecovered)
                        onHPRecovered();
                }
            }
        }

        /// <summary>
        /// The values are the FSM state ids. The members from WaitForGameToLoad to SwapOut are
        /// numbered 0 to 40 in AddStates order, Count is 41, and Custom equals Count, so states a
        /// hero registers after the base ones start there. Inserting a member anywhere before Count
        /// shifts every later id, and AddStates must be changed to match.
        /// </summary>
        public enum PlayerState
        {
            WaitForGameToLoad = 0,
            Cutscene,
            LevelCelebration,
            Inactive,
            DelayActivation,
            Idle,
            Walk,
            Sprint,
            Jump,
            Fall,
            Land,
            Attack,
            AttackFinisher,
            AttackRising,
            Launcher,
            PowerAttack,
            SpecialAttack,
            Tackle,
            HeavySwingCharging,
            HeavySwingAttack,
            GrabAntic,
            Grab,
            GrabAbort,
            Throw,
            AirGrabAntic,
            AirGrab,
            AirGrabAbort,
            AirThrow,
            Hurt,
            Stagger,
            KnockdownFall,
            GrabReaction,
            Thrown,
            GetUp,
            Dodge,
            Block,
            Parry,
            AirAttack,
            KO,
            FallInHole,
            SwapOut,
            
            [Browsable(false)]
            Count,
            [Browsable(false)]
            Custom = Count,

            /// <summary>No state (the FSM's NoState).</summary>
            [Browsable(false)]
            Null = byte.MaxValue,

            // Other names the hero code uses for the states above.
            [Browsable(false)] Neutral = Idle,
            /// <summary>
            /// Every alias shares the number of the state it names, so it compares equal to that
            /// state and cannot appear as a separate case beside it in a switch. Browsable(false)
            /// hides these duplicates and the markers from property grids.
            /// </summary>
            [Browsable(false)] Walking = Walk,
            [Browsable(false)] Running = Sprint,
            /// <summary>
            /// RunLeave maps to Idle, not Sprint, so code testing for RunLeave is testing for the
            /// idle state.
            /// </summary>
            [Browsable(false)] RunLeave = Idle,
            [Browsable(false)] Jumping = Jump,
            [Browsable(false)] JumpStart = Jump,
            [Browsable(false)] Falling = Fall,
            [Browsable(false)] FallLeave = Fall,
            [Browsable(false)] AttackStep1 = Attack,
            [Browsable(false)] AttackingGround = Attack,
            [Browsable(false)] HeroSwapAttack = Attack,
            [Browsable(false)] AttackHeavy = HeavySwingCharging,
            [Browsable(false)] AttackingHeavy = HeavySwingCharging,
            [Browsable(false)] Launch = AttackRising,
            [Browsable(false)] LaunchAttack = Launcher,
            [Browsable(false)] Stomp = Launcher,
            [Browsable(false)] Grabbing = Grab,
            [Browsable(false)] GrabGrab = Grab,
            [Browsable(false)] GrabMiss = GrabAbort,
            [Browsable(false)] GrabUnsuccess = GrabAbort,
            [Browsable(false)] InAirGrabAntic = AirGrabAntic,
            [Browsable(false)] InAirGrabbing = AirGrab,
            [Browsable(false)] InAirGrabUnsuccess = AirGrabAbort,
            [Browsable(false)] Grabbed = GrabReaction,
            [Browsable(false)] Knockback = Hurt,
            [Browsable(false)] KnockedBack = Hurt,
            [Browsable(false)] Stun = Stagger,
            [Browsable(false)] Stunned = Stagger,
            [Browsable(false)] Knockdown = KnockdownFall,
            [Browsable(false)] AirKnockdown = KnockdownFall,
            [Browsable(false)] Breakfall = GetUp,
            [Browsable(false)] WakeUpAttack = AttackRising,
            [Browsable(false)] StartDodging = Dodge,
            [Browsable(false)] Defend = Block,
            [Browsable(false)] BlockHold = Block,
            [Browsable(false)] BlockKnockdown = Block,
            [Browsable(false)] MovementStand = Idle,
            [Browsable(false)] MovementFall = Fall,
            [Browsable(false)] MovementLanding = Land,
            [Browsable(false)] Celebrate = LevelCelebration,
            [Browsable(false)] Waiting = Cutscene,
            [Browsable(false)] DelayedActivation = DelayActivation,
            [Browsable(false)] PlayerStateWaitForGameToLoad = WaitForGameToLoad,
            [Browsable(false)] PlayerStateSpecial = SpecialAttack,
            [Browsable(false)] PlayerStateFallInHole = FallInHole,

            // Checked for but never entered by the base hero.
            [Browsable(false)] Magnet = 240,
            /// <summary>
            /// These ids lie between the last registered base id and Null (255), apart from any id
            /// AddStates hands out for the base states.
            /// </summary>
            [Browsable(false)] PowerChargeMomentum = 241,
            [Browsable(false)] PreOnLedge = 242,
            [Browsable(false)] ReducedChargeGroundAttackStart = 243
        }
        
        /// <summary>
        /// The reason for a hero swap or team help. The KO state passes DeadHero when a knocked-out
        /// hero hands over to its partner. None comes last, after the real kinds.
        /// </summary>
        public enum TeamHelp
        {
            TeamSwap,
            ComboAttack,
            PowerAttack,
            Special,
            Defense,
            Launcher,
            TeamSpecial,
            DeadHero,
            None
        }

        /// <summary>
        /// Indices into _actionBackBuffers, one float per buffered action. Count (8) is the base
        /// array size, taken through ActionBackBufferCount, and heroes that buffer more actions
        /// raise that count.
        /// </summary>
        public enum ActionBackBuffers
        {
            Attack,
            PowerAttack,
            SpecialAttack,
            Jump,
            DodgeBlockParry,
            TeamSwap,
            MenuPause,
            RisingAttack,

            Count,
            Custom,
        }

        public enum DefenseType
        {
            Dodge,
            BlockParry
        }

        /// <summary>
        /// The movement phases of an attack, kept in _attackMovementState.
        /// </summary>
        protected enum AttackMovementType
        {
            None,
            InitiallyMoving,
            FirstTimeMoving,
            Moving,
            InitiallyNotMoving,
            FirstTimeNotMoving,
            NotMoving
        }

        private enum GrabReactionRecurringDamageResult
        {
            None,
            KO,
            EndedByPlayer
        }

        private enum ScorePopupType
        {
            Score,
            InfiniteEnergy,

            Count
        }
    }

    /// <summary>
    /// Extra payload for a message, naming the player action it concerns.
    /// </summary>
    public class PlayerActionMessageExtraInfo : MessageExtraInfo
    {
        public string ActionName;
        
        public PlayerActionMessageExtraInfo(string actionName)
        {
            ActionName = actionName;
        }
    }

    /// <summary>
    /// Network replication data of a hero: the character data plus a flag asking for the grab abort
    /// target to be sent.
    /// </summary>
    public class PlayerReplication : CharacterReplication
    {
        public bool ReplicateGrabAbortTarget;

        /// <summary>
        /// Setting the flag alone makes the object send an update, even when the base data has not
        /// changed.
        /// </summary>
        public override bool ShouldUpdateNetwork => base.ShouldUpdateNetwork || ReplicateGrabAbortTarget;

        public override void Reset()
        {
            base.Reset();
            // The base reset runs first and then the player-only flag is cleared, so a reset
            // leaves nothing pending.
            ReplicateGrabAbortTarget = false;
        }
    }

    public partial class Player
    {
        /// <summary>
        /// One replication object for the hero's lifetime; Replication and ReplicationPlayer both
        /// hand out this same instance.
        /// </summary>
        private readonly PlayerReplication _replication = new PlayerReplication();
        /// <summary>
        /// Built on the first read of CombatRing, not at construction.
        /// </summary>
        private CombatRing _combatRing;
        private bool _isFlying;

        public partial class PlayerHealthStat
        {
            /// <summary>
            /// The stat keeps no HP of its own: every read and write goes to this hero info, so HP
            /// survives the stat object being replaced, while the two timers below start again from
            /// zero in a new stat.
            /// </summary>
            private readonly GamePlayerHeroInfo _heroInfo;
            private float _vampireConsumption;
            private float _delayRefill;

            /// <summary>The health of a hero, kept in its hero info so it lasts between stages.</summary>
            public PlayerHealthStat(GamePlayerHeroInfo heroInfo)
            {
                _heroInfo = heroInfo;
            }

            public int HP
            {
                get => _heroInfo.HP;
                set => _heroInfo.HP = value;
            }

            public int HPToRecover
            {
                get => _heroInfo.HPToRecover;
                set => _heroInfo.HPToRecover = value;
            }

            public int MaxHP => _heroInfo.MaxHP;
        }

        protected override CharacterReplication Replication => _replication;

        #region Hero and player

        /// <summary>
        /// Null until SetPlayerInfo runs; meanwhile every property below that reads it falls back
        /// to a base value, zero or null.
        /// </summary>
        protected GamePlayerInfo _playerInfo;

        /// <summary>The player this hero object belongs to.</summary>
        public GamePlayerInfo PlayerInfo => _playerInfo;

        /// <summary>
        /// Explicit interface member: callers holding the engine's IPlayer get the same player info
        /// object, typed as the engine's PlayerInfo.
        /// </summary>
        global::Paris.Engine.Player.PlayerInfo IPlayer.PlayerInfo => _playerInfo;

        /// <summary>Index of this hero among its player's heroes.</summary>
        public int PlayerIndex { get; set; }

        /// <summary>The messages ProcessMessage handles (Player.MessageHandling): linked, so that those sent to all reach the hero.</summary>
        private static readonly int[] HandledMessages =
        {
            MessageType.CutsceneStarted, MessageType.GameVictory, MessageType.LevelIntro, MessageType.CharacterSound,
            MessageType.UIHideDamageCounter, MessageType.UIHideHealthBar, MessageType.CheatManagerActivated,
            MessageType.KOCountIncreased, MessageType.NetPacketLeaveGame, MessageType.PlayerLeave, MessageType.PlayerSwap,
            MessageType.PlayerDoubleJump, MessageType.PlayerHelp, MessageType.PlayerSpecialActivated,
            MessageType.PlayerSpecialRefreshPool, MessageType.PlayerSpecialDeactivated, MessageType.PlayerSpecialExecute,
            MessageType.PlayerSpecialTeamUp, MessageType.StageRoomExit, MessageType.StageGameVictory,
            MessageType.PlayerProjectileSpawned, MessageType.PlayerProjectileSpawnedEx, MessageType.PlayerAirAttackBounce,
            MessageType.VampireHeal, MessageType.PassiveAbilityStart, MessageType.PassiveAbilityStop, MessageType.PassiveAbilityInstant
        };

        /// <summary>
        /// Base links first, then one link per entry of HandledMessages, so both sets reach
        /// ProcessMessage.
        /// </summary>
        protected override void AddMessageLinks()
        {
            base.AddMessageLinks();
            foreach (int messageType in HandledMessages)
                LinkMessage(messageType);
        }

        /// <summary>Hands the spawned hero object its player and its hero slot (the stage start's spawn does, GamePlayerInfo.SpawnHeroes).</summary>
        public void SetPlayerInfo(GamePlayerInfo playerInfo, int heroIndex)
        {
            // PlayerIndex is set before the virtual overload is called, because that overload
            // builds the health stat from CurrentHeroInfo, which looks up Heroes by PlayerIndex.
            // In the other order it would read the previous slot.
            PlayerIndex = heroIndex;
            SetPlayerInfo(playerInfo);
        }

        protected virtual void SetPlayerInfo(GamePlayerInfo playerInfo)
        {
            _playerInfo = playerInfo;
            // Replaces the damage taker's health stat with one tied to this hero's record, so
            // damage and refill change the record the player keeps.
            _damageTaker.HealthStat = new PlayerHealthStat(CurrentHeroInfo);
            SetupAttacks();
        }

        /// <summary>
        /// The hero record in this object's slot of its player's Heroes; null while no player info
        /// is set.
        /// </summary>
        public GamePlayerHeroInfo CurrentHeroInfo => _playerInfo?.Heroes.ValueOrDefault(PlayerIndex);

        /// <summary>
        /// The partner's record, reached through the partner object found in the active scene; null
        /// when there is no partner.
        /// </summary>
        public GamePlayerHeroInfo SecondaryHeroInfo => SecondaryPlayer?.CurrentHeroInfo;

        public CharacterInfo CurrentCharacterInfo => CurrentHeroInfo?.CharacterInfo;

        /// <summary>
        /// Null without player info, or when the player's save is not a SaveGame.
        /// </summary>
        public SaveGame CurrentSave => _playerInfo?.Save as SaveGame;

        /// <summary>True for the hero object of its player that is in play.</summary>
        public bool IsActivePlayerObject => _playerInfo != null && _playerInfo.CurrentHeroIndex == PlayerIndex;

        /// <summary>
        /// Same test as IsActivePlayerObject: with CurrentHeroIndex 1, the object with PlayerIndex
        /// 1 is active and the one with index 0 is not.
        /// </summary>
        public bool IsActiveHero => IsActivePlayerObject;

        /// <summary>The other hero object of the same player (the team partner), or null.</summary>
        public Player SecondaryPlayer
        {
            get
            {
                // Looks up this player's hero objects in the active scene's Players table. No
                // player info, no active scene or no entry gives null.
                if (_playerInfo == null || Scene2d.Active == null || !Scene2d.Active.Players.TryGetValue(_playerInfo, out var heroes))
                    return null;
                // Returns the first Player the enumeration yields that is not this object, so with
                // more than two heroes the earliest other one wins.
                foreach (IPlayer hero in heroes)
                {
                    if (hero is Player player && player != this)
                        return player;
                }
                return null;
            }
        }

        public override int HP
        {
            // Reads the current hero record, or the Character value while there is none.
            get => CurrentHeroInfo?.HP ?? base.HP;
            set
            {
                // The floor applies on both paths: if MinHP were 0, setting -5 would store 0.
                value = Math.Max(value, MinHP);
                if (CurrentHeroInfo != null)
                    CurrentHeroInfo.HP = value;
                else
                    base.HP = value;
            }
        }

        public override int MaxHP
        {
            // Unlike HP, the maximum gets no floor.
            get => CurrentHeroInfo?.MaxHP ?? base.MaxHP;
            set
            {
                if (CurrentHeroInfo != null)
                    CurrentHeroInfo.MaxHP = value;
                else
                    base.MaxHP = value;
            }
        }

        /// <summary>
        /// Without a hero record, Energy reads 0 and writes are dropped; Ammo below behaves the
        /// same way.
        /// </summary>
        public int Energy
        {
            get => CurrentHeroInfo?.Energy ?? 0;
            set
            {
                if (CurrentHeroInfo != null)
                    CurrentHeroInfo.Energy = value;
            }
        }

        public int Ammo
        {
            get => CurrentHeroInfo?.Ammo ?? 0;
            set
            {
                if (CurrentHeroInfo != null)
                    CurrentHeroInfo.Ammo = value;
            }
        }

        public int MaxAmmo => CurrentHeroInfo?.MaxAmmo ?? 0;

        public int MaxEnergy => CurrentHeroInfo?.MaxEnergy ?? 0;

        /// <summary>The partner hero this one swaps with.</summary>
        public Player GetSwappingPlayer => SecondaryPlayer;

        /// <summary>
        /// True in both halves of the heavy swing: the charge and the swing itself.
        /// </summary>
        public bool IsInStateHeavySwing => _fsm.IsInState((byte)PlayerState.HeavySwingCharging) || _fsm.IsInState((byte)PlayerState.HeavySwingAttack);

        public bool HasInfiniteEnergy => StatusEffectList.HasStatusEffect(StatusEffectType.InfiniteEnergy);

        /// <summary>Set while the hero shoots without spending ammo.</summary>
        public bool HasInfiniteAmmo { get; set; }

        /// <summary>
        /// Score lives on the player, not on the hero record, so both heroes of a player add to one
        /// total. Without player info it reads 0 and writes are lost.
        /// </summary>
        public int Score
        {
            get => _playerInfo?.Score ?? 0;
            set
            {
                if (_playerInfo != null)
                    _playerInfo.Score = value;
            }
        }

        /// <summary>
        /// Kept on the hero object itself; only the best value reaches the player.
        /// </summary>
        private int _comboPoints;

        /// <summary>The hero's combo points; the player keeps the most of the level (BestCombo).</summary>
        public int ComboPoints
        {
            get => _comboPoints;
            // Each write raises BestCombo when exceeded and never lowers it: with BestCombo 12,
            // setting 8 leaves 12 and setting 15 makes it 15. Resetting combo points to 0 keeps
            // the best.
            set
            {
                _comboPoints = value;
                if (_playerInfo != null)
                    _playerInfo.BestCombo = Math.Max(_playerInfo.BestCombo, value);
            }
        }

        public float ComboPointsExpirationTimer { get; set; }

        #endregion

        #region Control

        /// <summary>Whether the input of this player moves the hero (false in cutscenes, room exits...).</summary>
        public bool HasControl => _currentCutscene == null && !IsDoingRoomExit && !_spawnDroppingIn && IsActivePlayerObject;

        /// <summary>
        /// A room exit is under way while _currentRoomExit is set.
        /// </summary>
        public bool IsDoingRoomExit => _currentRoomExit != null;

        public bool IsLeavingGame { get; set; }

        public bool CutsceneCollisionsEnabled { get; set; } = true;

        /// <summary>
        /// Only the object that has authority and is also in play sends its controller state.
        /// </summary>
        protected bool ReplicateController => HasAuthority && IsActivePlayerObject;

        protected virtual bool ReplicatePosition => true;

        public bool IsSpawnDroppingIn => _spawnDroppingIn;

        /// <summary>
        /// In combat while the combat timer is above zero.
        /// </summary>
        public bool InCombat => _inCombatTimer > 0.0f;

        public Vector3 ClimbOutPosition { get; set; }

        public PlayerSprint Sprint => _sprint;

        public bool IsSprinting => _fsm.IsInState((byte)PlayerState.Sprint);

        /// <summary>
        /// Read once to size _actionBackBuffers on its first use. Because of ??=, a value that
        /// changes after that read does not resize the array already made.
        /// </summary>
        protected virtual int ActionBackBufferCount => (int)ActionBackBuffers.Count;

        protected virtual bool CanQuickToggleToFlightHero => true;

        /// <summary>
        /// The camera follows only the hero in play, and stops once its player is leaving.
        /// </summary>
        public virtual bool ShouldCameraTarget => IsActivePlayerObject && !IsLeavingGame;

        #endregion

        #region Movement values of the hero

        /// <summary>
        /// The character info's value when a hero record exists, else the Character's own field;
        /// the three properties below follow the same pattern.
        /// </summary>
        public float CurrentWalkSpeed => CurrentCharacterInfo?.WalkSpeed ?? WalkSpeed;

        public float CurrentWalkAcceleration => CurrentCharacterInfo?.WalkAcceleration ?? WalkAcceleration;

        public float CurrentRunSpeed => CurrentCharacterInfo?.RunSpeed ?? RunSpeed;

        public float CurrentRunAcceleration => CurrentCharacterInfo?.RunAcceleration ?? RunAcceleration;

        /// <summary>
        /// The same minimum for every hero, taken from the game settings.
        /// </summary>
        public float CurrentSprintMinimumDuration => GameSettings.Singleton.SprintMinimumDuration;

        /// <summary>Longest sprint in seconds; 0 for no limit.</summary>
        public float CurrentSprintMaximumDuration { get; set; }

        /// <summary>
        /// 0 when no character info is bound.
        /// </summary>
        public float StaggerDuration => CurrentCharacterInfo?.StaggerDuration ?? 0f;

        #endregion

        #region Attacks of the hero

        /// <summary>
        /// The attack tables are readonly references, so PowerAttackList hands out the live list,
        /// and anything added to it is seen by the hero.
        /// </summary>
        protected readonly List<PlayerAttackStats> _attacks = new List<PlayerAttackStats>();
        protected readonly List<PlayerAttackStats> _powerAttacks = new List<PlayerAttackStats>();
        protected readonly List<PlayerAttackStats> _parryAttacks = new List<PlayerAttackStats>();
        protected PlayerAttackStats _attackFinisher;
        protected PlayerAttackStats _airAttack;
        protected PlayerAttackStats _specialAttack;
        protected PlayerAttackStats _tackleAttack;
        protected PlayerAttackStats _dodgeTackleAttack;
        protected PlayerAttackStats _sprintPassiveAttack;
        protected PlayerAttackStats _heavySwingAttack;
        protected PlayerAttackStats _heavySwingAttackFullyCharged;

        public List<PlayerAttackStats> PowerAttackList => _powerAttacks;

        /// <summary>
        /// Null when no attack is running or the current one is not a PlayerAttackStats.
        /// </summary>
        public PlayerAttackStats CurrentPlayerAttack => CurrentAttack as PlayerAttackStats;

        public int SpecialAttackInstanceId { get; set; }

        public bool IsInAerialAttack => _fsm.IsInState((byte)PlayerState.AirAttack);
        public bool IsInAirAttack => IsInAerialAttack;
        /// <summary>
        /// Looks at the state left last, so it stays true through the whole state that followed an
        /// air attack.
        /// </summary>
        public bool WasInAerialAttack => _fsm.PreviousState == (byte)PlayerState.AirAttack;
        public bool IsInRisingAttack => _fsm.IsInState((byte)PlayerState.AttackRising);
        /// <summary>
        /// Goes through the overridable SpecialAttackState, so a hero with its own special state is
        /// covered too.
        /// </summary>
        public bool IsInSpecialAttack => _fsm.IsInState(SpecialAttackState);
        public bool IsInStateGrab => _fsm.IsInState((byte)PlayerState.Grab) || _fsm.IsInState((byte)PlayerState.AirGrab);
        public bool IsInStateGrabAntic => _fsm.IsInState((byte)PlayerState.GrabAntic) || _fsm.IsInState((byte)PlayerState.AirGrabAntic);
        public bool IsStaggered => _fsm.IsInState((byte)PlayerState.Stagger);
        public bool IsInGrabRecovery { get; set; }
        /// <summary>
        /// True only while in the special state with the held flag set.
        /// </summary>
        public bool IsInSpecialHoldableState => _fsm.IsInState(SpecialAttackState) && _specialIsHeld;
        public bool WasSpecialAlreadyReleased => _specialWasAlreadyReleased;

        /// <summary>
        /// Both flags read false without character info.
        /// </summary>
        public bool HasAirAttackGroundImpact => CurrentCharacterInfo?.HasAirAttackGroundImpact ?? false;
        public bool CanSpamPowerAttack => CurrentCharacterInfo?.CanSpamPowerAttack ?? false;

        /// <summary>
        /// Overridable ids for states a hero may replace with one of its own, numbered from
        /// PlayerState.Custom; IsAttackState, IsInSpecialAttack and the grab-stop checks read them.
        /// </summary>
        protected virtual byte PowerAttackState => (byte)PlayerState.PowerAttack;
        protected virtual byte SpecialAttackState => (byte)PlayerState.SpecialAttack;
        protected virtual byte GrabAbortState => (byte)PlayerState.GrabAbort;
        protected virtual PlayerState GrabAttackState => PlayerState.Throw;
        protected virtual byte ParryState => (byte)PlayerState.Parry;

        // The grab holds on into the throw (or the grab's attack), which needs the victim still held.
        public virtual bool ShouldStopGrabInDestructor => _fsm.NextState != (byte)PlayerState.Throw && _fsm.NextState != (byte)GrabAttackState;
        /// <summary>
        /// The air grab keeps its victim only into the air throw; any other next state lets the
        /// grab go.
        /// </summary>
        public virtual bool ShouldStopAirGrabInDestructor => _fsm.NextState != (byte)PlayerState.AirThrow;

        /// <summary>Time since the hero took the block pose (the block states count it).</summary>
        protected float _blockStartTimer;

        /// <summary>A hit taken in the block pose within the block-parry window of its start is parried.</summary>
        protected override bool IsSuccessfulParry => _fsm.IsInState((byte)PlayerState.Block) && _blockStartTimer <= GameSettings.Singleton.BlockParryWindowDuration.Get(GameInfo.Singleton.DifficultySetting);
        /// <summary>
        /// Any hit in the block state counts as blocked, and inside the window the parry test holds
        /// as well. With a 0.2 s window, a hit 0.15 s into the block satisfies both tests, while
        /// one at 0.3 s satisfies only this one.
        /// </summary>
        protected override bool IsSuccessfulBlock => _fsm.IsInState((byte)PlayerState.Block);

        /// <summary>The player's state ids under the names the attack code uses.</summary>
        protected enum StateType
        {
            Idle = PlayerState.Idle,
            JumpTakeOff = PlayerState.Jump,
            /// <summary>
            /// JumpFall and Fall share the id of PlayerState.Fall, so they are one state under two
            /// names.
            /// </summary>
            JumpFall = PlayerState.Fall,
            Fall = PlayerState.Fall,
            Land = PlayerState.Land,
            AttackRising = PlayerState.AttackRising,
            AttackLauncher = PlayerState.Launcher,
            AttackTackle = PlayerState.Tackle,
            AttackHeavy = PlayerState.HeavySwingAttack,
            DefensePose = PlayerState.Block,
            Parry = PlayerState.Parry,
            GrabSuccessNormalVictimReaction = PlayerState.Grab,
            GetUpInvincible = PlayerState.GetUp,
            Dead = PlayerState.KO
        }

        #endregion

        #region Health refill and energy

        /// <summary>
        /// Seconds between refill steps, looked up for the current difficulty.
        /// </summary>
        protected virtual float HealthRefillDelay => GameSettings.Singleton.HPRefillTickTime.Get(GameInfo.Singleton.DifficultySetting);

        /// <summary>
        /// Base heroes refill one HP per step; heroes can override the amount.
        /// </summary>
        protected virtual int HealthRefillAmount => 1;

        public int EnergyRegenAmount => GameSettings.Singleton.EnergyRegenCount;

        #endregion

        #region Team swap, passive ability, start

        /// <summary>The enemy a team swap or team help is aimed at, or null.</summary>
        public Enemy TeamSwapTarget { get; set; }

        public Vector2 CurrentPlayerSpawnIDOffset { get; set; } = new Vector2(0f, -80f);

        /// <summary>
        /// A team-up needs a partner object that is not dead.
        /// </summary>
        public bool CanSpecialTeamUp => SecondaryPlayer != null && !SecondaryPlayer.IsDead;

        public bool CanSpecialActivationFreeze => true;

        public bool CanInterruptSpecialAttackAfterHit { get; set; }

        /// <summary>Damage added to the attacks of the partner this hero calls in for a team assist.</summary>
        public float TeamAssistInitiatorAdditionalDamage { get; set; }

        /// <summary>The hero's passive ability: unlocked by a PassiveSkill rank reward in the hero's save record.</summary>
        protected bool IsPassiveUnlocked => _playerInfo?.GetHeroSaveInfo(PlayerIndex)?.GetRankRewardCount(HeroRank.RankReward.PassiveSkill) > 0;

        /// <summary>
        /// The base hero never has a passive ready; heroes with a passive override this.
        /// </summary>
        protected virtual bool IsPassiveAbilityReady => false;

        public bool UsePassiveOnFirstMeleeAttack { get; set; }

        public Color PassiveAbilityCustomFlashColor { get; set; } = Color.White;
        public float PassiveAbilityCustomFlashFadeInDuration { get; set; }
        public float PassiveAbilityCustomFlashFadeOutDuration { get; set; }
        public int PassiveAbilityCustomFlashOpacityStepCount { get; set; }

        public SoundID PassiveAbilityStartSound { get; set; } = new SoundID();
        public SoundID PassiveAbilityAttackSound { get; set; } = new SoundID();
        public SoundID PassiveAbilityExpiredSound { get; set; } = new SoundID();

        /// <summary>True when the FSM is about to enter one of the hero's attack states.</summary>
        protected bool IsNextStateAnAttackState => IsAttackState(_fsm.NextState);

        /// <summary>
        /// Checks the base attack ids first. Any other id is an attack only if it equals the
        /// overridable PowerAttackState or SpecialAttackState. For example, a hero whose power
        /// attack runs in custom state 43 (Custom + 2) gets true from the default branch, since 43
        /// matches no case.
        /// </summary>
        protected virtual bool IsAttackState(byte state)
        {
            switch ((PlayerState)state)
            {
                case PlayerState.Attack:
                case PlayerState.AttackFinisher:
                case PlayerState.AttackRising:
                case PlayerState.Launcher:
                case PlayerState.PowerAttack:
                case PlayerState.SpecialAttack:
                case PlayerState.Tackle:
                case PlayerState.HeavySwingCharging:
                case PlayerState.HeavySwingAttack:
                case PlayerState.AirAttack:
                    return true;
                default:
                    return state == PowerAttackState || state == SpecialAttackState;
            }
        }

        /// <summary>Leaves the wait for the stage: the hero in play starts idle, the other inactive.</summary>
        protected void SelectStartState(bool delayActivation)
        {
            // The object that is not in play goes Inactive whatever delayActivation says; only the
            // hero in play can wait in DelayActivation before Idle.
            if (!IsActivePlayerObject)
                _fsm.ChangeState((byte)PlayerState.Inactive);
            else if (delayActivation)
                _fsm.ChangeState((byte)PlayerState.DelayActivation);
            else
                _fsm.ChangeState((byte)PlayerState.Idle);
        }

        /// <summary>State ids under the names the team code uses.</summary>
        protected enum StateIDs
        {
            Jumping = PlayerState.Jump,
            Falling = PlayerState.Fall
        }

        /// <summary>
        /// A double tap of jump makes a hero that can fly take off.
        /// </summary>
        protected class FlyDoubleTapAction
        {
            private readonly Player _owner;
            private float _timer;

            public FlyDoubleTapAction(Player owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// The window counts down every frame, even without input or control. A jump press
            /// while the window is still open, from a hero that can fly and is not flying, toggles
            /// flight and closes the window; any other press opens it anew. With
            /// ExtraJumpDoubleTapTime 0.3, presses 0.2 s apart take off, while presses 0.4 s apart
            /// only reopen the window. A hero already flying just reopens it, so this method never
            /// ends flight.
            /// </summary>
            public void Tick(float deltaTime, GamePlayerController controller)
            {
                if (_timer > 0f)
                    _timer -= deltaTime;
                // No controller, no control or no fresh jump press: nothing changes apart from the
                // countdown.
                if (controller == null || !_owner.HasControl || !controller.IsJustTriggered(controller.JumpAction))
                    return;
                if (_timer > 0f && !_owner.IsFlying && _owner.CurrentCharacterInfo != null && _owner.CurrentCharacterInfo.Flying)
                {
                    _timer = 0f;
                    _owner.ToggleFlying();
                }
                else
                {
                    _timer = GameSettings.Singleton.ExtraJumpDoubleTapTime;
                }
            }
        }

        protected FlyDoubleTapAction _flyDoubleTapActionInstance;
        /// <summary>
        /// Created on first use, because a field initializer cannot pass this to the constructor.
        /// </summary>
        protected FlyDoubleTapAction _flyDoubleTapAction => _flyDoubleTapActionInstance ??= new FlyDoubleTapAction(this);

        #endregion

        #region States with no piece of their own

        /// <summary>
        /// Registers the hero states in the order of PlayerState, whose values are their FSM ids;
        /// heroes add theirs after (from PlayerStates.Count on).
        /// </summary>
        protected override void AddStates()
        {
            // The position in this list is the id: StateIdle is the sixth call and so state 5,
            // matching PlayerState.Idle. The 41 calls cover 0 to 40, and Count (41) is where a
            // hero's own states start.
            base.AddStates();
            _fsm.AddState(new State(StateWaitForGameToLoad));
            _fsm.AddState(new State(StateCutscene));
            _fsm.AddState(new State(StateLevelCelebration));
            _fsm.AddState(new State(StateInactive));
            _fsm.AddState(new State(StateDelayActivation));
            _fsm.AddState(new State(StateIdle));
            _fsm.AddState(new State(StateWalk));
            _fsm.AddState(new State(StateSprint));
            _fsm.AddState(new State(StateJump));
            _fsm.AddState(new State(StateFall));
            _fsm.AddState(new State(StateLand));
            _fsm.AddState(new State(StateAttack));
            _fsm.AddState(new State(StateAttackFinisher));
            _fsm.AddState(new State(StateAttackRising));
            _fsm.AddState(new State(StateLauncher));
            _fsm.AddState(new State(StatePowerAttack));
            _fsm.AddState(new State(StateSpecialAttack));
            _fsm.AddState(new State(StateTackleAttack));
            _fsm.AddState(new State(StateHeavySwingCharging));
            _fsm.AddState(new State(StateHeavySwingAttack));
            _fsm.AddState(new State(StateGrabAntic));
            _fsm.AddState(new State(StateGrab));
            _fsm.AddState(new State(StateGrabAbort));
            _fsm.AddState(new State(StateThrow));
            _fsm.AddState(new State(StateAirGrabAntic));
            _fsm.AddState(new State(StateAirGrab));
            _fsm.AddState(new State(StateAirGrabAbort));
            _fsm.AddState(new State(StateAirThrow));
            _fsm.AddState(new State(StateHurt));
            _fsm.AddState(new State(StateStagger));
            _fsm.AddState(new State(StateKnockdownFall));
            _fsm.AddState(new State(StateGrabReaction));
            _fsm.AddState(new State(StateThrown));
            _fsm.AddState(new State(StateGetUp));
            _fsm.AddState(new State(StateDodge));
            _fsm.AddState(new State(StateBlock));
            _fsm.AddState(new State(StateParry));
            _fsm.AddState(new State(StateAirAttack));
            _fsm.AddState(new State(StateKO));
            _fsm.AddState(new State(StateFallInHole));
            _fsm.AddState(new State(StateSwapOut));
        }

        /// <summary>
        /// Has only an Enter step: the hero stops attacking, brakes and idles, then stays here
        /// until other code changes the state.
        /// </summary>
        protected virtual void StateLevelCelebration(StateStep stateStep, float deltaTime)
        {
            if (stateStep == StateStep.Enter)
            {
                StopAttack();
                FlyingHelper.StopHorizontalMovement(this, CurrentWalkAcceleration);
                PlayAnimation(IdleAnimName);
            }
        }

        /// <summary>
        /// Goes back to Idle when the get-up animation ends; only the side with authority changes
        /// state.
        /// </summary>
        protected virtual void StateGetUp(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    PlayAnimation(GetUpAnim.ID);
                    break;
                case StateStep.Update:
                    if (Animator.Finished && HasAuthority)
                        _fsm.ChangeState((byte)PlayerState.Idle);
                    break;
                case StateStep.Exit:
                    // Runs on any exit, including when the get-up is cut short, so the knockdown
                    // hit is stopped either way.
                    StopKnockdownHit();
                    break;
            }
        }

        /// <summary>A dash in the input direction (or backwards) during which no hit lands.</summary>
        protected virtual void StateDodge(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // No hit lands during the whole dodge; Exit restores CanBeHurt whichever state
                    // comes next.
                    CanBeHurt = false;
                    _dodgeTimer = 0f;
                    PlayAnimation(CurrentCharacterInfo.DodgeAnim.ID);
                    Vector2 direction = GetDirection();
                    // Without input the dash goes against HorizontalValue. The vector is
                    // normalized, so a diagonal input dashes at the same DodgeSpeed as a straight
                    // one.
                    if (direction == Vector2.Zero)
                        direction = new Vector2(-HorizontalValue, 0f);
                    direction.Normalize();
                    // Only X and Y take the dash; the current Z speed is kept, so a vertical move
                    // carries on.
                    BodyComponent.Displacement.Speed = new Vector3(direction * GameSettings.Singleton.DodgeSpeed, BodyComponent.Displacement.Speed.Z);
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0f, 0f, GravityMaxSpeed);
                    BodyComponent.Displacement.Acceleration = new Vector3(CurrentWalkAcceleration, CurrentWalkAcceleration, GravityAcceleration);
                    break;
                case StateStep.Update:
                    // Counts the time spent in the dodge for IsPerfectDodge: with a 0.1 s window,
                    // a hit checked at 0.05 s is perfect and one at 0.15 s is not.
                    _dodgeTimer += deltaTime;
                    if (Animator.Finished && HasAuthority)
                        _fsm.ChangeState((byte)PlayerState.Idle);
                    break;
                case StateStep.Exit:
                    CanBeHurt = true;
                    break;
            }
        }

        private float _dodgeTimer;

        /// <summary>A dodge is perfect within the first DodgePerfectWindowDuration seconds of the dodge state.</summary>
        protected bool IsPerfectDodge => _fsm.IsInState((byte)PlayerState.Dodge) && _dodgeTimer <= GameSettings.Singleton.DodgePerfectWindowDuration;

        /// <summary>Holds the block while the defense button is held.</summary>
        public virtual void StateBlock(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    FlyingHelper.StopHorizontalMovement(this, CurrentWalkAcceleration);
                    // Uses the block start animation when one is set, otherwise goes straight to
                    // the loop.
                    PlayAnimation(CurrentCharacterInfo.BlockStartAnim.IsEmpty ? CurrentCharacterInfo.BlockLoopAnim.ID : CurrentCharacterInfo.BlockStartAnim.ID);
                    // Restarts the parry window on every entry into the block.
                    _blockStartTimer = 0f;
                    break;
                case StateStep.Update:
                    _blockStartTimer += deltaTime;
                    // Only a finished start animation hands over to the loop; checking its name
                    // keeps a finished loop from being replayed here.
                    if (Animator.Finished && Animator.CurrentAnimationName == CurrentCharacterInfo.BlockStartAnim.ID)
                        PlayAnimation(CurrentCharacterInfo.BlockLoopAnim.ID);
                    // Releasing the defense button ends the block; Exit then plays the end
                    // animation when one is set.
                    if (HasAuthority && !IsTriggered(Controller.DodgeBlockParryAction))
                        _fsm.ChangeState((byte)PlayerState.Idle);
                    break;
                case StateStep.Exit:
                    if (!CurrentCharacterInfo.BlockEndAnim.IsEmpty)
                        PlayAnimation(CurrentCharacterInfo.BlockEndAnim.ID);
                    break;
            }
        }

        /// <summary>
        /// Plays the parry animation in place and returns to Idle when it ends; this state has no
        /// Exit step.
        /// </summary>
        protected virtual void StateParry(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    FlyingHelper.StopHorizontalMovement(this, CurrentWalkAcceleration);
                    PlayAnimation(CurrentCharacterInfo.ParryAnim.ID);
                    break;
                case StateStep.Update:
                    if (Animator.Finished && HasAuthority)
                        _fsm.ChangeState((byte)PlayerState.Idle);
                    break;
            }
        }

        protected virtual void StateAirAttack(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // The air attack starts on entry, with normal homing.
                    StartAttack(GetAirAttack(), false, HomingDataType.Normal);
                    break;
                case StateStep.Update:
                    // A finished attack ends in Land on the ground or Fall in the air; touching
                    // the ground before it finishes cuts straight to Land.
                    if (UpdateAttack(deltaTime) && HasAuthority)
                        _fsm.ChangeState((byte)(IsOnGround ? PlayerState.Land : PlayerState.Fall));
                    else if (IsOnGround && HasAuthority)
                        _fsm.ChangeState((byte)PlayerState.Land);
                    break;
                case StateStep.Exit:
                    StopAttack(IsNextStateAnAttackState);
                    break;
            }
        }

        protected virtual void StateKO(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    StopAttack();
                    // The hero cannot be hurt while KO; Exit restores it.
                    CanBeHurt = false;
                    PlayAnimation(KOAnim.ID);
                    break;
                case StateStep.Update:
                    // _deathCompleted is only set here, never cleared, so once the animation has
                    // finished the handover check runs on every update.
                    if (Animator.Finished)
                        _deathCompleted = true;
                    // Once knocked out, the hero in play leaves it to a partner still standing.
                    if (_deathCompleted && HasAuthority && IsActivePlayerObject && HeroReadyForTeamSwapOrHelp((PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit))
                    {
                        // The partner index wraps: with HeroLimit 2 and CurrentHeroIndex 1 it is
                        // (1 + 1) % 2 = 0. If that hero is not ready, the knocked-out hero stays
                        // in this state and checks again on the next update.
                        SwitchHero((PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit, false, TeamHelp.DeadHero);
                        // After handing over, this object leaves KO for Inactive.
                        _fsm.ChangeState((byte)PlayerState.Inactive);
                    }
                    break;
                case StateStep.Exit:
                    CanBeHurt = true;
                    break;
            }
        }

        /// <summary>Falling in a hole costs HP; the hero comes back at its climb out position.</summary>
        protected virtual void StateFallInHole(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    StopAttack();
                    AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.FallInHoleSound);
                    // Damage is applied once on entry and the stored amount is zeroed, so a later
                    // fall starts from zero unless something sets the amount again.
                    if (_fallInHoleDamage > 0)
                        HurtDirect(_fallInHoleDamage);
                    _fallInHoleDamage = 0;
                    break;
                case StateStep.Update:
                    if (HasAuthority)
                    {
                        // On the first update with authority: a fall that killed the hero goes to
                        // KO; otherwise the hero is moved to its climb out position and falls from
                        // there.
                        if (IsDead)
                            _fsm.ChangeState((byte)PlayerState.KO);
                        else
                        {
                            TeleportToClimbOutPosition(false);
                            _fsm.ChangeState((byte)PlayerState.Fall);
                        }
                    }
                    break;
            }
        }

        // What the hero was doing when it swapped out; its partner picks its first state from it.
        public bool WasAttackingBeforeSwap { get; private set; }
        public bool WasInAirBeforeSwap { get; private set; }
        public bool WasJumpingBeforeSwap { get; private set; }
        public bool WasSpritingBeforeSwap { get; private set; }
        public bool WasWalkingBeforeSwap { get; private set; }
        public bool WasIdleBeforeSwap { get; private set; }

        /// <summary>The hero leaves play for its partner and waits inactive.</summary>
        protected virtual void StateSwapOut(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // On Enter, PreviousState is the state just left, which is what the flags
                    // record.
                    byte previousState = _fsm.PreviousState;
                    WasAttackingBeforeSwap = IsAttackState(previousState);
                    // Being airborne is read from the ground check, not from the previous state,
                    // so it also covers falls and air attacks.
                    WasInAirBeforeSwap = !IsOnGround;
                    WasJumpingBeforeSwap = previousState == (byte)PlayerState.Jump;
                    WasSpritingBeforeSwap = previousState == (byte)PlayerState.Sprint;
                    WasWalkingBeforeSwap = previousState == (byte)PlayerState.Walk;
                    WasIdleBeforeSwap = previousState == (byte)PlayerState.Idle;
                    // The attack is stopped only after the flags are taken; the flags read the
                    // state id, not the attack.
                    StopAttack();
                    break;
                case StateStep.Update:
                    // SwapOut lasts one update before Inactive.
                    if (HasAuthority)
                        _fsm.ChangeState((byte)PlayerState.Inactive);
                    break;
            }
        }

        #endregion

        #region Input and state fields

        private float[] _actionBackBuffersStore;
        /// <summary>Sized by ActionBackBufferCount, which heroes with buffers of their own raise (made on first use: a field initializer can't ask the override).</summary>
        protected float[] _actionBackBuffers => _actionBackBuffersStore ??= new float[ActionBackBufferCount];
        /// <summary>
        /// Double-tap and flick timing for the sprint input.
        /// </summary>
        protected readonly PlayerSprint _sprint = new PlayerSprint();
        protected ICutsceneController _currentCutscene;
        protected RoomExit _currentRoomExit;
        protected int _roomExitStep;
        protected float _roomExitStartTimer;
        protected Vector2 _roomExitTarget;
        protected Character _grabAbortTarget;
        protected int _currentAttackStep;
        protected int _currentPowerAttackStep;
        protected AttackMovementType _attackMovementState;
        protected SwapActionSettings _currentTeamSwapSettings;
        protected Vector2 _playerBotDir;
        protected Vector2 _initialInputDir;
        protected bool _isWaitingToReleaseInputDir;
        protected bool _lastMovementFlip;
        protected PlayerState _nextState;
        /// <summary>
        /// Starts at Null (255), meaning no state has been saved yet.
        /// </summary>
        protected byte _stateBeforeDeactivated = (byte)PlayerState.Null;
        protected float _delayActivationTimer;
        protected bool _spawnDroppingIn;
        protected bool _deathCompleted;
        protected bool _cutsceneHidden;
        protected float _crushedTimer;
        protected float _inCombatTimer;
        protected float _timeSinceLastAttack;
        protected float _climbOutRepositionDelay;
        protected Vector3 _climbOutPos;
        protected int _fallInHoleDamage;
        protected bool _moveLanded;
        protected float _jumpStartZ;
        protected bool _shouldCelebrate;
        protected bool _shouldCelebrateWithVO;
        protected int _oldEnergy = -1;
        protected int _oldAmmo = -1;

        // Buttons held
        protected float _attackButtonHoldTimer;
        protected bool _attackButtonForceReleaseHold;
        protected float _powerAttackButtonHoldTimer;
        protected bool _powerAttackButtonForceReleaseHold;
        protected bool _heldAttackShouldUnleash;
        protected bool _heldAttackNoManualRelease;
        protected bool _isHeavySwingFullyCharged;
        protected bool _forceHeavyAttackFullyCharged;
        protected float _heroSwapCancelIntoPowerAttackWindow = -1f;
        protected bool _heroSwapAttacked;
        protected bool _throwWasPowerThrow;

        // Jumps
        protected bool _isDoubleJump;
        protected bool _isSuperJump;
        protected bool _isSprintJump;
        protected bool _isJumpHeld;
        protected float _extraJumpDoubleTapTimer;

        // Grab reaction
        protected float _grabReactionDuration;
        protected float _grabReactionDurationTimeRemoved;
        protected float _grabReactionDurationMaxTimeRemoved;
        protected float _grabReactionAlternateAnimTimer = 9999;
        protected float _grabReactionButtonTimer;

        /// <summary>The button prompt drawn over a hero held in a grab it may break: its first object
        /// is the button. Its layout is editor content that is not here, so it is a blank menu with a
        /// blank button.</summary>
        private readonly global::Paris.Engine.Menu.GameMenu _grabReactionHUD = CreateGrabReactionHUD();

        /// <summary>
        /// Static so the field initializer above can call it; an instance field initializer cannot
        /// use instance members.
        /// </summary>
        private static global::Paris.Engine.Menu.GameMenu CreateGrabReactionHUD()
        {
            var menu = global::Paris.Engine.Menu.GameMenu.CreateBlank();
            menu.GetMenuObjectByName("Button");
            return menu;
        }
        protected float _grabRecoveryTimer;
        protected float _recurringDamageDelay;
        protected float _recurringDamageTimer;
        protected int _recurringDamageCount;
        protected int? _recurringDamageHitsBeforeCleared;
        protected readonly List<GameObject2d> _groundImpactTargets = new List<GameObject2d>();

        // Special attack and team up
        protected bool _specialIsHeld;
        protected bool _specialWasHeld;
        protected bool _specialWasAlreadyReleased;
        protected float _specialHoldTimer;
        protected bool _isSpecialReadyForTeamUp;
        protected bool _hasSpecialTeamUpBonus;
        protected readonly List<byte> _specialTeamUpWaitingIDs = new List<byte>();
        protected readonly List<byte> _specialTeamUpActivatedIDs = new List<byte>();
        protected bool _specialActivationFreezeFrameRequested;
        protected bool _specialActivationFreezeFrameInitiated;
        protected bool _specialActivationFreezeFrameActive;
        protected bool _specialActivationCanHoldFrame;
        protected float _specialActivationFreezeFrameTimer;
        protected FX _specialSparkFX;

        // Team swap
        protected float _teamSwapTargetTimer;

        // Player ID display and swap effects
        protected float _spawnIDShowTimer;
        protected float _lastShowPlayerIDTime;
        private const float PLAYER_SPAWN_ID_FADE_DURATION = 0.5f;
        protected Animator2d _playerSpawnIDAnim = new Animator2d();
        protected Animator2d _specialHUDAnimator = new Animator2d();
        protected Animator2d _swapInFX = new Animator2d();
        protected float _swapInRenderPriority;
        protected Trail _heroSwapTrail = new Trail();
        protected int _silhouettePaletteID;

        // Flashes
        protected TintedFlashAnimation _spawnOutFlash = new TintedFlashAnimation();
        protected TintedFlashAnimation _specialPressFlash = new TintedFlashAnimation();
        protected TintedFlashAnimation _specialTeamReadyFlash = new TintedFlashAnimation();
        protected TintedFlashAnimation _passiveAbilityFlashingAnimation = new TintedFlashAnimation();

        public TintedFlashAnimation SpecialSoloActivatedFlash { get; set; } = new TintedFlashAnimation();
        public TintedFlashAnimation SpecialTeamActivatedFlash { get; set; } = new TintedFlashAnimation();

        #endregion

        protected PlayerReplication ReplicationPlayer => _replication;

        /// <summary>The slots and attack tokens of the enemies around this player.</summary>
        public CombatRing CombatRing => _combatRing ??= new CombatRing(this);

        /// <summary>The input of this player (the actions its buttons are mapped to).</summary>
        private readonly GamePlayerController _noController = new GamePlayerController();

        /// <summary>The player's controller (its player info's); one with nothing held while the hero has no player.</summary>
        public GamePlayerController Controller => _playerInfo?.Controller as GamePlayerController ?? _noController;

        /// <summary>
        /// A plain flag; nothing in this accessor starts or stops flight movement.
        /// </summary>
        public bool IsFlying
        {
            get => _isFlying;
            set => _isFlying = value;
        }

        public float FlightFloorOffset => GameSettings.Singleton.FlightFloorOffset;

        /// <summary>
        /// Stagger counts as hurt, and GetUp counts as still knocked down.
        /// </summary>
        public override bool IsInStateHurt => _fsm.IsInState((byte)PlayerState.Hurt) || _fsm.IsInState((byte)PlayerState.Stagger);
        public override bool IsInStateKO => _fsm.IsInState((byte)PlayerState.KO);
        public override bool IsInStateKnockdown => _fsm.IsInState((byte)PlayerState.KnockdownFall) || _fsm.IsInState((byte)PlayerState.GetUp);
        public override bool IsInStateThrown => _fsm.IsInState((byte)PlayerState.Thrown);
        public override bool IsJumping => _fsm.IsInState((byte)PlayerState.Jump);

        /// <summary>
        /// All three go through the Controller property, so they can be called before a player is
        /// bound.
        /// </summary>
        public bool IsTriggered(int action)
        {
            return Controller.IsTriggered(action);
        }

        public bool IsJustTriggered(int action)
        {
            return Controller.IsJustTriggered(action);
        }

        public bool IsReleased(int action)
        {
            return Controller.IsReleased(action);
        }
    }
}
