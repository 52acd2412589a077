/*
 * Drives a boss enemy that is tuned for three encounter variants and moves between a ground lane
 * and a flying lane above pits. HP-ratio windows and a pit look-ahead filter which attacks it may
 * choose. Jump, dive and herald-shift attacks are held back behind a hop, and the end of the hop
 * starts the stored attack. Hazard projectiles are rerouted per encounter: debris and laser-beam
 * shots can arm a timed laser salvo that Tick spawns beam by beam, and cosmic absorptions take
 * free preset spots tracked through a network message. Init must run before Reset, because Reset
 * builds the parry deck from the chance Init selects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Scene;
using Paris.Engine.Types;
using Paris.Game.Attacks;
using Paris.Game.Damage;
using Paris.Game.Data;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Boss actor that also implements ICosmicSurfer and exposes its FSM, itself and two state
    /// bytes through that interface.
    /// </summary>
    public class PossessedSilverSurfer : Boss, ICosmicSurfer
    {
        /// <summary>
        /// The message kind Possessed Silver Surfer sends when it spawns a cosmic absorption.
        /// </summary>
        private static class GameMessageType
        {
            /// <summary>
            /// Network message id taken from the game's message enum. ShootProjectileAttack sends
            /// it with each spawned absorption, and ProcessMessage adds that object to the active
            /// list.
            /// </summary>
            public const int AddActiveCosmicAbsorption = (int)GameNetworkMessageType.SpawnedCosmicAbsorption;
        }

        /// <summary>
        /// Set per instance in the editor. Init picks the parry and block chances from it, and many
        /// methods below branch on it to enable, suppress or swap hazards and movement.
        /// </summary>
        public enum Encounter
        {
            FirstEncounter,
            SecondEncounter,
            FinalEncounter
        }

        /// <summary>
        /// Property-grid category names that group the editable settings below.
        /// </summary>
        protected const string CATEGORY_BOSS_SILVERSURFER = "Boss - Silver Surfer";
        protected const string CATEGORY_BOSS_SILVERSURFER_AIR_ATTACK = "Boss - Silver Surfer - Air Attack";
        protected const string CATEGORY_BOSS_SILVERSURFER_RISING_ATTACK = "Boss - Silver Surfer - Rising Attack";
        protected const string CATEGORY_BOSS_SILVERSURFER_HAZARDS = "Boss - Silver Surfer - Hazards";

        /// <summary>
        /// Number of HP windows in which the herald shift may occur. It sizes both the occurred
        /// flags and the requirement array.
        /// </summary>
        protected const int HERALD_SHIFT_OCCURENCES = 3;

        protected const int ENRAGED_DEBRIS_COUNT = 2;
        /// <summary>
        /// Size of the parry deck. The chance is quantized to tenths, so a chance of 0.2 yields
        /// exactly 2 parries in every 10 draws.
        /// </summary>
        protected const int PARRY_CHANCE_RESOLUTION = 10;

        /// <summary>
        /// Extra FSM states. Their values are cast to EnemyState or byte wherever the FSM is
        /// queried, so they share the byte space of the base states.
        /// </summary>
        protected enum PossessedSilverSurferState
        {
            HeraldShift = 34,
            AttackRisingCoast = 35,
            Custom = 36
        }

        /// <summary>
        /// Extra attack-state indices, read from EnemyAttackSettings.EnemyAttackState.Index.
        /// GetStateByEnemyAttackState maps HeraldShift to the HeraldShift FSM state, and
        /// GetAttackStateNames lists these names.
        /// </summary>
        protected enum PossessedSilverSurferAttackState
        {
            HeraldShift = 9,
            Custom = 10,
        }

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        public EnemyAttackID HeraldShiftAttack { get; set; } = new EnemyAttackID();
        /// <summary>
        /// ID of the herald-shift attack, cached in Init outside editor mode and compared against
        /// candidate attacks in TryGetAttackChoiceModifiers.
        /// </summary>
        private Guid _heraldShiftAttackId;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        [Description("Which of the three encounters this instance relates to.")]
        public Encounter FightEncounter { get; set; }

        /// <summary>
        /// HP windows, copied into _heraldShiftHPRequirements in Init as indices 0 to 2. A window's
        /// flag is set when the herald-shift state starts while HPRatio lies inside it.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        [Description("Boss HP ratio requirements for the first occurrence of the Herald Shift attack.")]
        public Range HeraldShift1HPRequirements { get; set; } = new Range(.401f, .6f);
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        [Description("Boss HP ratio requirements for the second occurrence of the Herald Shift attack.")]
        public Range HeraldShift2HPRequirements { get; set; } = new Range(.201f, .4f);
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        [Description("Boss HP ratio requirements for the third occurrence of the Herald Shift attack.")]
        public Range HeraldShift3HPRequirements { get; set; } = new Range(0f, .2f);

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        public EnemyAttackID RisingAttack { get; set; } = new EnemyAttackID();
        /// <summary>
        /// Settings for the attack that lifts the boss from the ground lane into the air.
        /// StateRoaming chooses it when a lane switch is wanted while grounded.
        /// </summary>
        private EnemyAttackSettings _risingAttackSettings;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        public EnemyAttackID DiveAttack { get; set; } = new EnemyAttackID();
        /// <summary>
        /// Settings for the attack that brings the boss down from the air. StateRoaming and the
        /// rise out of a pit choose it, and TryGetAttackChoiceModifiers rejects it when the
        /// look-ahead point is over a pit.
        /// </summary>
        private EnemyAttackSettings _diveAttackSettings;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        public EnemyAttackID ParryAttack { get; set; } = new EnemyAttackID();
        /// <summary>
        /// Counter-attack started by OnAttackParry after a parry.
        /// </summary>
        private EnemyAttackSettings _parryAttackSettings;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        public EnemyAttackID HeraldBlastAttack { get; set; } = new EnemyAttackID();
        private EnemyAttackSettings _heraldBlastAttackSettings;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        public EnemyAttackID CosmicTargetingAttack { get; set; } = new EnemyAttackID();
        /// <summary>
        /// Chosen with even odds against the dive when the boss flies up out of a pit in
        /// StateGetUp.
        /// </summary>
        private EnemyAttackSettings _cosmicTargetingAttackSettings;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        [Description("Vertical speed to use when rising back up after having been knocked down into a pit.")]
        public float RiseFromPitVerticalSpeed { get; set; } = 100f;

        /// <summary>
        /// Used in StateCharge's action phase as the Z part of the maximum speed while on the
        /// ground lane. Flying uses zero instead.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        [Description("Maximum vertical speed from gravity pull during the charge attack. Must be strictly negative.")]
        public float CosmicTargetingMaxVerticalSpeed { get; set; } = -10f;

        /// <summary>
        /// XY the boss is moved to at the start of StateGetUp when it lies at or below the pit
        /// depth of -768.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        [Description("Where to position the character on the XY plane when rising back up after having been knocked down into a pit.")]
        public Vector2 RiseFromPitPosition { get; set; } = new Vector2(100, 236);

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        [Description("The chance of blocking attacks during the final encounter.")]
        public float BlockIncomingFinalEncounter { get; set; } = 0.5f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        [Description("The chance of parrying a player's combo during the first encounter.")]
        public float ParryFinalComboAttack1stEncounter { get; set; } = 0.2f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        [Description("The chance of parrying a player's combo during the second encounter.")]
        public float ParryFinalComboAttack2ndEncounter { get; set; } = 0.3f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        [Description("The chance of parrying a player's combo during the third encounter.")]
        public float ParryFinalComboAttack3rdEncounter { get; set; } = 0.4f;

        /// <summary>
        /// Copied into _armoredAfterGettingUpTimeLeft at the end of StateGetUp. Tick counts it down
        /// and clears HasArmor once it reaches zero or less. A value of zero or less skips the
        /// armor entirely.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        [Description("A delay to suspend the vulnerability to being knocked down after getting back up. Note that we are still vulnerable to damage during this time.")]
        public float ArmoredAfterGetUpDuration { get; set; } = 0.4f;

        /// <summary>
        /// Horizontal gap kept from the target, on the boss's side of it, when computing where the
        /// jump attack starts. See GetXOffsettedTargetPosition.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        [Description("Offset from the player to start the jump attack from.")]
        private float JumpAttackStartOffsetX { get; set; } = 50f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER)]
        [Description("Offset from the player to start the dive attack from.")]
        private float DiveAttackStartOffsetX { get; set; } = 50f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_AIR_ATTACK)]
        public float AirAttackCoastHorizontalAcceleration { get; set; } = 300f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_AIR_ATTACK)]
        [Description("Vertical speed during the coasting phase of the attack.")]
        public float AirAttackCoastHorizontalSpeed { get; set; } = 300f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_AIR_ATTACK)]
        [Description("Vertical acceleration during the coasting phase of the attack.")]
        public float AirAttackCoastVerticalAcceleration { get; set; } = 200f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_AIR_ATTACK)]
        [Description("Max vertical speed when rising back up during the coasting phase of the attack.")]
        public float AirAttackCoastVerticalMaxSpeed { get; set; } = 300f;

        /// <summary>
        /// Distance ahead, in the facing direction, probed for a pit by ShouldBeFlying,
        /// TryGetAttackChoiceModifiers and RenderDebug. At x 300 facing left it probes x 236.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_AIR_ATTACK)]
        [Description("Offset in X to evaluate if the dive attack won't land in a pit.")]
        public float AirAttackLookAhead { get; set; } = 64f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_RISING_ATTACK)]
        public AnimationID RisingAttackAnim { get; set; } = new AnimationID("Attackrising");

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_RISING_ATTACK)]
        [Description("Height at which the board rises again.")]
        public float RisingAttackPushUpHeightThreshold { get; set; } = 60f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_RISING_ATTACK)]
        [Description("Horizontal speed during the coasting phase of the attack.")]
        public float RisingAttackCoastHorizontalSpeed { get; set; } = 300f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_RISING_ATTACK)]
        [Description("Horizontal acceleration during the coasting phase of the attack.")]
        public float RisingAttackCoastHorizontalAcceleration { get; set; } = 1600f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_RISING_ATTACK)]
        [Description("Vertical acceleration during the coasting phase of the attack.")]
        public float RisingAttackCoastVerticalAcceleration { get; set; } = 200f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_RISING_ATTACK)]
        [Description("Max vertical speed when rising back up during the coasting phase of the attack.")]
        public float RisingAttackCoastVerticalMaxSpeed { get; set; } = 300f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_RISING_ATTACK)]
        [Description("The landing animation is sped up by this factor at the end of the coasting phase of the attack.")]
        public float RisingAttackCoastLandingSpeed { get; set; } = 1.5f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_RISING_ATTACK)]
        [Description("Horizontal deceleration at the end of the coasting phase of the attack.")]
        public float RisingAttackCoastHorizontalDeceleration { get; set; } = 800f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_HAZARDS)]
        [Description("Additional offset above the screen to spawn the falling debris.")]
        public float GalactusDebrisHeightOffset { get; set; } = 10f;

        /// <summary>
        /// Each debris projectile waits a random delay drawn from this range before it activates.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_HAZARDS)]
        [Description("Range of activation delay on the falling debris to add a bit of variation.")]
        public Range GalactusDebrisActivationDelay { get; set; } = new Range(0f, 1f);

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_HAZARDS)]
        [Description("Attack stats for the falling Galactus debris.")]
        public AttackID GalactusDebrisAttackID { get; set; } = new AttackID();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_HAZARDS)]
        [Description("Attack stats for the Cosmic Absorption element.")]
        public AttackID CosmicAbsorptionAttackID { get; set; } = new AttackID();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_HAZARDS)]
        [Description("Attack stats for the Galactus Laser beam.")]
        public AttackID GalactusLaserBeamAttackID { get; set; } = new AttackID();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_HAZARDS)]
        [Description("Delay between Galactus firing his laser beams in the background and the first shot landing on the playfield.")]
        public float GalactusLaserInitialBeamDelay { get; set; } = 1f;

        /// <summary>
        /// Count loaded into _laserBeamsLeft by PrepareLaserSalvo. Tick spawns one beam per
        /// countdown until the count reaches zero.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_HAZARDS)]
        [Description("Amount of Galactus laser beams landing on the playfield for the Cosmic Targeting attack.")]
        public int GalactusLaserNumberOfBeams { get; set; } = 4;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SILVERSURFER_HAZARDS)]
        [Description("Delay between laser beams.")]
        public float GalactusConsecutiveLaserBeamDelay { get; set; } = 0.2f;

        /// <summary>
        /// Editor-scoped list of positions. GetClosestAvailableCosmicAbsorptionSpot picks from it,
        /// and RenderEditor draws it.
        /// </summary>
        [GameObjectAttributes(GameObjectAttributes.PropertyScope.ScopeEditor)]
        [Category(CATEGORY_BOSS_SILVERSURFER_HAZARDS)]
        [Description("Predetermined spots where the Cosmic Absorption can be spawned during the fight.")]
        public List<PropertyVector2> CosmicAbsorptionSpots { get; set; } = new List<PropertyVector2>();

        /// <summary>
        /// Attack held back while the hop to its start spot runs. StartEnemyAttack sets it and
        /// FinishHop consumes it.
        /// </summary>
        private EnemyAttackSettings _hopNextAttack;
        /// <summary>
        /// Helper that drives the rising, rising-coast and air-coast movement. It is set up again
        /// with this boss on every Reset.
        /// </summary>
        private SurfAttack _surfAttack = new SurfAttack();

        /// <summary>
        /// ShouldBeFlying sets this when the player split favors the other lane. StateRoaming
        /// consumes it by starting a rising or dive attack.
        /// </summary>
        private bool _wantsToSwitchLanesWhileRoaming;

        /// <summary>
        /// Chance for the current encounter, set in Init and read when Reset fills the parry deck.
        /// </summary>
        private float _parryAttackChance;
        private bool[] _hasHeraldShiftAttackOccurred = new bool[HERALD_SHIFT_OCCURENCES];
        private Range[] _heraldShiftHPRequirements = new Range[HERALD_SHIFT_OCCURENCES];
        /// <summary>
        /// Shuffled bools that TryParry draws in order; each true means a parry.
        /// </summary>
        private List<bool> _parryAttackChanceDeck = new List<bool>();

        /// <summary>
        /// Set when any attack outcome lands during the Charge state and cleared when Charge
        /// starts. While it is true, the laser-beam attack arms no salvo.
        /// </summary>
        private bool _hasRunningAttackConnected;

        private Galactus _galactus;
        /// <summary>
        /// Countdown to the next laser beam and the number of beams still to spawn. A salvo is
        /// running while _laserBeamsLeft is above zero.
        /// </summary>
        private float _timeUntilNextLaserBeam;
        private int _laserBeamsLeft;

        private ProjectileAttackStats _galactusLaserBeamAttackStats;
        private ProjectileAttackStats _galactusDebrisAttackStats;

        /// <summary>
        /// Armored time left after getting up. Zero means no armor removal is pending.
        /// </summary>
        private float _armoredAfterGettingUpTimeLeft;
        /// <summary>
        /// Cosmic absorptions currently in play. ProcessMessage fills the list and Tick prunes
        /// inactive entries. Their positions mark preset spots as taken.
        /// </summary>
        private List<GameObject2d> _activeCosmicAbsorptions = new List<GameObject2d>();

        /// <summary>
        /// Position of the next card to draw from _parryAttackChanceDeck.
        /// </summary>
        private int _parryAttackDeckIndex;

        /// <summary>
        /// True until an attack outcome is reported during the current charge.
        /// </summary>
        private bool ShouldFireGalactusLaser
        {
            get => !_hasRunningAttackConnected;
        }

        /// <summary>
        /// Pits only kill the boss once it is already knocked out. Otherwise falling into one leads
        /// to the knockdown-fall and rise-from-pit path.
        /// </summary>
        public override bool CanDieInPits
        {
            get => IsKO;
        }

        /// <summary>
        /// A parry counts as successful only while the block animation is playing.
        /// </summary>
        protected override bool IsSuccessfulParry
        {
            get => Animator.CurrentAnimationID == BlockAnim.GetAnimID();
        }

        /// <summary>
        /// Outside the final encounter, the flying lane sits a fixed 60 units above the floor.
        /// </summary>
        public override float FlightFloorOffset
        {
            get => FightEncounter == Encounter.FinalEncounter ? base.FlightFloorOffset : 60f;
        }

        /// <summary>
        /// Also treats the boss as grounded once it has sunk to -768, the same depth that
        /// StateKnockdownFall and StateGetUp test.
        /// </summary>
        public override bool IsOnGround
        {
            get => base.IsOnGround || Position.Z <= -768f;
        }

        /// <summary>
        /// Raised whenever the authority changes IsFlying. It keeps ShouldUpdateNetwork true until
        /// the next packet write clears it.
        /// </summary>
        private bool _replicateFlying;

        public override bool ShouldUpdateNetwork
        {
            get => base.ShouldUpdateNetwork || _replicateFlying;
        }

        FSM ICosmicSurfer.SurferFSM
        {
            get => _fsm;
        }

        Character ICosmicSurfer.SurferCharacter
        {
            get => this;
        }

        public byte IdleState
        {
            get => (byte)EnemyState.Idle;
        }

        public byte AttackRisingCoastState
        {
            get => (byte)PossessedSilverSurferState.AttackRisingCoast;
        }

        /// <summary>
        /// Binds each attack and animation reference to this boss. Outside editor mode it then
        /// resolves attack settings and looks up the scene object by name. Encounter-dependent
        /// chances are chosen last, and the hop and replication state are cleared.
        /// </summary>
        public override void Init()
        {
            base.Init();
            HeraldShiftAttack.Source = this;
            RisingAttack.Source = this;
            DiveAttack.Source = this;
            ParryAttack.Source = this;
            HeraldBlastAttack.Source = this;
            CosmicTargetingAttack.Source = this;
            RisingAttackAnim.Source = Animator;

            HeraldShiftAttack.GetIsMeleeAndIndex();
            RisingAttack.GetIsMeleeAndIndex();
            DiveAttack.GetIsMeleeAndIndex();
            ParryAttack.GetIsMeleeAndIndex();
            HeraldBlastAttack.GetIsMeleeAndIndex();
            CosmicTargetingAttack.GetIsMeleeAndIndex();

            // In the editor, attack settings and the scene lookup are skipped, so these fields
            // stay unset there.
            if (!GameContextManager.Singleton.EditorMode)
            {
                _heraldShiftAttackId = HeraldShiftAttack.GetAttack().ID;
                _risingAttackSettings = RisingAttack.GetAttack();
                _diveAttackSettings = DiveAttack.GetAttack();
                _parryAttackSettings = ParryAttack.GetAttack();
                _heraldBlastAttackSettings = HeraldBlastAttack.GetAttack();
                _cosmicTargetingAttackSettings = CosmicTargetingAttack.GetAttack();
                // The scene object named Galactus is cast to Galactus, and the hazard paths below
                // play its animations.
                _galactus = (Galactus)this.Scene.GetGameObject2dByName("Galactus");
            }

            // Array order matches the occurred flags, so index 0 is the highest HP window.
            int index = 0;
            _heraldShiftHPRequirements[index++] = HeraldShift1HPRequirements;
            _heraldShiftHPRequirements[index++] = HeraldShift2HPRequirements;
            _heraldShiftHPRequirements[index++] = HeraldShift3HPRequirements;

            if (FightEncounter == Encounter.FirstEncounter)
            {
                _parryAttackChance = ParryFinalComboAttack1stEncounter;
            }
            else if (FightEncounter == Encounter.SecondEncounter)
            {
                _parryAttackChance = ParryFinalComboAttack2ndEncounter;
            }
            else if (FightEncounter == Encounter.FinalEncounter)
            {
                _parryAttackChance = ParryFinalComboAttack3rdEncounter;
                BlockIncoming = BlockIncomingFinalEncounter;
            }

            // These casts require both attack IDs to refer to projectile attack stats.
            _galactusLaserBeamAttackStats = (ProjectileAttackStats)GalactusLaserBeamAttackID.GetAttack();
            _galactusDebrisAttackStats = (ProjectileAttackStats)GalactusDebrisAttackID.GetAttack();

            _hopNextAttack = null;
            _replicateFlying = false;
        }

        /// <summary>
        /// Restores per-fight state. It relies on Init having run so that _parryAttackChance is
        /// already set.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            for (int i = 0; i < HERALD_SHIFT_OCCURENCES; i++)
            {
                _hasHeraldShiftAttackOccurred[i] = false;
            }

            // The surf helper is reset first and then bound to this boss.
            _surfAttack.Reset();
            _surfAttack.Setup(this);

            _wantsToSwitchLanesWhileRoaming = false;

            _hasRunningAttackConnected = false;
            _timeUntilNextLaserBeam = 0f;
            _laserBeamsLeft = 0;

            _armoredAfterGettingUpTimeLeft = 0f;

            // Adds PARRY_CHANCE_RESOLUTION entries whose first chance*10 are true, shuffling as it
            // goes. A chance of 0.3 gives indices 0, 1 and 2 true and the other 7 false.
            for (int i = 0; i < PARRY_CHANCE_RESOLUTION; i++)
            {
                _parryAttackChanceDeck.Add(i < _parryAttackChance * PARRY_CHANCE_RESOLUTION);
                _parryAttackChanceDeck.Shuffle(ParisMath.DefaultRandomizer);
            }

            _parryAttackDeckIndex = 0;

            _activeCosmicAbsorptions.Clear();
        }

        protected override void AddStates()
        {
            // Registers the herald-shift and rising-coast states after the base states.
            base.AddStates();

            _fsm.AddState(new FSM.State(StateHeraldShift));
            _fsm.AddState(new FSM.State(StateAttackRisingCoast));
        }

        protected override void WritePacketInternal(BinaryWriter packetWriter, bool forGameSync)
        {
            // Clears the replication flag once a packet is written, so ShouldUpdateNetwork stops
            // forcing updates.
            if (_replicateFlying)
            {
                _replicateFlying = false;
            }

            base.WritePacketInternal(packetWriter, forGameSync);
        }

        public override List<string> GetAttackStateNames()
        {
            // Appends this class's extra attack-state names to the base list.
            var states = base.GetAttackStateNames();
            GetAttackStateNamesAddStates(states, typeof(PossessedSilverSurferAttackState));
            return states;
        }

        /// <summary>
        /// Jump, dive and herald-shift attacks first hop to a start spot; the attack is stored, and
        /// FinishHop starts it when the hop ends. Returning true reports the attack as started even
        /// though only the hop has begun. While a grudge reaction is active, these attacks go
        /// straight to the base class.
        /// </summary>
        protected override bool StartEnemyAttack(EnemyAttackSettings atk)
        {
            if ((EnemyAttackState)atk.EnemyAttackState.Index == EnemyAttackState.Jump ||
                (EnemyAttackState)atk.EnemyAttackState.Index == EnemyAttackState.Dive ||
                (PossessedSilverSurferAttackState)atk.EnemyAttackState.Index == PossessedSilverSurferAttackState.HeraldShift)
            {
                if (!_grudgeReactionActive)
                {
                    // The destination comes from the FSM state the attack maps to. Every peer
                    // stores the attack, but only the authority hops.
                    Vector2? pos = GetMoveToStartActionDestination(GetStateByEnemyAttackState(atk.EnemyAttackState.Index));
                    _hopNextAttack = atk;
                    if (HasAuthority)
                    {
                        StartHop(new Vector3(pos.Value, Position.Z), true, .5f);
                    }
                    return true;
                }
            }
            return base.StartEnemyAttack(atk);
        }

        protected override void FinishHop()
        {
            // Calls base.StartEnemyAttack directly, so the stored attack is not sent back through
            // the hop path. Without a stored attack, the normal hop ending runs.
            if (HasAuthority == true && _hopNextAttack != null)
            {
                base.StartEnemyAttack(_hopNextAttack);
                _hopNextAttack = null;
                return;
            }

            base.FinishHop();
        }

        protected override Vector2? GetMoveToStartActionDestination(byte state)
        {
            // Jump and dive attacks start beside the target, and the herald shift starts from the
            // centre of the attack area.
            switch ((EnemyState)state)
            {
                case EnemyState.JumpAttack:
                    return GetXOffsettedTargetPosition(JumpAttackStartOffsetX);
                case EnemyState.DiveAttack:
                    return GetXOffsettedTargetPosition(DiveAttackStartOffsetX);
                case (EnemyState)PossessedSilverSurferState.HeraldShift:
                    return AttackPositionCenter;
            }
            return base.GetMoveToStartActionDestination(state);
        }

        /// <summary>
        /// Builds a spot level with the target, xOffset from it on the boss's side, and kept inside
        /// the attack area. With the target at x 400, the boss at x 600 and offset 50, the result
        /// is x 450; with the target at x 700, it is 650. Without a target, the boss's own position
        /// is returned.
        /// </summary>
        protected Vector2 GetXOffsettedTargetPosition(float xOffset)
        {
            if (Target != null)
            {
                // Depth is the target's Y clamped to the area's vertical bounds. It also selects
                // the slanted left edge used for the X clamp.
                float depth = ParisMath.Clamp(Target.Position2D.Y, AttackPositionTopLeft.Y, AttackPositionBottomRight.Y);

                float x = Target.Position2D.X;
                x = ParisMath.Clamp(x < Position2D.X ? x + xOffset : x - xOffset, GetAttackPositionMinXFromDepth(depth), AttackPositionTopRight.X);

                return new Vector2(x, depth);
            }
            return Position2D;
        }

        protected override byte GetStateByEnemyAttackState(byte state)
        {
            // Maps the herald-shift attack state to its FSM state; every other state goes to the
            // base mapping.
            switch ((PossessedSilverSurferAttackState)state)
            {
                case PossessedSilverSurferAttackState.HeraldShift:
                    return (byte)PossessedSilverSurferState.HeraldShift;
            }
            return base.GetStateByEnemyAttackState(state);
        }

        /// <summary>
        /// Vetoes a choice by returning false with a zero modifier. The herald shift is vetoed in
        /// every encounter but the final one. There it is vetoed when a window containing the
        /// current HPRatio has already been used, since &amp;&amp; binds before ||. The dive is
        /// vetoed when the look-ahead point is over a pit.
        /// </summary>
        public override bool TryGetAttackChoiceModifiers(EnemyAttackSettings setting, out int chanceModifier)
        {
            for (int i = 0; i < HERALD_SHIFT_OCCURENCES; i++)
            {
                // The ID test repeats for each window; only the window condition depends on i.
                // With HPRatio 0.5 and window 0 already used, this returns false; with it unused,
                // the base modifiers apply.
                if (setting.ID == _heraldShiftAttackId)
                {
                    if (FightEncounter != Encounter.FinalEncounter || _heraldShiftHPRequirements[i].Contains(HPRatio) && _hasHeraldShiftAttackOccurred[i])
                    {
                        chanceModifier = 0;
                        return false;
                    }
                }
            }

            if (setting.ID == _diveAttackSettings.ID)
            {
                if (GetIsOverPitAtPosition(Position2D + Vector2.UnitX * AirAttackLookAhead * (IsFacingRight ? 1 : -1)))
                {
                    chanceModifier = 0;
                    return false;
                }
            }

            return base.TryGetAttackChoiceModifiers(setting, out chanceModifier);
        }

        public void StopRisingAttack()
        {
            // Public entry point that ends the current attack through FinishAttack.
            FinishAttack();
        }

        /// <summary>
        /// On leaving the rising coast or the dive for idle, horizontal max speed is zeroed while Z
        /// keeps the gravity cap, and base idle setup is skipped. After the rising coast,
        /// horizontal speed is bled off with the rising deceleration; after a dive, gravity
        /// acceleration is applied.
        /// </summary>
        protected override void StartIdleMovement()
        {
            if (_fsm.IsChanging && _fsm.PreviousState == (byte)PossessedSilverSurferState.AttackRisingCoast)
            {
                BodyComponent.Displacement.MaxSpeed = new Vector3(0f, 0f, GravityMaxSpeed);
                BodyComponent.Displacement.OverrideDeceleration = new Vector3(RisingAttackCoastHorizontalDeceleration, RisingAttackCoastHorizontalDeceleration, GravityAcceleration);
                return;
            }

            if (_fsm.IsChanging && _fsm.PreviousState == (byte)EnemyState.DiveAttack)
            {
                BodyComponent.Displacement.MaxSpeed = new Vector3(0f, 0f, GravityMaxSpeed);
                BodyComponent.Displacement.Acceleration = new Vector3(0f, 0f, GravityAcceleration);
                return;
            }

            base.StartIdleMovement();
        }

        public override void PlayAttackAnimation(AttackStats attack, string animationName)
        {
            // A hack to force an axis of speed during attacks
            Vector3 originalSpeed = Vector3.Zero;
            // During dive recovery, the speed is captured before the base call and written back
            // after it, so any speed the base call sets is discarded. A captured speed of exactly
            // zero counts as nothing captured.
            if (_fsm.IsInState((byte)EnemyState.DiveAttack) && CurrentAttackPhase == AttackPhase.Recovery)
            {
                originalSpeed = BodyComponent.Displacement.Speed;
            }

            base.PlayAttackAnimation(attack, animationName);

            if (originalSpeed != Vector3.Zero)
            {
                BodyComponent.Displacement.Speed = originalSpeed;
            }
        }

        /// <summary>
        /// Returns true when the boss is over a pit now, or when it is flying and the look-ahead
        /// point is over a pit. In Dance, Idle and Trash it returns the current lane and only
        /// records whether a switch is wanted. All other cases defer to the base class.
        /// </summary>
        protected override bool ShouldBeFlying()
        {
            _wantsToSwitchLanesWhileRoaming = false;

            // we are over a pit
            if (GetIsOverPitAtPosition(Position2D))
            {
                return true;
            }

            // we are flying
            // if the attack will send us over a pit in the future, we want to make the transition now
            if (IsFlying == true && GetIsOverPitAtPosition(Position2D + Vector2.UnitX * AirAttackLookAhead * (IsFacingRight ? 1 : -1)))
            {
                return true;
            }

            // Switch back and forth between air and ground attacks depending on the number of players in each lane
            if (_fsm.CurrentState == (byte)EnemyState.Dance ||
                _fsm.CurrentState == (byte)EnemyState.Idle ||
                _fsm.CurrentState == (byte)EnemyState.Trash)
            {
                // Counts only active players who are not knocked out.
                int playersCount = 0;
                int flyingPlayersCount = 0;
                foreach (var pList in Scene.Players.Values)
                {
                    foreach (Player player in pList)
                    {
                        if (player.Active && !player.IsKO)
                        {
                            playersCount++;

                            if (player.IsFlying)
                            {
                                flyingPlayersCount++;
                            }
                        }
                    }
                }

                // With no such player this is 0/0, a NaN: both ratio comparisons fail and 0 == 0
                // holds, so the flying lane is wanted.
                float flyingPlayersRatio = (float)flyingPlayersCount / (float)playersCount;

                // Exactly half flying defers to the base class. Otherwise the air is wanted when
                // some but fewer than half of the players fly, or when all of them fly. With 1 of
                // 3 flying (0.33) the boss wants the air; with 2 of 3 (0.67) or 0 of 2 it wants
                // the ground.
                bool newFlyingState = flyingPlayersRatio == 0.5f
                    ? base.ShouldBeFlying()
                    : flyingPlayersRatio < 0.5f && flyingPlayersCount > 0
                        || flyingPlayersCount == playersCount;

                // Set only when the preferred lane differs from the current one; StateRoaming acts
                // on it.
                _wantsToSwitchLanesWhileRoaming = IsFlying && !newFlyingState || !IsFlying && newFlyingState;

                return IsFlying;
            }

            return base.ShouldBeFlying();
        }

        /// <summary>
        /// A negative Z at the end of hurt sends the boss to the knockdown fall, which handles
        /// sinking to -768 and rising back up.
        /// </summary>
        protected override void FinishHurt()
        {
            // if hurt finished and we are in the masher animation, we fell off the board, get back up
            if (Position.Z < 0)
            {
                _fsm.ChangeState((byte)EnemyState.KnockdownFall);
            }
            else
            {
                base.FinishHurt();
            }
        }

        public override void RenderDebug()
        {
            base.RenderDebug();

            // Marks the dive's pit look-ahead point in red while the dive is the current attack.
            if (CurrentEnemyAttack?.ID == _diveAttackSettings.ID)
            {
                Vector2 airDestPos = Position2D + Vector2.UnitX * AirAttackLookAhead * (IsFacingRight ? 1 : -1);
                Renderer.Singleton.DrawDot(airDestPos, Color.Red);
            }
        }

        private bool GetIsOverPitAtPosition(Vector2 position)
        {
            // Tests the Pit flag of the playfield heightmap at the given XY.
            return Scene2d.Active.Playfield.GetHeightAtPos(position).Flag.HasBit(HeightmapInfo.HeightFlags.Pit);
        }

        public override void OnAttackParry(DamageInfoEx attackInfo, AttackResult attackResult)
        {
            // After the base handling, starts the parry counter-attack through this class's
            // StartEnemyAttack.
            base.OnAttackParry(attackInfo, attackResult);
            StartEnemyAttack(_parryAttackSettings);
        }

        /// <summary>
        /// Draws the next card. After PARRY_CHANCE_RESOLUTION draws the deck is reshuffled and the
        /// index wraps, so every 10 draws contain the deck's fixed number of parries.
        /// </summary>
        private bool TryParry()
        {
            bool parry = _parryAttackChanceDeck[_parryAttackDeckIndex++];
            if (_parryAttackDeckIndex >= PARRY_CHANCE_RESOLUTION)
            {
                _parryAttackChanceDeck.Shuffle(ParisMath.DefaultRandomizer);
                _parryAttackDeckIndex = 0;
            }
            return parry;
        }


        /// <summary>
        /// Filters and reroutes shots by encounter before spawning. A null return means no
        /// projectile is spawned.
        /// </summary>
        protected override Projectile ShootProjectileAttack(ProjectileSpawnInfo projectileSpawnInfo)
        {
            if (projectileSpawnInfo.ProjectileAttack.ID == GalactusDebrisAttackID.ID)
            {
                // Debris: the first encounter keeps shot indices up to 1 and the second up to 2.
                // The final encounter replaces debris with a laser salvo, and any debris shot that
                // gets through also plays the debris animation.
                if (FightEncounter == Encounter.FirstEncounter && projectileSpawnInfo.ShotIndex > 1 ||
                    FightEncounter == Encounter.SecondEncounter && projectileSpawnInfo.ShotIndex > 2)
                {
                    return null;
                }

                if (FightEncounter == Encounter.FinalEncounter)
                {
                    PrepareLaserSalvo();
                    return null;
                }

                _galactus.Play(Galactus.GalactusAnimation.Debris);
            }
            else if (projectileSpawnInfo.ProjectileAttack.ID == CosmicAbsorptionAttackID.ID)
            {
                // No absorptions spawn in the second encounter. In the first, only shot index 0
                // spawns, and never during the parry attack.
                if (FightEncounter == Encounter.SecondEncounter ||
                    (FightEncounter == Encounter.FirstEncounter && (CurrentEnemyAttack.ID == _parryAttackSettings.ID || (FightEncounter == Encounter.FirstEncounter && projectileSpawnInfo.ShotIndex >= 1))))
                {
                    return null;
                }
            }
            else if (projectileSpawnInfo.ProjectileAttack.ID == GalactusLaserBeamAttackID.ID)
            {
                // Laser-beam shots never spawn here. Outside the first encounter, and while the
                // charge has not connected, they arm a salvo instead.
                if (FightEncounter != Encounter.FirstEncounter && ShouldFireGalactusLaser)
                {
                    PrepareLaserSalvo();
                    return null;
                }
                return null;
            }

            Vector3 position = GetProjectileSpawnPosition(projectileSpawnInfo);
            // A zero XY is the no-free-spot result of GetClosestAvailableCosmicAbsorptionSpot. Any
            // spawn position at the XY origin is skipped.
            if (position.ToVector2() == Vector2.Zero)
            {
                return null;
            }

            Vector3 direction = GetProjectileSpawnDirection(projectileSpawnInfo);
            Projectile proj = ShootProjectileAttack(projectileSpawnInfo, position, direction);

            DebrisProjectile debris = proj as DebrisProjectile;
            // Debris waits a random delay from GalactusDebrisActivationDelay before activating, so
            // the drops are staggered.
            if (debris != null)
            {
                debris.WaitForActivation(this, ParisMath.GetRandom(GalactusDebrisActivationDelay.Min, GalactusDebrisActivationDelay.Max));
            }
            // A spawned absorption is announced by message so the active list picks it up.
            // Galactus plays its start animation for the projectile's time limit.
            if (projectileSpawnInfo.ProjectileAttack.ID == CosmicAbsorptionAttackID.ID)
            {
                if (proj != null)
                {
                    SendMessage(this, GameMessageType.AddActiveCosmicAbsorption, new GameObjectNetworkMessageExtraInfo(proj), true, true);
                    _galactus.Play(Galactus.GalactusAnimation.CosmicAbsorptionStart, proj.TimeLimit);
                }
            }

            return proj;
        }

        public override Vector3 GetProjectileSpawnPosition(ProjectileSpawnInfo projectileSpawnInfo)
        {
            // Debris spawns above the screen at a random spot in the attack area, and an
            // absorption at the nearest free preset spot at heightmap height. Other projectiles
            // use the base position.
            if (projectileSpawnInfo.ProjectileAttack.ID == GalactusDebrisAttackID.ID)
            {
                return GetDebrisSpawnPosition();
            }
            else if (projectileSpawnInfo.ProjectileAttack.ID == CosmicAbsorptionAttackID.ID)
            {
                Vector2 pos = GetClosestAvailableCosmicAbsorptionSpot();
                HeightmapInfo h = Scene.Playfield.GetHeightAtPos(pos);
                return new Vector3(pos, (float)h.Height);
            }
            return base.GetProjectileSpawnPosition(projectileSpawnInfo);
        }

        private Vector3 GetDebrisSpawnPosition()
        {
            GameCamera2d camera = Scene2d.Active.CurrentCamera;
            // Z is the camera's visible height in world units plus GalactusDebrisHeightOffset. A
            // camera height of 360 at zoom 2 with offset 10 gives 190.
            float y = camera.Size.Y / camera.Zoom + GalactusDebrisHeightOffset;
            return new Vector3(GetRandomAttackPosition2D(), y);
        }

        /// <summary>
        /// Picks a depth uniformly between the top and bottom edges, then an X between the left
        /// edge at that depth and the right edge. Only the second encounter uses the slanted left
        /// edge.
        /// </summary>
        private Vector2 GetRandomAttackPosition2D()
        {
            float y = ParisMath.GetRandom(AttackPositionTopLeft.Y, AttackPositionBottomLeft.Y);
            float x = 0f;
            if (FightEncounter == Encounter.SecondEncounter)
            {
                x = ParisMath.GetRandom(GetAttackPositionMinXFromDepth(y), AttackPositionBottomRight.X);
            }
            else
            {
                x = ParisMath.GetRandom(AttackPositionBottomLeft.X, AttackPositionBottomRight.X);
            }
            return new Vector2(x, y);
        }

        /// <summary>
        /// In the second encounter, the left edge is the line from bottom-left to top-left,
        /// interpolated at the given depth. With bottom-left (100, 300), top-left (200, 200) and
        /// depth 250, the result is 150. Other encounters use the bottom-left X.
        /// </summary>
        private float GetAttackPositionMinXFromDepth(float yDepth)
        {
            if (FightEncounter == Encounter.SecondEncounter)
            {
                return AttackPositionBottomLeft.X + (AttackPositionTopLeft.X - AttackPositionBottomLeft.X) * (yDepth - AttackPositionBottomLeft.Y) / (AttackPositionTopLeft.Y - AttackPositionBottomLeft.Y);
            }
            return AttackPositionBottomLeft.X;
        }

        /// <summary>
        /// Only the authority arms a salvo: Galactus plays the laser animation, and Tick fires the
        /// first beam after the initial delay. Calling this during a running salvo restarts it with
        /// a full count.
        /// </summary>
        private void PrepareLaserSalvo()
        {
            if (HasAuthority)
            {
                _galactus.Play(Galactus.GalactusAnimation.Laser, 0);
                _timeUntilNextLaserBeam = GalactusLaserInitialBeamDelay;
                _laserBeamsLeft = GalactusLaserNumberOfBeams;
            }
        }

        protected override bool IsStateAttackState(EnemyState state)
        {
            // Lets the base class treat the rising-coast state as an attack state.
            if (state == (EnemyState)PossessedSilverSurferState.AttackRisingCoast)
            {
                return true;
            }
            return base.IsStateAttackState(state);
        }

        public override void StopAttack(bool isContinuingAttack)
        {
            // When the rising attack continues on the authority, restores the shot index it had
            // before base.StopAttack ran.
            int attackShotIndex = AttackShotIndex;
            base.StopAttack(isContinuingAttack);
            if (HasAuthority && isContinuingAttack && CurrentEnemyAttack.ID == _risingAttackSettings.ID)
            {
                AttackShotIndex = attackShotIndex;
            }
        }

        public override void OnAttackOutcome(AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
        {
            base.OnAttackOutcome(attackResult, attackBoxIndex, vulnerabilityBoxIndex);

            // Any attack outcome during Charge marks the run as connected, which blocks the laser
            // salvo.
            if (_fsm.IsInState((byte)EnemyState.Charge))
            {
                _hasRunningAttackConnected = true;
            }
        }

        public override void Tick(float deltaTime)
        {
            // After the base tick, advances the laser salvo and the post-get-up armor timer, then
            // prunes inactive absorptions.
            base.Tick(deltaTime);

            if (_laserBeamsLeft > 0)
            {
                // Overshoot past zero is dropped when the timer is reloaded, so beams land at
                // least the set delay apart. With 4 beams, a 1 s initial delay and 0.2 s spacing,
                // beams fire near 1.0, 1.2, 1.4 and 1.6 s.
                _timeUntilNextLaserBeam -= deltaTime;
                if (_timeUntilNextLaserBeam <= 0f)
                {
                    _laserBeamsLeft--;

                    // Each beam lands at a random spot in the attack area, on the playfield
                    // surface, with no direction.
                    Vector2 pos = GetRandomAttackPosition2D();
                    HeightmapInfo h = Scene.Playfield.GetHeightAtPos(pos);
                    Projectile.Spawn(this, _galactusLaserBeamAttackStats, new Vector3(pos, (float)h.Height), Vector3.Zero, null);

                    if (_laserBeamsLeft > 0)
                    {
                        _timeUntilNextLaserBeam = GalactusConsecutiveLaserBeamDelay;
                    }
                }
            }

            if (_armoredAfterGettingUpTimeLeft > 0f)
            {
                _armoredAfterGettingUpTimeLeft -= deltaTime;
                if (_armoredAfterGettingUpTimeLeft <= 0f)
                {
                    HasArmor = false;
                }
            }

            // Iterating in reverse keeps RemoveAt from skipping the entry that follows a removed
            // one.
            for (int i = _activeCosmicAbsorptions.Count - 1; i >= 0; i--)
            {
                if (!_activeCosmicAbsorptions[i].Active)
                {
                    _activeCosmicAbsorptions.RemoveAt(i);
                }
            }
        }

        public override void RenderEditor()
        {
            base.RenderEditor();
            // Draws each absorption spot as a yellow ellipse while the boss is selected in the
            // editor.
            if (Selected)
            {
                foreach (PropertyVector2 spot in CosmicAbsorptionSpots)
                {
                    Renderer.Singleton.DrawEllipse(spot.Vector, new Vector2(56, 28), Color.Yellow);
                }
            }
        }

        /// <summary>
        /// Returns the preset spot nearest the boss, by squared distance, that holds no active
        /// absorption at exactly the same XY. Returns Vector2.Zero when there are no spots or all
        /// are taken, which ShootProjectileAttack treats as no spawn.
        /// </summary>
        private Vector2 GetClosestAvailableCosmicAbsorptionSpot()
        {
            Vector2 bestSpot = Vector2.Zero;
            float minDistance = float.MaxValue;
            foreach (PropertyVector2 spot in CosmicAbsorptionSpots)
            {
                bool isSpotOccupied = false;
                foreach (GameObject2d absorption in _activeCosmicAbsorptions)
                {
                    if (absorption.Position2D == spot.Vector)
                    {
                        isSpotOccupied = true;
                        break;
                    }
                }

                if (!isSpotOccupied)
                {
                    float dist = (Position2D - spot.Vector).LengthSquared();
                    if (dist < minDistance)
                    {
                        minDistance = dist;
                        bestSpot = spot.Vector;
                    }
                }
            }

            return bestSpot;
        }

        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            // The absorption message adds its game object to the active list without checking for
            // duplicates.
            if (messageType == GameMessageType.AddActiveCosmicAbsorption)
            {
                GameObject2d go = ((GameObjectNetworkMessageExtraInfo)param).GameObject;
                _activeCosmicAbsorptions.Add(go);
            }
        }

        #region FSM

        /// <summary>
        /// On entry, marks every unused window containing the current HPRatio as used, then runs
        /// the shared attack state.
        /// </summary>
        private void StateHeraldShift(FSM.StateStep stateStep, float deltaTime)
        {
            if (stateStep == FSM.StateStep.Start)
            {
                for (int i = 0; i < HERALD_SHIFT_OCCURENCES; i++)
                {
                    if (!_hasHeraldShiftAttackOccurred[i] && _heraldShiftHPRequirements[i].Contains(HPRatio))
                    {
                        _hasHeraldShiftAttackOccurred[i] = true;
                    }
                }
            }
            BaseStateAttack(stateStep, deltaTime);
        }

        /// <summary>
        /// Start clears the connected flag and cancels any running salvo. In the action phase, max
        /// speed is pinned to the current speed, with Z set to CosmicTargetingMaxVerticalSpeed on
        /// the ground or 0 when flying. Recovery zeroes the X max. On ending over a pit, the
        /// authority switches to flying and flags replication.
        /// </summary>
        protected override void StateCharge(FSM.StateStep stateStep, float deltaTime)
        {
            base.StateCharge(stateStep, deltaTime);

            switch (stateStep)
            {
                case FSM.StateStep.Start:
                    _hasRunningAttackConnected = false;
                    _timeUntilNextLaserBeam = 0f;
                    _laserBeamsLeft = 0;
                    // X acceleration takes the attack's horizontal deceleration, and gravity
                    // applies only on the ground lane.
                    BodyComponent.Displacement.Acceleration = new Vector3(CurrentAttack.HorizontalDisplacement.Deceleration, 0f, IsFlying ? 0f : GravityAcceleration);
                    break;
                case FSM.StateStep.Update:
                    if (CurrentAttackPhase == AttackPhase.Action)
                    {
                        BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Speed.WithZ(IsFlying ? 0f : CosmicTargetingMaxVerticalSpeed);
                    }
                    else if (CurrentAttackPhase == AttackPhase.Recovery)
                    {
                        BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithX(0f);
                        BodyComponent.Displacement.Acceleration = new Vector3(CurrentAttack.HorizontalDisplacement.Deceleration, 0f, IsFlying ? 0f : GravityAcceleration);
                    }
                    break;
                case FSM.StateStep.End:
                    if (HasAuthority && GetIsOverPitAtPosition(Position2D))
                    {
                        IsFlying = true;
                        _replicateFlying = true;
                    }
                    break;
            }
        }

        public override void StateJumpAttack(FSM.StateStep stateStep, float deltaTime)
        {
            // Rising attack: the surf helper moves the boss at start and on each update, and the
            // shared attack handling then runs for every step.
            switch (stateStep)
            {
                case FSM.StateStep.Start:
                    _surfAttack.StartStateAttackRising();
                    break;
                case FSM.StateStep.Update:
                    _surfAttack.UpdateStateAttackRising(deltaTime);
                    break;
                case FSM.StateStep.Finish:
                    break;
                case FSM.StateStep.Cancel:
                    break;
                case FSM.StateStep.End:
                    break;
            }

            BaseStateAttack(stateStep, deltaTime);
        }

        protected void StateAttackRisingCoast(FSM.StateStep stateStep, float deltaTime)
        {
            // Coast after rising: on entry the authority switches to the flying lane, and each
            // update the surf helper moves the boss. No BaseStateAttack call is made here.
            switch (stateStep)
            {
                case FSM.StateStep.Start:
                    if (HasAuthority)
                    {
                        IsFlying = true;
                        _replicateFlying = true;
                    }
                    break;
                case FSM.StateStep.Update:
                    _surfAttack.UpdateStateAttackRisingCoast(deltaTime);
                    break;
                case FSM.StateStep.Finish:
                    break;
                case FSM.StateStep.Cancel:
                    break;
                case FSM.StateStep.End:
                    break;
            }
        }

        public override void StateDiveAttack(FSM.StateStep stateStep, float deltaTime)
        {
            // Dive from the air: leaves the flying lane and records the start position. Each
            // update ends the action phase on landing, on rising, or on sinking below floor level
            // over a pit.
            switch (stateStep)
            {
                case FSM.StateStep.Start:
                    IsFlying = false;
                    _diveAttackStartPos = Position;
                    break;
                case FSM.StateStep.Update:
                    // Touching ground or moving upward ends the action phase and plays the
                    // recovery animation.
                    if (IsOnGround || BodyComponent.Displacement.Speed.Z > 0f)
                    {
                        if (CurrentAttackPhase == AttackPhase.Action)
                        {
                            CurrentAttackPhase = AttackPhase.Recovery;
                            if (CurrentAttack != null)
                            {
                                PlayAttackAnimation(CurrentAttack, CurrentAttack.AnimNormal.AnimRecovery.ID);
                            }
                        }
                    }

                    // Falling below the floor height, with pits ignored, means the boss is over a
                    // pit: vertical speed is zeroed and recovery begins. The early return skips
                    // UpdateAttack, the coast update and BaseStateAttack for this frame.
                    if (!IsOnGround && BodyComponent.Displacement.Speed.Z < 0f && Position.Z < BodyComponent.FloorHeightIgnoringPits && CurrentAttackPhase == AttackPhase.Action)
                    {
                        BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithZ(0);
                        CurrentAttackPhase = AttackPhase.Recovery;
                        if (CurrentAttack != null)
                        {
                            PlayAttackAnimation(CurrentAttack, CurrentAttack.AnimNormal.AnimRecovery.ID);
                        }
                        return;
                    }

                    // When UpdateAttack returns true on the authority, the boss becomes flying
                    // only if it is over a pit, and a network sync is forced.
                    if (_fsm.HasChanged == false && UpdateAttack(deltaTime, HomingDataType.Normal) && HasAuthority)
                    {
                        IsFlying = GetIsOverPitAtPosition(Position2D);
                        ForceNetworkSync = true;
                    }

                    _surfAttack.UpdateAirAttackCoast(deltaTime);
                    break;
                case FSM.StateStep.Finish:
                    break;
                case FSM.StateStep.Cancel:
                    break;
                case FSM.StateStep.End:
                    break;
            }

            BaseStateAttack(stateStep, deltaTime);
        }

        protected override void StateRoaming(FSM.StateStep stateStep, float deltaTime)
        {
            base.StateRoaming(stateStep, deltaTime);

            switch (stateStep)
            {
                case FSM.StateStep.Start:
                    break;
                case FSM.StateStep.Update:
                    // trigger lane change
                    if (_wantsToSwitchLanesWhileRoaming && _selectedNextAttack == null)
                    {
                        _wantsToSwitchLanesWhileRoaming = false;
                        _selectedNextAttack = IsFlying ? _diveAttackSettings : _risingAttackSettings;
                        StartEnemyAttack(_selectedNextAttack);
                    }
                    break;
                case FSM.StateStep.Finish:
                    break;
                case FSM.StateStep.Cancel:
                    break;
                case FSM.StateStep.End:
                    break;
            }
        }

        protected override void StateKnockdownFall(FSM.StateStep stateStep, float deltaTime)
        {
            base.StateKnockdownFall(stateStep, deltaTime);

            switch (stateStep)
            {
                case FSM.StateStep.Start:
                    break;
                case FSM.StateStep.Update:
                    // Once the fall reaches -768 without a knockout, the knockdown fall ends early
                    // so the boss can rise out of the pit.
                    if (Position.Z <= -768f && !IsKO)
                    {
                        FinishKnockdownFall();
                    }
                    break;
                case FSM.StateStep.Finish:
                    break;
                case FSM.StateStep.Cancel:
                    break;
                case FSM.StateStep.End:
                    break;
            }
        }

        protected override void StateGetUp(FSM.StateStep stateStep, float deltaTime)
        {
            // Base get-up runs except for update steps while the boss is airborne over a pit; the
            // rise from the pit is handled below.
            if (IsOnGround || !GetIsOverPitAtPosition(Position2D) || stateStep != FSM.StateStep.Update)
            {
                base.StateGetUp(stateStep, deltaTime);
            }

            switch (stateStep)
            {
                case FSM.StateStep.Start:
                    // From the pit depth, the boss faces the area centre, idles and loses its
                    // speed. It is then capped to rise at RiseFromPitVerticalSpeed and moved to
                    // RiseFromPitPosition.
                    if (Position.Z <= -768f)
                    {
                        Face(AttackPositionCenter);
                        PlayAnimation(IdleAnimName);
                        BodyComponent.Displacement.ResetSpeed();
                        BodyComponent.Displacement.MaxSpeed = Vector3.UnitZ * RiseFromPitVerticalSpeed;
                        Position2D = RiseFromPitPosition;
                    }
                    break;
                case FSM.StateStep.Update:
                    // Reaching the global flight floor height puts the authority in the flying
                    // lane and ends the hurt. It then picks the dive or cosmic targeting with even
                    // odds.
                    if (HasAuthority && Position.Z >= global::Paris.Game.Data.GameSettings.Singleton.FlightFloorOffset)
                    {
                        IsFlying = true;
                        _replicateFlying = true;
                        FinishHurt();
                        _selectedNextAttack = ParisMath.GetRandom(0f, 1f) < 0.5f ? _diveAttackSettings : _cosmicTargetingAttackSettings;
                        StartEnemyAttack(_selectedNextAttack);
                    }
                    break;
                case FSM.StateStep.Finish:
                    break;
                case FSM.StateStep.Cancel:
                    break;
                case FSM.StateStep.End:
                    // Starts the post-get-up armor window that Tick counts down.
                    if (ArmoredAfterGetUpDuration > 0f)
                    {
                        _armoredAfterGettingUpTimeLeft = ArmoredAfterGetUpDuration;
                        HasArmor = true;
                    }
                    break;
            }
        }
        #endregion
    }
}
