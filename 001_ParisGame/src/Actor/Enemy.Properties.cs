/*
 * Holds the tunable data and per-instance state of Enemy: editor-facing auto-properties with
 * defaults, plus protected and private fields that the class's methods read and write. Property
 * and field initializers run whenever an Enemy is constructed, so each instance gets its own
 * lists, handles, IDs and flash animations rather than sharing them. Several initializers read
 * GameSettings.Singleton, so it has to exist before the first enemy is built. No methods are
 * declared here; these members are the state the class's behaviour works on.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.FSM;
using Paris.Engine.Attributes;
using Paris.Engine.Data;
using Paris.Engine.Effects;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Graphics.Shaders;
using Paris.Engine.Types;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Game.Effects;
using Paris.Game.System.Attacks;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Paris.Game.Actor
{
    public partial class Enemy : NonPlayerCharacter, ICameraBlockWaveObject, IFlying
    {
        #region Variables
        /// <summary>
        /// A protected instance field rather than a const, so a derived enemy type may assign its
        /// own value per instance; each enemy starts at 0.2.
        /// </summary>
        protected float SEEK_FAILURE_TIMEOUT = 0.2f;

        /// <summary>
        /// Private to Enemy and built with its default constructor, so each enemy holds its own
        /// spawn sequence ID instead of sharing one, and subclasses cannot reach it directly.
        /// </summary>
        private SpawnSequenceID _spawnSequenceID = new SpawnSequenceID();
        

        //Flying/Spawn
        protected FSM _fsmSpawnSequence = new FSM();
        //Internal variables
        protected Vector3 _rangeDir = Vector3.One;
        /// <summary>
        /// Starts at Vector3.Zero and holds a real start position only after some method assigns
        /// it, so reading it earlier yields the origin.
        /// </summary>
        protected Vector3 _diveAttackStartPos = Vector3.Zero;

        /// <summary>
        /// Both state fields are bytes and both start at 7; as bytes they hold only 0 to 255, so
        /// any state value assigned to them must fit that range.
        /// </summary>
        protected byte _stateToReturnToOnHurtEnd = 7;
        /// <summary>
        /// Kept apart from the hurt-return state so the two can take different values after
        /// construction, even though both begin the same.
        /// </summary>
        protected byte _moveToStartActionNextState = 7;
        /// <summary>
        /// One list per enemy, created empty at construction; entries are bytes, so each stored
        /// value must lie within 0 to 255, and nothing in the declaration bounds its length.
        /// </summary>
        protected List<byte> _strafeTargetHistory = new List<byte>();
        /// <summary>
        /// Allocated once per enemy and reused: whatever a method adds stays until the list is
        /// cleared, so code that fills it must clear it first or it will also see earlier choices.
        /// </summary>
        protected List<EnemyAttackChoice> _tempAttackChoices = new List<EnemyAttackChoice>();
        #endregion Variables

        #region Properties
        /// <summary>
        /// Category and Description come from System.ComponentModel and only carry metadata such as
        /// a grouping and help text; the initializer gives each enemy its own empty list, but the
        /// public setter can replace it with any list, including null.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("")]
        public List<EnemyAttackSettings> MeleeAttacks
        {
            get;
            set;
        } = new List<EnemyAttackSettings>();

        /// <summary>
        /// A separate list from MeleeAttacks with the same defaulting: empty per instance,
        /// replaceable through the public setter.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("")]
        public List<EnemyAttackSettings> RangedAttacks
        {
            get;
            set;
        } = new List<EnemyAttackSettings>();

        /// <summary>
        /// Readable by anyone but writable only inside Enemy and its subclasses; every enemy starts
        /// active, and unlike the tuning properties around it this one carries no
        /// GameObjectAttributes.
        /// </summary>
        public bool IsActiveInWave
        {
            get;
            protected set;
        } = true;

        /// <summary>
        /// The body attack of an enemy, use this if you need the player to always be damaged when running into an enemy.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("The body attack of an enemy, use this if you need the player to always be damaged when running into an enemy.")]
        public DerivedAttackID<MeleeAttackStats> BodyAttack
        {
            // BodyAttack, ThrowAttack and GrabMultiHitAttack all default to a parameterless
            // DerivedAttackID, so none holds a specific attack until data assigns one.
            get;
            set;
        } = new DerivedAttackID<MeleeAttackStats>();

        /// <summary>
        /// The throw attack for the enemy, used after the Grab attack is complete.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("The throw attack for the enemy, used after the Grab attack is complete.")]
        public DerivedAttackID<MeleeAttackStats> ThrowAttack
        {
            get;
            set;
        } = new DerivedAttackID<MeleeAttackStats>();

        /// <summary>
        /// If this is set, its used when grabbing the player to hit them repeatedly depending on the Attacks MultiHitCount * MutliHitDelay.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("If this is set, its used when grabbing the player to hit them repeatedly depending on the Attacks MultiHitCount * MutliHitDelay.")]
        public DerivedAttackID<MeleeAttackStats> GrabMultiHitAttack
        {
            get;
            set;
        } = new DerivedAttackID<MeleeAttackStats>();

        /// <summary>
        /// Read as a probability, 0.3 means about three attempts in ten; the setter does no
        /// clamping, so values outside 0 to 1 are stored as given.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Attacks")]
        public float TryMeleeWhenAtRangeChance
        {
            get;
            set;
        } = 0.3f;

        /// <summary>
        /// An int, unlike the float ChargeMinimumDistance of 128; with both defaults, a target 130
        /// units away is past the charge minimum but still inside the 132 range-attack minimum.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Attacks")]
        public int RangeAttackMinimumDistance
        {
            get;
            set;
        } = 132;
        
        /// <summary>
        /// The default knockdown type is named by the string "Horizontal_Near"; the compiler does
        /// not check that string, so it must stay in step with the name that knockdown type is
        /// known by.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Does this character take all hits as if they have armor? Useful for heavily armored vehicles or characters that shouldn't have knockdown/hurt reactions/etc.")]
        public KnockdownTypeID KOKnockdownDefault
        {
            get;
            set;
        } = new KnockdownTypeID("Horizontal_Near");

        /// <summary>
        /// The default bounds span a full second, 0.5 to 1.5, a wider spread than
        /// DistanceCheckTime's 0.5 to 1.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Random time in between attack logic.")]
        public Range AttackSelectionDelay
        {
            get;
            set;
        } = new Range(0.5f, 1.5f);

        /// <summary>
        /// Has no GameObjectAttributes, Category or Description, unlike MeleeAttacks and
        /// RangedAttacks, but follows the same pattern of an empty per-instance list that the
        /// public setter can replace.
        /// </summary>
        public List<EnemyAttackGroupSettings> AttackGroups
        {
            get;
            set;
        } = new List<EnemyAttackGroupSettings>();

        #region AI#1
        /// <summary>
        /// Integer weights for normal and grab attacks, both defaulting to 1; under proportional
        /// weighting equal values give each an even share, while 3 against 1 would pick the normal
        /// attack three times in four.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Enemy - AI")]
        [Description("Weight of the Normal attack when selecting the next attack to do.")]
        public int WeightAttack
        {
            get;
            set;
        } = 1;

        [GameObjectAttributes()]
        [Category("Enemy - AI")]
        [Description("Weight of the Grab attack when selecting the next attack to do.")]
        public int WeightGrab
        {
            get;
            set;
        } = 1;

        /// <summary>
        /// Unlike the surrounding properties it carries no attributes; the default is 2.0.
        /// </summary>
        public float GrabDuration
        {
            get;
            set;
        } = 2.0f;

        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("Can the player press the team swap button to break the grab?")]
        public bool GrabAllowsButtonReaction
        {
            get;
            set;
        } = true;

        /// <summary>
        /// Both knockdown flags default to true, so an enemy opts out of each behaviour one by one
        /// rather than opting in.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Allow knock down to bounce more than once before getting up.")]
        public bool CanKnockdownBounce
        {
            get;
            set;
        } = true;

        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Allow knock down when KO'd")]
        public bool CanKnockdownOnKO
        {
            get;
            set;
        } = true;

        /// <summary>
        /// A default of 300 on Z, the same axis on which StaggerVFXOffset and
        /// DefaultStatusEffectLinkOffset put their largest component.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Initial Z impulse for KO Falling")]
        public float KOFallImpulseZ
        {
            get;
            set;
        } = 300;

        /// <summary>
        /// An int with a default of 1, so enemies that don't set it give the smallest positive
        /// score.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Reward")]
        [Description("Score given to the player(s) as reward when KO'ed.")]
        public int ScoreReward
        {
            get;
            set;
        } = 1;

        /// <summary>
        /// A single float rather than a Range like the roaming timings, so this value carries no
        /// built-in spread.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Enemy - AI")]
        [Description("Time between the end of knockdown/thrown/slammed/slip/wallsplat and getting up, during which Down is played.")]
        public float GetUpDelay
        {
            get;
            set;
        } = 0.4f;

        /// <summary>
        /// DifficultyFloat takes three values, here 2, 1 and 0; where the third applies there is no
        /// initial delay at all. Every DifficultyFloat default in this class decreases from first
        /// value to third.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Enemy - AI")]
        [Description("Set the first time an enemy enters combat (ex.: reaches combat ring slot). Delay (in sec) before the enemy can request an attack token.")]
        public DifficultyFloat AttackCooldownInitial
        {
            get;
            set;
        } = new DifficultyFloat(2, 1, 0);

        /// <summary>
        /// Each of its three values is one second more than the matching value of
        /// AttackCooldownInitial (3 against 2, 2 against 1, 1 against 0), so every later cooldown
        /// exceeds the first-entry delay at the same setting.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Enemy - AI")]
        [Description("Delay (in sec) before the enemy can request another attack token.")]
        public DifficultyFloat AttackCooldown
        {
            get;
            set;
        } = new DifficultyFloat(3, 2, 1);

        /// <summary>
        /// Shares AttackCooldown's 3, 2, 1 defaults but is a separate property, so tuning one
        /// leaves the other unchanged.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Enemy - AI")]
        [Description("Delay (in sec) before the enemy can try another quick ranged attack.")]
        public DifficultyFloat AttackQuickRangedCheckInterval
        {
            get;
            set;
        } = new DifficultyFloat(3, 2, 1);

        /// <summary>
        /// A single float of 1.0 rather than a Range, so the turn wait has no spread by default.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Enemy - AI")]
        [Description("Time to wait when the enemy wants to turn around and face its target.")]
        public float WaitToTurnDuration
        {
            get;
            set;
        } = 1.0f;

        /// <summary>
        /// ConditionalProperty names a static member by its fully qualified name inside a string,
        /// so renaming or moving StaticIsFlyingType is not caught by the compiler; the same string
        /// gates each flying property that follows.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("Delay to get back into flying position when getting up")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticIsFlyingType", false, nameof(FlyingRecoverDelay))]
        public Range FlyingRecoverDelay
        {
            get;
            set;
        } = new Range(0.3f, 1.5f);

        /// <summary>
        /// Defaults to true, so a flying-capable enemy starts in the air unless data clears it.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("Start initially flying?")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticIsFlyingType", false, nameof(StartFlying))]
        public bool StartFlying
        {
            get;
            set;
        } = true;

        /// <summary>
        /// Both bounds are 0.5, so this default has no spread, unlike SwitchFlyingToTargetDelay's
        /// 0.3 to 3.0 below.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("Delay before matching the target's flying lane at start.")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticIsFlyingType", false, nameof(SwitchFlyingToTargetDelayInitial))]
        public Range SwitchFlyingToTargetDelayInitial
        {
            get;
            set;
        } = new Range(0.5f, 0.5f);

        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("Delay before matching the target's flying lane.")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticIsFlyingType", false, nameof(SwitchFlyingToTargetDelay))]
        public Range SwitchFlyingToTargetDelay
        {
            get;
            set;
        } = new Range(0.3f, 3.0f);

        /// <summary>
        /// A float cap of 420 with no Description, gated by the same flying check as the other
        /// flying properties; it is larger than the 300 KOFallImpulseZ default.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Attacks")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticIsFlyingType", false, nameof(DiveAttackVerticalMaxSpeed))]
        public float DiveAttackVerticalMaxSpeed
        {
            get;
            set;
        } = 420;

        /// <summary>
        /// The strafe settings form one group with no ConditionalProperty gate, so they show
        /// regardless of enemy type.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("How long to remember past targets.")]
        public float StrafeAttackRememberDuration
        {
            get;
            set;
        } = 1;

        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("How long to remember past targets.")]
        public float StrafeAttackMoveSpeed
        {
            get;
            set;
        } = 0.5f;

        /// <summary>
        /// The default of 10 is ten times StrafeAttackRememberDuration's default of 1.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("Max duration to strafe attack (if projectile doesn't stop sooner).")]
        public float StrafeMaxDuration
        {
            get;
            set;
        } = 10;

        /// <summary>
        /// Gated by StaticCanCharge like ChargeStopDelay and ChargeMinimumDistance; 45 degrees sits
        /// halfway between straight ahead and fully sideways.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("Maximum diagonal charge angle from straight-ahead, in degrees.")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticCanCharge", false, nameof(ChargeMaxAngle))]
        public float ChargeMaxAngle
        {
            get;
            set;
        } = 45.0f;

        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("Time it takes to stop after passing the player when charging.")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticCanCharge", false, nameof(ChargeStopDelay))]
        public float ChargeStopDelay
        {
            get;
            set;
        } = 0.5f;

        /// <summary>
        /// Has an empty Description; the float default of 128 is four less than the int
        /// RangeAttackMinimumDistance of 132.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Attacks")]
        [Description("")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticCanCharge", false, nameof(ChargeMinimumDistance))]
        public float ChargeMinimumDistance
        {
            get;
            set;
        } = 128.0f;

        /// <summary>
        /// Block tuning is gated by StaticCanBlock; the timer is a float defaulting to 1 while the
        /// distance below is an int defaulting to 100.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Time before attempting to block an eventual attack.")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticCanBlock", false, nameof(BlockPreventiveTimer))]
        public float BlockPreventiveTimer
        {
            get;
            set;
        } = 1;

        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Maximum distance with target to block an eventual attack.")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticCanBlock", false, nameof(BlockPreventiveMaxDistance))]
        public int BlockPreventiveMaxDistance
        {
            get;
            set;
        } = 100;

        #endregion AI#1

        #region AI#2
        /// <summary>
        /// The 0.3 default matches MaxBlockCounterDelay's but is an independent property, while
        /// ReactionCooldown's 1.5 is five times longer.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Enemy - Reaction")]
        [Description("Attack cooldown after a grudge attack.")]
        public float GrudgeAttackCooldown
        {
            get;
            set;
        } = 0.3f;

        /// <summary>
        /// MultiplayerInt takes four values, here 3, 3, 2 and 2; they never increase from first to
        /// fourth, so the later slots need fewer hits.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Enemy - Reaction")]
        [Description("Number of received hits to hold a grudge and do grenade or kick reaction (non-enraged)")]
        public MultiplayerInt GrudgeHitCountNormal
        {
            get;
            set;
        } = new MultiplayerInt(3, 3, 2, 2);

        /// <summary>
        /// Four MultiplayerFloat values of 5, 5, 5 and 4; only the last slot differs, shortening
        /// the window by one.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Enemy - Reaction")]
        [Description("How long to hold a grudge and remember to do the hurt reaction (non-enraged)")]
        public MultiplayerFloat GrudgeRememberDurationNormal
        {
            get;
            set;
        } = new MultiplayerFloat(5, 5, 5, 4);

        [GameObjectAttributes()]
        [Category("Enemy - Reaction")]
        [Description("Maximum delay between block and block counter attack")]
        public float MaxBlockCounterDelay
        {
            get;
            set;
        } = 0.3f;

        [GameObjectAttributes()]
        [Category("Enemy - Reaction")]
        [Description("Cooldown for reactions (Grudge and Proximity)")]
        public float ReactionCooldown
        {
            get;
            set;
        } = 1.5f;

    #endregion AI#2

        /// <summary>
        /// Its three values, 0.5, 0.3 and 0.15, are each far below AttackCooldown's matching 3, 2
        /// and 1.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Reduced delay (in sec) before the enemy can request another action, if they get interrupted.")]
        public DifficultyFloat ActionInterruptCooldown
        {
            get;
            set;
        } = new DifficultyFloat(0.5f, 0.3f, 0.15f);

        /// <summary>
        /// Uses PropertyScope.Level, as do SpawnSequences and SpawnSequenceAttackID, while most
        /// other properties here use the parameterless GameObjectAttributes; the handle starts
        /// default-constructed.
        /// </summary>
        [GameObjectAttributes(GameObjectAttributes.PropertyScope.Level)]
        [Category("Enemy")]
        [Description("")]
        public GameObjectHandle SpawnerHandle
        {
            get;
            set;
        } = new GameObjectHandle();

        /// <summary>
        /// Starts as an empty per-instance list and is kept apart from the private _spawnSequenceID
        /// field.
        /// </summary>
        [GameObjectAttributes(GameObjectAttributes.PropertyScope.Level)]
        [Category("Enemy")]
        [Description("")]
        public List<SpawnSequenceIDForList> SpawnSequences
        {
            get;
            set;
        } = new List<SpawnSequenceIDForList>();

        /// <summary>
        /// Default-constructed, like every AnimationID property in this class.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Enemy")]
        [Description("Animation to play Play custom animation spawn action is triggered.")]
        public AnimationID SpawnSequenceCustomAnimation
        {
            get;
            set;
        } = new AnimationID();

        /// <summary>
        /// Level-scoped and gated by StaticHasAttackInSpawnSequence; it is an EnemyAttackID rather
        /// than the DerivedAttackID type used by BodyAttack and the death attacks.
        /// </summary>
        [GameObjectAttributes(GameObjectAttributes.PropertyScope.Level)]
        [Category("Enemy")]
        [Description("")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticHasAttackInSpawnSequence", false, nameof(SpawnSequenceAttackID))]
        public EnemyAttackID SpawnSequenceAttackID
        {
            get;
            set;
        } = new EnemyAttackID();

        /// <summary>
        /// Gated by StaticCanBeStaggered, whereas StaggerVFXOffset below carries no
        /// ConditionalProperty.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Duration of stagger")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticCanBeStaggered", false, nameof(StaggerDuration))]
        public float StaggerDuration
        {
            get;
            set;
        } = 1.0f;

        /// <summary>
        /// (0, 0, 85) shifts only along Z, 85 units from the enemy position.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Offset from the enemy's position where the Stagger VFX will be shown")]
        public Vector3 StaggerVFXOffset
        {
            get;
            set;
        } = new Vector3(0, 0, 85);

        /// <summary>
        /// 16 is smaller than every other distance default in this class, such as
        /// CloseFrontReadyDist's 64.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("When not overriden, minimum reach to find a combat slot")]
        public float DefaultMinimumCombatReach
        {
            get;
            set;
        } = 16;

        /// <summary>
        /// Empty by default, unlike BurnDetonationAttackID, which is created with a named ID.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Attack to apply if exploding on death.")]
        public DerivedAttackID<MeleeAttackStats> DeathExplosionAttack
        {
            get;
            set;
        } = new DerivedAttackID<MeleeAttackStats>();

        /// <summary>
        /// Unlike the radius and armed-by flags below, it is not gated by StaticCanExplodeOnDeath.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("")]
        public bool DeathExplosionAttackUseBodyAttackBox
        {
            get;
            set;
        } = true;

        /// <summary>
        /// The float default of 72 is larger than the 44 of BurnDetonationDamageRadius.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticCanExplodeOnDeath", false, nameof(DeathExplosionDamageRadius))]
        [Description("Radius if exploding on death")]
        public float DeathExplosionDamageRadius
        {
            get;
            set;
        } = 72.0f;

        /// <summary>
        /// Both armed-by flags default to true, so melee and proximity self-destruct each arm the
        /// explosion unless data clears them.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticCanExplodeOnDeath", false, nameof(DeathExplosionArmedByMelee))]
        [Description("")]
        public bool DeathExplosionArmedByMelee
        {
            get;
            set;
        } = true;

        [GameObjectAttributes()]
        [Category("Combat")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticCanExplodeOnDeath", false, nameof(DeathExplosionArmedByProximitySelfDestruct))]
        [Description("")]
        public bool DeathExplosionArmedByProximitySelfDestruct
        {
            get;
            set;
        } = true;

        [GameObjectAttributes()]
        [Category("Animation")]
        [Description("")]
        public AnimationID DeathExplosionAnimation
        {
            get;
            set;
        } = new AnimationID();

        /// <summary>
        /// Delay 0.5 and radius 80 are both gated by StaticCanProximitySelfDestruct; the 80 radius
        /// exceeds CloseFrontReadyDist's 64.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticCanProximitySelfDestruct", false, nameof(ProximitySelfDestructDetectionDelay))]
        [Description("Delay before self-destruct when standing near this enemy.")]
        public float ProximitySelfDestructDetectionDelay
        {
            get;
            set;
        } = 0.5f;

        [GameObjectAttributes()]
        [Category("Combat")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticCanProximitySelfDestruct", false, nameof(ProximitySelfDestructDetectionRadius))]
        [Description("Delay before self-destruct when standing near this enemy.")]
        public float ProximitySelfDestructDetectionRadius
        {
            get;
            set;
        } = 80;

        [GameObjectAttributes()]
        [Category("Enemy - AI")]
        [Description("Distance from target under which we always face it; -1 for always face target.")]
        public float AlwaysFaceTargetDist
        {
            get;
            set;
        } = 96;

        [GameObjectAttributes()]
        [Category("Enemy - AI")]
        [Description("Range of time to wait between checks to see if this enemy should stay put or move.")]
        public Range DistanceCheckTime
        {
            get;
            set;
        } = new Range(0.5f, 1);

        /// <summary>
        /// Vector3.Zero by default, so an unconfigured enemy gets no extra displacement when
        /// shoulder-thrown.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Displacement to apply when shoulder-thrown.")]
        public Vector3 ThrownDisplacement
        {
            get;
            set;
        } = Vector3.Zero;

        [GameObjectAttributes()]
        [Category("Animation")]
        [Description("")]
        [ConditionalProperty("", false, nameof(IdleAnimFlying))]
        public AnimationID IdleAnimFlying
        {
            get;
            set;
        } = new AnimationID();

        [GameObjectAttributes()]
        [Category("Animation")]
        [Description("")]
        [ConditionalProperty("", false, nameof(RunAnimFlying))]
        public AnimationID RunAnimFlying
        {
            get;
            set;
        } = new AnimationID();

        [GameObjectAttributes()]
        [Category("Animation")]
        [Description("")]
        public AnimationID HeldAnim
        {
            get;
            set;
        } = new AnimationID();

        [GameObjectAttributes()]
        [Category("Animation")]
        [Description("")]
        public AnimationID ThrownAnim
        {
            get;
            set;
        } = new AnimationID();

        [GameObjectAttributes()]
        [Category("Animation")]
        [Description("")]
        public AnimationID BlockAnim
        {
            get;
            set;
        } = new AnimationID();

        [GameObjectAttributes()]
        [Category("Animation")]
        [Description("")]
        public AnimationID BlockAnimFlying
        {
            get;
            set;
        } = new AnimationID();

        [GameObjectAttributes()]
        [Category("Animation")]
        [Description("")]
        public AnimationID GrabReactionPushAwayAnim
        {
            get;
            set;
        } = new AnimationID();

        /// <summary>
        /// (4, 0, 48) puts a small shift on X and most of it on Z, below the 85 on Z used by
        /// StaggerVFXOffset.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Animation")]
        [Description("")]
        public Vector3 DefaultStatusEffectLinkOffset
        {
            get;
            set;
        } = new Vector3(4, 0, 48);

        /// <summary>
        /// An int start maximum of 12, kept separate from any other health value.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Health")]
        [Description("Reinforced armor max HP for this enemy to start with.")]
        public int ReinforcedArmorStartMaxHP
        {
            get;
            set;
        } = 12;

        /// <summary>
        /// Has an empty Description; 64 is half of ChargeMinimumDistance's 128.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("")]
        public float CloseFrontReadyDist
        {
            get;
            set;
        } = 64.0f;

        /// <summary>
        /// The three roaming ranges are per-instance: idle 0.3 to 0.7, minimum walk 0.2 to 0.5, and
        /// the time during attacks 5 to 8, roughly ten times longer.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("When roaming, this is the amount of time the enemy would stay in Idle.")]
        public Range RoamingIdleTime
        {
            get;
            set;
        } = new Range(0.3f, 0.7f);

        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("When roaming, this is the minimum of time to walk.")]
        public Range RoamingMinimumWalkTime
        {
            get;
            set;
        } = new Range(0.2f, 0.5f);

        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("When attacking, this is the amount of time the enemy before enemy starts roaming in between attacks.")]
        public Range RoamingDuringAttackTime
        {
            get;
            set;
        } = new Range(5.0f, 8.0f);

        /// <summary>
        /// The initializer copies GameSettings.Singleton's float when the enemy is constructed, so
        /// later changes to that setting do not reach existing enemies, and GameSettings.Singleton
        /// must be available before any Enemy is created.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Speed factor of movement when faster enemies custom mode is enabled.")]
        public float FasterEnemiesArcadeModifierSpeedFactor
        {
            get;
            set;
        } = GameSettings.Singleton.FasterEnemiesDefaultMoveSpeedFactor;

        /// <summary>
        /// Both bounce impulses are gated by StaticCanBounceBackOnCollisionWithCamera and share 300
        /// as second argument; only the first differs, 150 horizontal against 50 vertical.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Horizontal impulse to apply when sprinting into the sides of the screen.")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticCanBounceBackOnCollisionWithCamera", false, nameof(SprintCameraCollisionHorizontalBounce))]
        public Impulse SprintCameraCollisionHorizontalBounce
        {
            get;
            set;
        } = new Impulse(150, 300);

        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Vertical impulse to apply when sprinting into the sides of the screen.")]
        [ConditionalProperty("Paris.Game.Actor.Enemy.StaticCanBounceBackOnCollisionWithCamera", false, nameof(SprintCameraCollisionVerticalBounce))]
        public Impulse SprintCameraCollisionVerticalBounce
        {
            get;
            set;
        } = new Impulse(50, 300);

        /// <summary>
        /// Created from the name "BurningEnemyDetonation", the only attack ID here with a named
        /// default; the compiler does not check that string.
        /// </summary>
        [GameObjectAttributes]
        [Category("Combat")]
        [Description("AoE attack to apply to surrounding enemies when hitting the ground while burning.")]
        public DerivedAttackID<MeleeAttackStats> BurnDetonationAttackID
        {
            get;
            set;
        } = new DerivedAttackID<MeleeAttackStats>("BurningEnemyDetonation");

        [GameObjectAttributes]
        [Category("Combat")]
        [Description("Radius when detonating while burning.")]
        public float BurnDetonationDamageRadius
        {
            get;
            set;
        } = 44.0f;

        /// <summary>
        /// 0.6 is shorter than BurnDetonationTime's 0.8 below.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Time for the burning VFX to disappear after burn detonation.")]
        public float BurnRecoveryTime
        {
            get;
            set;
        } = 0.6f;

        [GameObjectAttributes()]
        [Category("Combat")]
        [Description("Time until automatic detonation if the burning enemy isn't knocked down.")]
        public float BurnDetonationTime
        {
            get;
            set;
        } = 0.8f;

        /// <summary>
        /// A Vector2, unlike the Vector3 offsets elsewhere here, so it has no Z component; zero
        /// means no offset.
        /// </summary>
        [GameObjectAttributes()]
        [Category("Animation")]
        [Description("Optional offset for the warning icon.")]
        public Vector2 WarningOffset
        {
            get;
            set;
        } = Vector2.Zero;
        #endregion

        #region SpawnSequence
        /// <summary>
        /// Public, without attributes, and starts at Vector3.Zero, so readers get the origin until
        /// a setter runs.
        /// </summary>
        public Vector3 SpawnActionSetPosition
        {
            get;
            set;
        } = Vector3.Zero;
        #endregion SpawnSequence

        /// <summary>
        /// Virtual, so a subclass can override the accessors; the auto-implemented default starts
        /// true for every enemy.
        /// </summary>
        public virtual bool ShouldUpdateFlyingMovement
        {
            get;
            set;
        } = true;

        #region Armored
        /// <summary>
        /// Field initializers run before the constructor body, reading colors and fade durations
        /// from GameSettings.Singleton once per enemy; each of the three lerp flashes pairs a
        /// settings color with Color.Transparent and its own fade-out duration.
        /// </summary>
        private TintedFlashAnimation _armorFlash = TintedFlashAnimation.CreateLerp(TintedFlashMode.Normal
                        , GameSettings.Singleton.ArmorFlashColor
                        , Color.Transparent
                        , 0f
                        , GameSettings.Singleton.ArmorFadeOutDuration
                        , 0f);
        /// <summary>
        /// Reinforced armor uses its own color and fade-out setting, kept apart from the break
        /// flash so each can be tuned on its own.
        /// </summary>
        private TintedFlashAnimation _reinforcedFlash = TintedFlashAnimation.CreateLerp(TintedFlashMode.Normal
                        , GameSettings.Singleton.ReinforcedFlashColor
                        , Color.Transparent
                        , 0f
                        , GameSettings.Singleton.ReinforcedFlashFadeOutDuration
                        , 0f);
        private TintedFlashAnimation _reinforcedBreakFlash = TintedFlashAnimation.CreateLerp(TintedFlashMode.Normal
                        , GameSettings.Singleton.ReinforcedBreakFlashColor
                        , Color.Transparent
                        , 0f
                        , GameSettings.Singleton.ReinforcedBreakFlashFadeOutDuration
                        , 0f);
        /// <summary>
        /// Built with CreateSmoothFlash in AdditiveGlow mode rather than a lerp; the start color
        /// and end color are each passed twice, along with start, blend, hold and end durations
        /// from GameSettings.
        /// </summary>
        private TintedFlashAnimation _burningFlash = TintedFlashAnimation.CreateSmoothFlash(TintedFlashMode.AdditiveGlow
                        , GameSettings.Singleton.BurningFlashStartColor
                        , GameSettings.Singleton.BurningFlashStartColor
                        , GameSettings.Singleton.BurningFlashEndColor
                        , GameSettings.Singleton.BurningFlashEndColor
                        , GameSettings.Singleton.BurningFlashStartDuration
                        , 0
                        , GameSettings.Singleton.BurningFlashBlendDuration
                        , 1
                        , GameSettings.Singleton.BurningFlashHoldDuration
                        , GameSettings.Singleton.BurningFlashEndDuration
                        , 0
                        , 0
                        );
        #endregion Armored

        /// <summary>
        /// One EnemyReplication per enemy, created with the instance and protected so subclasses
        /// can reach it.
        /// </summary>
        protected EnemyReplication _replication = new EnemyReplication();
    }
}
