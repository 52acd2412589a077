/*
 * Runs the Annihilus boss, a Boss subclass that adds a multi-dash rush, projectile waves spawned
 * from the screen side, a meteor rain, a charged bomb, a ranged blast, a taunt after landing hits,
 * a timed kneeling Vulnerable stun and a life-stealing grab after a charge. Chosen attacks go
 * through GetStateByEnemyAttackState and StartEnemyAttack, which may first move, hop or switch
 * lanes before the matching state method runs on the state machine. Only the authority rolls
 * directions, spawns projectiles and starts taunts; replicate flags carry taunt and rush events
 * through WritePacketInternal and ReadPacketInternal. A finishing blow leads into Vulnerable, and
 * _hasStartedVulnerable keeps that stun alive across interruptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;

using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Combat;
using Paris.Engine.Context;
using Paris.Engine.Damage;
using Paris.Engine.Data;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Graphics.Shaders;
using Paris.Engine.Effects;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Scene;
using Paris.Engine.Types;
using Paris.Game.Attacks;
using Paris.Game.Camera;
using Paris.Game.Data;
using Microsoft.Xna.Framework.Input;
using Paris.Engine.Graphics;

namespace Paris.Game.Actor
{
    public class Annihilus : Boss
    {
        #region current state ID

        /// <summary>
        /// Attack indices as chosen by attack settings; the explicit 9 fixes the rest, so
        /// NegativeWave is 10 and NegativeBlast is 14. GetStateByEnemyAttackState turns each one
        /// into a state, and GetAttackStateNames exposes them by name.
        /// </summary>
        protected enum AnnihilusAttackState : int
        {
            NegativeRush = 9,
            NegativeWave,
            NegativeRain,
            NegativeBombCharge,
            NegativeBomb,
            NegativeBlast,
        }

        /// <summary>
        /// State ids, cast to byte for ChangeState and IsInState; counting up from 34, Vulnerable
        /// is 40 and LaneSwitchToStartAction is 41. AddStates registers the matching handlers in
        /// this same order.
        /// </summary>
        protected enum AnnihilusState : int
        {
            NegativeRush = 34,
            NegativeWave,
            NegativeRain,
            NegativeBombCharge,
            NegativeBomb,
            Taunt,
            Vulnerable,
            LaneSwitchToStartAction
        }

        #endregion

        /// <summary>
        /// Editor category shared by every tunable property of this boss below.
        /// </summary>
        protected const string CATEGORY_BOSS_ANNIHILUS = "Boss - Annihilus";

        #region GameObjectAttributes - Animation

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Animation to play on Taunt")]
        public AnimationID TauntAnim { get; set; } = new AnimationID("Taunt");

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Delay before playing Taunt state after attack is finished")]
        public float TauntDelay { get; set; } = .3f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Animation to play when going from a standing (non flying) animation to the Vulnerable state.")]
        public AnimationID StandingToVulnerableAnim { get; set; } = new AnimationID("Kdkneel");

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Animation to play when going from a knockdown to the Vulnerable state.")]
        public AnimationID DownToVulnerableAnim { get; set; } = new AnimationID("Downkneel");

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Animation to play on Vulnerable state")]
        public AnimationID VulnerableAnim { get; set; } = new AnimationID("Kneel");

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Animation to play on when getting back up from Vulnerable state.")]
        public AnimationID VulnerableToIdleAnim { get; set; } = new AnimationID("Kneelgetup");

        /// <summary>
        /// Applied in Hurt only while in NegativeRain or NegativeBombCharge and only while
        /// ReinforcedArmorHP is above zero: with the default 5, a 30 damage hit becomes 150.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Damage multiplier done to Annihilus when player hits them on a vulnerable attack (NegativeBomb or NegativeRain)")]
        public int DamageMultiplierVulnerableAttack { get; set; } = 5;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Animation to play on Vulnerable when receiving a hit")]
        public AnimationID VulnerableHitstunAnim { get; set; } = new AnimationID("Kneelhitstun");

        #endregion

        #region GameObjectAttributes - AttackBox
        /// <summary>
        /// Seconds of stun. StateVulnerable counts it down once the kneel transition is over, and
        /// Tick keeps counting while the stun is paused in another state; reaching zero ends the
        /// stun.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Duration of Vulnerable state if damage threshold is not met")]
        public float VulnerableDuration { get; set; } = 5.0f;

        /// <summary>
        /// Compared with _stunnedDamageCounter, the damage summed while Vulnerable; with 200, four
        /// hits of 50 end the stun even with time left.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Amount of damage to go out from Vulnerable state")]
        public int VulnerableDamageThreshold { get; set; } = 200;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Attack to launch after leech connects into grab")]
        public AttackID GrabAttack { get; set; } = new AttackID();

        /// <summary>
        /// Used by GetMoveToStartActionDestination for the Charge state: the start point is this
        /// far from the target on the side Annihilus is already on, clamped to the attack area.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Offset on X from where Annihilus should start NegativeLeech based on the Player's position")]
        public int NegativeLeechStartOffsetX { get; set; } = 300;

        /// <summary>
        /// Interval between heals in StateGrab; the first heal comes on the first Main frame
        /// because the timer starts at zero.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Duration of each HP stealth during GrabAttack following NegativeLeech")]
        public float GrabStealthDuration { get; set; } = 1f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Amount of HP to heel with every GrabAttack stealth")]
        public int GrabStealthHealAmount { get; set; } = 100;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Amount of HP to damage Player with every GrabAttack stealth")]
        public int GrabStealthHurtAmount { get; set; } = 10;

        /// <summary>
        /// Dashes in one NegativeRush; OnNegativeRushChargeEnd starts recovery when
        /// _negativeRushCounter reaches this.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Number of direction change for NegativeRush attack")]
        public int NegativeRushDirectionCount { get; set; } = 5;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Delay before changing direction")]
        public float NegativeRushChangeDirectionDelay { get; set; } = .1f;

        /// <summary>
        /// In degrees. NegativeRushChangeDirection rerolls while the dot product of the new and
        /// previous direction exceeds the cosine of this angle, about 0.9962 for 5.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Used to avoid having two similar direction in a row. If angle between 2 direction is under this value, direction should then be computed again. Must stay under 6° to avoid blocks")]
        public float NegativeRushAngleSkip { get; set; } = 5;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Number of waves to spawn for NegativeWave attack")]
        public int NegativeWaveCount { get; set; } = 4;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Number of waves to spawn (when Enraged) for NegativeWave attack")]
        public int NegativeWaveEnragedCount { get; set; } = 6;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Time delay between each wave on NegativeWave")]
        public float NegativeWaveDelayWaves { get; set; } = 1.4f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Time delay between each wave on NegativeWave (when Enraged)")]
        public float NegativeWaveEnragedDelayWaves { get; set; } = 1.0f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Number of projectile to spawn for each wave on NegativeWave attack")]
        public int NegativeWaveProjPerWave { get; set; } = 5;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("X-axis offset between projectiles (to make it diagonal)")]
        public float NegativeWaveOffsetXBetweenProj { get; set; } = 10f;

        /// <summary>
        /// Each wave projectile gets a random X shift within this range; SpawnNegativeWave first
        /// pushes the spawn point outward by the larger absolute bound, 12 here, so the shift
        /// cannot bring it inside NegativeWaveProjStartOffsetX.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Ranged used to generate random offset value on X-axis for each wave projectile")]
        public Range NegativeWaveProjRangeX { get; set; } = new Range(-12f, 12f);

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Ranged used to generate random offset value on Y-axis for each wave projectile")]
        public Range NegativeWaveProjRangeY { get; set; } = new Range(2f, 2f);

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("X-axis offset from the AttackPosition area (inward) from where Annihilus should launch the attack")]
        public int NegativeWavePosOffsetX { get; set; } = 20;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("X-axis offset from the side of the screen (outward) from where projectiles are spawned")]
        public int NegativeWaveProjStartOffsetX { get; set; } = 40;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Delay on NegativeRain attack start before spawning meteors")]
        public float NegativeRainStartDelay { get; set; } = .8f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Delay after spawning every meteor before the end of NegativeRain attack")]
        public float NegativeRainEndDelay { get; set; } = 1.5f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Number of meteor to spawn for NegativeRain attack")]
        public int NegativeRainCount { get; set; } = 20;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Number of meteor to spawn (when Enraged) for NegativeRain attack")]
        public int NegativeRainEnragedCount { get; set; } = 30;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Time delay between each meteor on NegativeRain")]
        public float NegativeRainDelayMeteor { get; set; } = .35f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Time delay between each meteor on NegativeRain (when Enraged)")]
        public float NegativeRainEnragedDelayMeteor { get; set; } = .25f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Distance from where to spawn meteor along projectile direction")]
        public int NegativeRainMeteorSpawnDistance { get; set; } = 500;

        /// <summary>
        /// Offsets from AttackPositionCenter; a random point inside is each meteor's impact point,
        /// and RenderEditor draws it in light green while the boss is selected.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Zone of meteor impact centered on AttackPositionCenter")]
        public Rectangle NegativeRainImpactZone { get; set; } = new Rectangle(-210, -55, 440, 110);

        /// <summary>
        /// Pooled in Init with 20 instances and spawned at each meteor's impact point by
        /// StateNegativeRain.
        /// </summary>
        [GameObjectAttributes]
        [ActorPath("FX", typeof(FX))]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("FX to play on ground to show NegativRain meteor incoming impact position")]
        public string NegativeRainGroundMarkerFX { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Charge duration for the NegativeBomb")]
        public float NegativeBombChargeDuration { get; set; } = 5f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Attack to launch after NegativeBomb is charged up")]
        public AttackID NegativeBombAttack { get; set; } = new AttackID("AnnihilusNegativeBomb");

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Animation played when going in Vulnerable from NegativeBomb attack")]
        public AnimationID NegativeBombBreakAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Attack to launch after NegativeBomb is charged up")]
        public AttackID NegativeBlastAttack { get; set; } = new AttackID("AnnihilusNegativeBlast");

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Animation played while the Negative Blast is shooting.")]
        public AnimationID NegativeBlastAnim { get; set; } = new AnimationID("Negativeblast");

        /// <summary>
        /// Seconds. PlayVulnerabilityVOHint sets _rainBombVOCooldown to this after playing, and
        /// Tick counts it down, so with 180 at most one hint plays every three minutes.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Duration (in seconds) of cooldown for the VOs before they play again when the Negative Rain or Negative Bomb attack is selected.")]
        public float RainBombVOCooldownDuration { get; set; } = 180f;

        /// <summary>
        /// Starts empty; PlayVulnerabilityVOHint asks CharacterVORandomizer for an id from this
        /// list and plays it only if the id is zero or more.
        /// </summary>
        private List<CharacterVOInfo> _rainBombVOs = new List<CharacterVOInfo>();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_ANNIHILUS)]
        [Description("Collection of VO's to select from once when the Negative Rain or Negative Bomb attack is selected.\nThe VO is heard from one of the alive characters.")]
        public List<CharacterVOInfo> RainBombVOs
        {
            get { return _rainBombVOs; }
            set { _rainBombVOs = value; }
        }

        [GameObjectAttributes]
        [Category("Sound")]
        [Description("The sound to play when Annihilus prepares his Negative Bomb attack.")]
        public SoundID NegativeBombSoundLoop { get; set; } = new SoundID();

        [GameObjectAttributes]
        [Category("Sound")]
        [Description("The sound to play when Annihilus does his Negative Wave attack.")]
        public SoundID NegativeWaveSoundLoop { get; set; } = new SoundID();

        [GameObjectAttributes]
        [Category("Sound")]
        [Description("The sound to play when Annihilus does his Negative Rain attack.")]
        public SoundID NegativeRainSoundLoop { get; set; } = new SoundID();
        #endregion


        /// <summary>
        /// Set when one of this boss's hits or projectiles damages a player; Tick turns it into a
        /// Taunt once the current state allows one.
        /// </summary>
        bool _shouldLaunchTaunt;
        /// <summary>
        /// Damage taken while Vulnerable; reset only when a new stun starts, not on re-entry.
        /// </summary>
        private int _stunnedDamageCounter;
        /// <summary>
        /// Remaining stun time, kept across interruptions so that re-entering Vulnerable resumes
        /// the stun instead of restarting it.
        /// </summary>
        private float _stunnedTimer;
        /// <summary>
        /// Time left in the current hitstun loop, refreshed to HurtDuration by every counted hit.
        /// </summary>
        private float _stunnedHurtTimer;
        /// <summary>
        /// True from the first Vulnerable frame until the getup begins; while set, Idle, GetUp and
        /// FinishHurt all send Annihilus back into Vulnerable.
        /// </summary>
        private bool _hasStartedVulnerable;

        /// <summary>
        /// Attack waiting for a hop to land; FinishHop starts it and clears this.
        /// </summary>
        EnemyAttackSettings _hopNextAttack;

        /// <summary>
        /// NegativeWave attack waiting for the lane switch; StateLaneSwitchToStartAction starts it
        /// and clears it on exit.
        /// </summary>
        EnemyAttackSettings _laneSwitchNextAttack;

        // for NegativeCharge
        bool _chargeAppliedDisplacement;
        /// <summary>
        /// MaxSpeed seen on the previous Charge frame, so a network sync is forced only when it
        /// changes.
        /// </summary>
        Vector3 _previousChargeMaxSpeed;

        // for NegativeLeech
        float _grabStealthTimer;

        // for NegativeRush
        int _negativeRushCounter;
        /// <summary>
        /// False while waiting between dashes, true while dashing along _negativeRushDirection.
        /// </summary>
        bool _negativeRushMoving;
        bool _negativeRushIsOnScreen;
        /// <summary>
        /// Lets each dash choose its direction once; on clients ReadPacketInternal sets it instead
        /// of the local roll.
        /// </summary>
        bool _negativeRushDidChoseDirection;
        Vector2 _negativeRushDirection;
        /// <summary>
        /// Direction of the previous dash, used to reject near-repeats; the check may negate it in
        /// place.
        /// </summary>
        Vector2 _negativeRushPrevDirection;
        /// <summary>
        /// Only its Colors are used, to start the rush trail.
        /// </summary>
        TintedFlashAnimation _negativeRushFlash;
        /// <summary>
        /// Trail colours handed to _negativeRushFlash in Init.
        /// </summary>
        private static readonly Color[] _negativeRushTrailColors =
        {
            new Color(252, 241, 148, 192),
            new Color(254, 214, 003, 148),
            new Color(253, 171, 002, 64)
        };

        // for NegativeWave
        MeleeAttackStats _negativeWaveAttack;
        /// <summary>
        /// Waves for this attack, taken from the enraged or normal setting on state entry.
        /// </summary>
        int _negativeWaveCount;
        int _negativeWaveCounter;
        /// <summary>
        /// Index into the attack's ProjectileAttackSteps for the current wave; it also decides
        /// which projectiles in the wave fly.
        /// </summary>
        int _negativeWaveProjIndex;
        /// <summary>
        /// Set to !IsFlying on entry; together with _negativeWaveProjIndex it picks air or ground
        /// projectiles.
        /// </summary>
        bool _negativeWaveAir;
        float _negativeWaveDelayWaves;

        // for NegativeRain
        int _negativeRainCount;
        int _negativeRainCounter;
        float _negativeRainDelayMeteor;


        /// <summary>
        /// Each replicate flag marks data for the next packet, and WritePacketInternal clears it
        /// once written.
        /// </summary>
        bool _replicateShouldLaunchTaunt;
        bool _replicateNegativeRushDirection;
        bool _replicateNegativeRushStop;
        /// <summary>
        /// Whether the last rush stop was an interruption; sent with the stop flag and cleared
        /// after each write.
        /// </summary>
        bool _negativeRushInterrupted;

        // for vulnerability
        bool _transitionToVulnerable;

        // for negative bomb and rain vo's
        private float _rainBombVOCooldown;

        /// <summary>
        /// Asks for a packet whenever a replicate flag is pending, in addition to the base
        /// conditions.
        /// </summary>
        public override bool ShouldUpdateNetwork
        {
            get
            {
                return base.ShouldUpdateNetwork || _replicateShouldLaunchTaunt ||
                       _replicateNegativeRushDirection || _replicateNegativeRushStop;
            }
        }

        /// <summary>
        /// Uses the final boss fight track from the menu settings.
        /// </summary>
        public override MusicID Music => MenuSettings.Singleton.FinalBossFightMusic;

        /// <summary>
        /// Creates the rush trail and the meteor marker pool only outside the editor, then runs the
        /// base init and binds each animation id to this actor's Animator so later ID and GetAnimID
        /// lookups resolve against it.
        /// </summary>
        public override void Init()
        {
            if (!ContextManager.Singleton.EditorMode)
            {
                _trail = new Game.Effects.Trail(3, 0.05f, 4);
                GameObjectPoolManager.Singleton.AddPool(NegativeRainGroundMarkerFX, 20, true);
            }

            base.Init();

            TauntAnim.Source = Animator;
            StandingToVulnerableAnim.Source = Animator;
            DownToVulnerableAnim.Source = Animator;
            VulnerableAnim.Source = Animator;
            VulnerableHitstunAnim.Source = Animator;
            VulnerableToIdleAnim.Source = Animator;
            NegativeBombBreakAnim.Source = Animator;
            NegativeBlastAnim.Source = Animator;

            // Single-mode flash stepping every 1/30 second over the three trail colours.
            _negativeRushFlash = new TintedFlashAnimation(TintedFlashMode.Single, 1f / 30f, _negativeRushTrailColors);
        }

        /// <summary>
        /// Clears the replication flags, the pending taunt, the stun and the wave and rain counters
        /// so a reset boss starts outside Vulnerable; a VO cooldown of zero lets the first hint
        /// play at once.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            _replicateShouldLaunchTaunt = false;
            _replicateNegativeRushDirection = false;
            _replicateNegativeRushStop = false;
            _negativeRushInterrupted = false;

            _shouldLaunchTaunt = false;

            _hasStartedVulnerable = false;
            _negativeWaveCounter = 0;
            _negativeRainCounter = 0;

            _transitionToVulnerable = false;

            _rainBombVOCooldown = 0f;
        }

        /// <summary>
        /// Subscribes to MSG_BOSS_TRANSITION, which ProcessAttackResult sends and ProcessMessage
        /// handles on clients.
        /// </summary>
        protected override void AddMessageLinks()
        {
            base.AddMessageLinks();

            LinkMessage(MSG_BOSS_TRANSITION);
        }

        /// <summary>
        /// Handlers are added in the same order as AnnihilusState lists them.
        /// </summary>
        protected override void AddStates()
        {
            base.AddStates();

            _fsm.AddState(new State(StateNegativeRush));
            _fsm.AddState(new State(StateNegativeWave));
            _fsm.AddState(new State(StateNegativeRain));
            _fsm.AddState(new State(StateNegativeBombCharge));
            _fsm.AddState(new State(StateNegativeBomb));
            _fsm.AddState(new State(StateTaunt));
            _fsm.AddState(new State(StateVulnerable));
            _fsm.AddState(new State(StateLaneSwitchToStartAction));
        }

        /// <summary>
        /// Packet layout, which ReadPacketInternal reads in the same order: taunt flag then the
        /// taunt bool if set, rush direction flag then the Vector2 if set, rush stop flag then the
        /// interrupted bool if set, then base data. Clearing each flag after writing sends every
        /// event once.
        /// </summary>
        protected override void WritePacketInternal(BinaryWriter packetWriter, bool forGameSync)
        {
            packetWriter.Write(_replicateShouldLaunchTaunt);
            if (_replicateShouldLaunchTaunt)
            {
                packetWriter.Write(_shouldLaunchTaunt);
            }

            _replicateShouldLaunchTaunt = false;

            // used by negative rush
            packetWriter.Write(_replicateNegativeRushDirection);

            // used by negative rush
            if (_replicateNegativeRushDirection)
            {
                NetworkHelper.Write(packetWriter, _negativeRushDirection);
            }

            _replicateNegativeRushDirection = false;

            // used by negative rush
            packetWriter.Write(_replicateNegativeRushStop);

            // used by negative rush
            if (_replicateNegativeRushStop)
            {
                packetWriter.Write(_negativeRushInterrupted);
            }

            _replicateNegativeRushStop = false;

            // Cleared after writing so a later normal stop is not treated as an interruption by
            // OnNegativeRushChargeEnd.
            _negativeRushInterrupted = false;

            base.WritePacketInternal(packetWriter, forGameSync);
        }

        /// <summary>
        /// Mirrors WritePacketInternal. A received direction shifts the old one into
        /// _negativeRushPrevDirection and marks the direction as chosen so the client's dash can
        /// start; a received stop ends the current dash locally through OnNegativeRushChargeEnd.
        /// </summary>
        protected override void ReadPacketInternal(BinaryReader packetReader, bool forGameSync)
        {
            var should_launch_taunt = packetReader.ReadBoolean();
            if (should_launch_taunt)
            {
                _shouldLaunchTaunt = packetReader.ReadBoolean();
            }

            // used by negative rush
            var should_replicate_negative_projectile_direction = packetReader.ReadBoolean();
            if (should_replicate_negative_projectile_direction)
            {
                _negativeRushPrevDirection = _negativeRushDirection;

                _negativeRushDirection = NetworkHelper.ReadVector2(packetReader);
                _negativeRushDidChoseDirection = true;
            }

            // used by negative rush
            var should_replicate_negative_projectile_stop = packetReader.ReadBoolean();
            if (should_replicate_negative_projectile_stop)
            {
                _negativeRushInterrupted = packetReader.ReadBoolean();

                OnNegativeRushChargeEnd(_negativeRushInterrupted);
            }

            base.ReadPacketInternal(packetReader, forGameSync);
        }

        /// <summary>
        /// After the base tick, the authority turns a pending taunt into the Taunt state only from
        /// Idle, Roaming, Seeking or Pending, so a taunt never cuts into an attack or a stun.
        /// </summary>
        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            if (HasAuthority && _shouldLaunchTaunt && CanStateTriggerTaunt((EnemyState)_fsm.CurrentState))
            {
                _shouldLaunchTaunt = false;
                _fsm.ChangeState((byte) AnnihilusState.Taunt);
            }

            // While a stun is paused in another state such as Hurt or GetUp, its time still runs
            // out here; inside Vulnerable the state method does the counting.
            if (_hasStartedVulnerable && !_fsm.IsInState((byte) AnnihilusState.Vulnerable) && _stunnedTimer > 0)
            {
                _stunnedTimer -= deltaTime;
            }

            // Keeps falling below zero; PlayVulnerabilityVOHint only compares it with zero.
            _rainBombVOCooldown -= deltaTime;
        }

        /// <summary>
        /// When enrage starts, the authority forces the camera block to begin its next wave, if the
        /// current camera is a BeatEmUpCamera.
        /// </summary>
        protected override void OnAudioJustEnraged()
        {
            if (HasAuthority)
            {
                // If we are currently in a wave, ask to go to the next one even if normally we shouldn't.
                (Scene2d.Active.CurrentCamera as BeatEmUpCamera)?.CameraBlock.ForceStartNextWave();
            }
        }

        #region base enemy override

        /// <summary>
        /// Raises the damage during the two vulnerable attacks before the base applies it. For a
        /// landed hit during Vulnerable, adds the damage to the stun counter, refreshes the hitstun
        /// timer and plays the hitstun loop. Hits during the break, kneel-down or getup animations
        /// still go through base.Hurt but neither count toward the threshold nor interrupt the
        /// transition.
        /// </summary>
        public override bool Hurt(DamageInfo dmg)
        {
            if (_fsm.IsInState((byte)AnnihilusState.NegativeRain) || _fsm.IsInState((byte)AnnihilusState.NegativeBombCharge))
            {
                if (ReinforcedArmorHP > 0)
                {
                    dmg.Damage *= DamageMultiplierVulnerableAttack;
                }
            }

            var didHit = base.Hurt(dmg);
            var hit = Animator.CurrentAnimationID;
            if (didHit && _fsm.IsInState((byte) AnnihilusState.Vulnerable)
                       && hit != NegativeBombBreakAnim.GetAnimID()
                       && hit != VulnerableToIdleAnim.GetAnimID()
                       && hit != StandingToVulnerableAnim.GetAnimID()
                       && hit != DownToVulnerableAnim.GetAnimID())
            {
                // The cast to int drops any fractional damage.
                _stunnedDamageCounter += (int) dmg.Damage;

                _stunnedHurtTimer = HurtDuration;

                Face(Target);

                PlayAnimation(VulnerableHitstunAnim.ID);
            }

            return didHit;
        }

        /// <summary>
        /// Direct damage counts toward the stun threshold in Vulnerable with no animation check,
        /// unlike Hurt.
        /// </summary>
        public override void HurtDirect(int damage)
        {
            base.HurtDirect(damage);

            if (_fsm.IsInState((byte) AnnihilusState.Vulnerable))
            {
                _stunnedDamageCounter += damage;

                _stunnedHurtTimer = HurtDuration;

                Face(Target);

                PlayAnimation(VulnerableHitstunAnim.ID);
            }
        }

        /// <summary>
        /// A finishing blow starts the stun. On the ground and not flying, Annihilus enters
        /// Vulnerable at once; otherwise it goes through Hurt with _transitionToVulnerable set, and
        /// FinishHurt or StateGetUp complete the route.
        /// </summary>
        protected override void ProcessAttackResult(AttackResult attackResult, AttackResultProcessType processType)
        {
            base.ProcessAttackResult(attackResult, processType);

            if (attackResult.Result == AttackResultType.Finishblow)
            {
                if (!IsFlying && IsOnGround)
                {
                    _fsm.ChangeState((byte)AnnihilusState.Vulnerable);
                }
                else
                {
                    _transitionToVulnerable = true;

                    _fsm.ChangeState((byte)EnemyState.Hurt);
                }

                if (HasAuthority)
                {
                    // Peers receive 1 for the Hurt route and 0 when the flag is clear.
                    SendMessage(this, MSG_BOSS_TRANSITION, new IntNetworkMessageExtraInfo(_transitionToVulnerable ? 1 : 0), true, true);
                }
            }
        }

        /// <summary>
        /// Adds taunt requests from projectile hits and the client side of the boss transition to
        /// the base message handling.
        /// </summary>
        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            switch (messageType)
            {
                // Any projectile hit that damages a Player queues a taunt unless Annihilus is
                // already taunting.
                case MSG_ATTACK_RESULT:
                    if (param is ProjectileHitExtraInfo hit_info)
                    {
                        var attack_result = hit_info.Result;
                        var project = hit_info.Projectile;
                        if (attack_result != null && project != null && attack_result.DidDamage && attack_result.Victim is Player && !_fsm.IsInState((byte) AnnihilusState.Taunt))
                        {
                            _shouldLaunchTaunt = true;
                            _replicateShouldLaunchTaunt = true;
                        }
                    }
                    break;
                // Client side only. A value of 0 puts the client straight into Vulnerable unless
                // already there; a value of 1 only sets the flag, which FinishHurt or StateGetUp
                // later consume.
                case MSG_BOSS_TRANSITION:
                    {
                        if (HasAuthority)
                        {
                            return;
                        }

                        IntNetworkMessageExtraInfo in_param = (IntNetworkMessageExtraInfo) param;

                        _transitionToVulnerable = in_param.Value == 1;

                        if (!_transitionToVulnerable)
                        {
                            if (!_fsm.IsInState((byte) AnnihilusState.Vulnerable))
                            {
                                _fsm.ChangeState((byte)AnnihilusState.Vulnerable);
                            }
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// Queues a taunt when the attack did damage, or on any outcome while in Charge, before the
        /// base handles the result.
        /// </summary>
        public override void OnAttackOutcome(AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
        {
            if (attackResult.DidDamage || _fsm.CurrentState == (byte)EnemyState.Charge)
            {
                if (!_fsm.IsInState((byte) AnnihilusState.Taunt))
                {
                    _shouldLaunchTaunt = true;
                    _replicateShouldLaunchTaunt = true;
                }
            }

            base.OnAttackOutcome(attackResult, attackBoxIndex, vulnerabilityBoxIndex);
        }

        #endregion

        #region base enemy helper

        /// <summary>
        /// Tells the base which custom states are attacks; the Exit steps below pass NextState
        /// through this to decide how StopAttack ends the current attack. NegativeWave is not
        /// listed, so it falls to the base check.
        /// </summary>
        protected override bool IsStateAttackState(EnemyState state)
        {
            switch (state)
            {
                case (EnemyState) AnnihilusState.NegativeRush:
                case (EnemyState) AnnihilusState.NegativeRain:
                case (EnemyState) AnnihilusState.NegativeBomb:
                case (EnemyState) AnnihilusState.NegativeBombCharge:
                    return true;
                default:
                    return base.IsStateAttackState(state);
            }
        }

        /// <summary>
        /// States from which Tick may start a pending taunt; every other state returns false.
        /// </summary>
        protected bool CanStateTriggerTaunt(EnemyState state)
        {
            if (state == EnemyState.Idle
             || state == EnemyState.Roaming
             || state == EnemyState.Seeking
             || state == EnemyState.Pending)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds the AnnihilusAttackState names to the base list.
        /// </summary>
        public override List<string> GetAttackStateNames()
        {
            List<string> attack_state_names = base.GetAttackStateNames();

            GetAttackStateNamesAddStates(attack_state_names, typeof (AnnihilusAttackState));

            return attack_state_names;
        }

        #endregion

        #region attack, projectile, and grab

        /// <summary>
        /// Where to move before an attack state. Ranged keeps X and lines up with the target's Y.
        /// Charge stands NegativeLeechStartOffsetX from the target on Annihilus's current side,
        /// clamped to the attack area: target at X 500 with Annihilus at 800 gives 800, capped at
        /// AttackPositionTopRight.X. NegativeWave goes to the edge away from the target and chains
        /// the lane switch after the move.
        /// </summary>
        protected override Vector2? GetMoveToStartActionDestination(byte state)
        {
            if (state == (byte)EnemyState.PrimaryRangedAttack)
            {
                var pos_x = Position.X;
                var pos_y = Target.Position.Y;

                return new Vector2(pos_x, pos_y);
            }

            if (state == (byte)EnemyState.Charge)
            {
                float dest_x = 0f;

                var target_pos_x = Target.Position2D.X;
                if (target_pos_x < Position2D.X)
                {
                    dest_x = target_pos_x + NegativeLeechStartOffsetX;

                    if (dest_x > AttackPositionTopRight.X)
                    {
                        dest_x = AttackPositionTopRight.X;
                    }
                }
                else
                {
                    dest_x = target_pos_x - NegativeLeechStartOffsetX;

                    if (dest_x < AttackPositionTopLeft.X)
                    {
                        dest_x = AttackPositionTopLeft.X;
                    }
                }

                return Position2D.WithX(dest_x);
            }
            
            if (state == (byte)AnnihilusState.NegativeWave)
            {
                // On arrival, the move state hands over to the lane switch instead of the wave
                // itself.
                _moveToStartActionNextState = (byte) AnnihilusState.LaneSwitchToStartAction;

                // A target to the right picks the left edge plus NegativeWavePosOffsetX, otherwise
                // the right edge minus it; Y stays the same.
                float dest_x = Target.Position.X - Position.X > 0f ? AttackPositionTopLeft.X + NegativeWavePosOffsetX : AttackPositionTopRight.X - NegativeWavePosOffsetX;

                float dest_y = Position.Y;

                return new Vector2(dest_x, dest_y);
            }

            return base.GetMoveToStartActionDestination(state);
        }

        /// <summary>
        /// NegativeBlast reuses the base ranged attack state, which StateAttackRanged extends; the
        /// other attacks map to the custom states.
        /// </summary>
        protected override byte GetStateByEnemyAttackState(byte state)
        {
            switch ((AnnihilusAttackState)state)
            {
                case AnnihilusAttackState.NegativeBlast:
                    return (byte)EnemyState.PrimaryRangedAttack;
                case AnnihilusAttackState.NegativeRush:
                    return (byte)AnnihilusState.NegativeRush;
                case AnnihilusAttackState.NegativeWave:
                    return (byte) AnnihilusState.NegativeWave;
                case AnnihilusAttackState.NegativeRain:
                    return (byte)AnnihilusState.NegativeRain;
                case AnnihilusAttackState.NegativeBombCharge:
                    return (byte)AnnihilusState.NegativeBombCharge;
                case AnnihilusAttackState.NegativeBomb:
                    return (byte)AnnihilusState.NegativeBomb;
            }

            return base.GetStateByEnemyAttackState(state);
        }

        /// <summary>
        /// For attack index 1, aims for the side of the attack area opposite Annihilus at the
        /// target's Y and lets FinishHop start the attack on landing; every peer stores the attack
        /// but only the authority hops. A NegativeWave attack is stored for the lane switch before
        /// the base starts it.
        /// </summary>
        protected override bool StartEnemyAttack(EnemyAttackSettings atk)
        {
            if(atk.EnemyAttackState.Index == 1)
            {
                float dest_x = Position.X < AttackPositionCenter.X ? AttackPositionTopRight.X : AttackPositionTopLeft.X;

                Vector2 dest_pos = new Vector2(dest_x, Target.Position.Y);

                _hopNextAttack = atk;

                if (HasAuthority)
                {
                    StartHop(FindValidHopDestination(dest_pos), true, 0.5f);
                }

                return true;
            }

            if (atk.EnemyAttackState.Index == (int)AnnihilusAttackState.NegativeWave)
            {
                _laneSwitchNextAttack = atk;
            }

            return base.StartEnemyAttack(atk);
        }

        /// <summary>
        /// Skips armor regeneration when no armor is configured and in NegativeRain,
        /// NegativeBombCharge and Vulnerable, so the armor value set on entering those states stays
        /// put.
        /// </summary>
        public override void UpdateReinforcedArmor(float deltaTime)
        {
            if (ReinforcedArmorMaxHP <= 0)
            {
                return;
            }
            if (_fsm.IsInState((byte)AnnihilusState.NegativeRain) ||
                _fsm.IsInState((byte)AnnihilusState.NegativeBombCharge) ||
                _fsm.IsInState((byte)AnnihilusState.Vulnerable))
            {
                return;
            }

            base.UpdateReinforcedArmor(deltaTime);
        }

        /// <summary>
        /// When the hop was for an attack, faces the center and calls base.StartEnemyAttack
        /// directly; going through this class's override would start another hop for the same
        /// attack.
        /// </summary>
        protected override void FinishHop()
        {
            if (HasAuthority && _hopNextAttack != null)
            {
                Face(AttackPositionCenter);

                base.StartEnemyAttack(_hopNextAttack);

                _hopNextAttack = null;
            }
            else
            {
                base.FinishHop();
            }
        }

        /// <summary>
        /// Any stop not started by Annihilus itself clears a pending taunt, so a player breaking
        /// free does not trigger one.
        /// </summary>
        public override void StopGrab(StopGrabReason reason)
        {
            // don't want to fire taunt when breaking out of negative leech
            if (reason != StopGrabReason.OwnerInitiated)
            {
                _shouldLaunchTaunt = false;
            }

            base.StopGrab(reason);
        }

        /// <summary>
        /// Adds the meteor impact zone to the editor view of the selected boss.
        /// </summary>
        public override void RenderEditor()
        {
            base.RenderEditor();

            if (Selected)
            {
                Renderer.Singleton.DrawRectangle(ParisMath.OffsetExt(NegativeRainImpactZone, AttackPositionCenter), Color.LightGreen, 0f, false);
            }
        }

        #endregion


        #region custom processing

        /// <summary>
        /// Authority only. Places NegativeWaveProjPerWave projectiles just past the camera edge on
        /// Annihilus's side, spread evenly down the attack area and stepped outward into a
        /// diagonal, all fired along Annihilus's facing. With 5 projectiles and an area from Y 100
        /// to 200, the first sits at 100 + 100/6 ≈ 116.7 and the last at 100 + 500/6 ≈ 183.3,
        /// before the random shift.
        /// </summary>
        protected void SpawnNegativeWave()
        {
            for(int i = 0; i < NegativeWaveProjPerWave; ++i)
            {
                if(HasAuthority)
                {
                    var cam = Scene2d.Active?.CurrentCamera;

                    float pos_x = cam.Position.X;

                    int cam_width = cam.GetScreenZone().Width;

                    // Alternates by index: with _negativeWaveAir true, index 0 gives air
                    // projectiles and index 1 ground ones; false swaps them.
                    bool is_air_proj = _negativeWaveAir == (_negativeWaveProjIndex % 2 == 0);

                    bool proj_left = Position.X < AttackPositionCenter.X;

                    var stats = _negativeWaveAttack.ProjectileAttackSteps[_negativeWaveProjIndex];

                    // The right side adds the screen width to reach the right camera edge.
                    pos_x += (proj_left ? 0 : 1) * cam_width;

                    float max_proj_range_x = Math.Max(Math.Abs(NegativeWaveProjRangeX.Max), Math.Abs(NegativeWaveProjRangeX.Min));

                    // Outward offset: with the defaults, projectile 2 sits 40 + 12 + 2 * 10 = 72
                    // units beyond the edge.
                    float proj_ofset_x = ((proj_left ? -1 : 1) * (NegativeWaveProjStartOffsetX + max_proj_range_x + (i * NegativeWaveOffsetXBetweenProj)));

                    pos_x += proj_ofset_x;

                    float attack_pos_range_y = AttackPositionBottomLeft.Y - AttackPositionTopLeft.Y;

                    float pos_y = AttackPositionTopLeft.Y + ((attack_pos_range_y * (i + 1)) / (NegativeWaveProjPerWave + 1));

                    // Air projectiles use the flight floor offset, ground ones the playfield
                    // height at that spot; the step's Z offset is added afterwards.
                    float pos_z = is_air_proj ? GameSettings.Singleton.FlightFloorOffset : Scene2d.Active.Playfield.GetHeightAtPos(new Vector2(pos_x, pos_y)).Height;

                    Vector2 pos_random_min = new Vector2(NegativeWaveProjRangeX.Min, NegativeWaveProjRangeY.Min);

                    Vector2 pos_random_max = new Vector2(NegativeWaveProjRangeX.Max, NegativeWaveProjRangeY.Max);

                    Vector2 pos_random = ParisMath.GetRandom(pos_random_min, pos_random_max);

                    pos_x += pos_random.X;

                    pos_y += pos_random.Y;

                    pos_z += stats.Offset.Z;

                    Vector3 pos = new Vector3(pos_x, pos_y, pos_z);

                    Vector3 dir = (IsFacingRight ? Vector3.UnitX : (-Vector3.UnitX));

                    ProjectileAttackStats proj_stats = stats.ProjectileAttack;

                    ShootProjectileAttack(GetCurrentProjectileSpawnInfo(proj_stats), pos, dir);
                }
            }
        }

        /// <summary>
        /// Picks a random point on the vertical edge of the attack area on the facing side and aims
        /// at it. If the previous direction points the other way it is negated, so near opposites
        /// also count as repeats, and the loop rerolls while the angle is within
        /// NegativeRushAngleSkip. A zero previous direction, as on the first dash, accepts the
        /// first roll.
        /// </summary>
        private void NegativeRushChangeDirection()
        {
            _negativeRushPrevDirection = _negativeRushDirection;
            Vector2 top_pos, bottom_pos;
            if (IsFacingRight)
            {
                top_pos = AttackPositionTopRight;
                bottom_pos = AttackPositionBottomRight;
            }
            else
            {
                top_pos = AttackPositionTopLeft;
                bottom_pos = AttackPositionBottomLeft;
            }

            do
            {
                Vector2 new_dest = (top_pos + ((bottom_pos - top_pos) * ((float) ParisMath.GetRandom(0.0, 1.0))));

                _negativeRushDirection = new_dest - Position2D;
                _negativeRushDirection.Normalize();

                if(ParisMath.Dot(_negativeRushPrevDirection, _negativeRushDirection) < 0)
                {
                    _negativeRushPrevDirection = Vector2.Negate(_negativeRushPrevDirection);
                }
            } while (_negativeRushPrevDirection != new Vector2(0, 0) && ParisMath.Dot(_negativeRushPrevDirection, _negativeRushDirection) > Math.Cos(NegativeRushAngleSkip / 180.0 * Math.PI));
        }

        /// <summary>
        /// Ends one dash on every peer: clears the dash flags, counts the dash, zeroes the wait
        /// timer and faces the center. After an interruption it only stops the trail and lands;
        /// after the last dash it plays the recovery animation and enters Recover, which
        /// StateNegativeRush turns into FinishAttack.
        /// </summary>
        private void OnNegativeRushChargeEnd(bool wasInterrupted = false)
        {
            _negativeRushMoving = false;
            _negativeRushDidChoseDirection = false;
            _negativeRushIsOnScreen = false;

            ++_negativeRushCounter;

            _localTimer = 0;

            Face(AttackPositionCenter);

            if (_negativeRushInterrupted)
            {
                _trail.Stop();
                IsFlying = false;
                return;
            }

            if (_negativeRushCounter >= NegativeRushDirectionCount)
            {
                PlayAnimation(CurrentAttack.AnimNormal.AnimRecovery.ID);
                CurrentAttackPhase = AttackPhase.Recover;

                _trail.Stop();
            }
        }

        /// <summary>
        /// While a stun is pending, a finished Hurt returns to Vulnerable instead of the base
        /// recovery, consuming the transition flag.
        /// </summary>
        protected override void FinishHurt()
        {
            if (_transitionToVulnerable || _hasStartedVulnerable)
            {
                _transitionToVulnerable = false;
                _fsm.ChangeState((byte) AnnihilusState.Vulnerable);
                return;
            }

            base.FinishHurt();
        }

        /// <summary>
        /// Plays one random line from RainBombVOs at most once per cooldown; called when
        /// NegativeRain enters Main and when NegativeBombCharge starts.
        /// </summary>
        private void PlayVulnerabilityVOHint()
        {
            if (_rainBombVOCooldown <= 0)
            {
                _rainBombVOCooldown = RainBombVOCooldownDuration;

                int id = CharacterVORandomizer.Singleton.GetRandomSoundID(RainBombVOs);

                if (id >= 0)
                {
                    AudioManagerBase.Singleton.PlaySound(id);
                }
            }
        }

        #endregion

        #region states processing

        /// <summary>
        /// While a stun is pending, Idle only waits for the ground: Enter starts the kneel-down
        /// animation, and Enter and Update both switch to Vulnerable once IsOnGround, so
        /// StateVulnerable finds that animation playing and keeps it.
        /// </summary>
        protected override void StateIdle(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    if (_hasStartedVulnerable)
                    {
                        PlayAnimation(StandingToVulnerableAnim.ID);
                        if (IsOnGround)
                        {
                            _fsm.ChangeState((byte)AnnihilusState.Vulnerable);
                        }
                    }
                    else
                    {
                        base.StateIdle(stateStep, deltaTime);
                    }

                    break;
                case StateStep.Update:
                    if (_hasStartedVulnerable)
                    {
                        if (IsOnGround)
                        {
                            _fsm.ChangeState((byte)AnnihilusState.Vulnerable);
                        }
                    }
                    else
                    {
                        base.StateIdle(stateStep, deltaTime);
                    }

                    break;
                default:
                    base.StateIdle(stateStep, deltaTime);
                    break;
            }
        }

        /// <summary>
        /// Lies down for GetUpDelay, then enters Vulnerable if a stun is pending, otherwise plays
        /// GetUp or finishes the hurt. Armor holds for the whole state.
        /// </summary>
        protected override void StateGetUp(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // Stops all motion and leaves only gravity.
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);

                    HasArmor = true;

                    PlayAnimation(DownAnim.ID);

                    _localTimer = GetUpDelay;

                    break;
                case StateStep.Update:
                    if (_localTimer > 0.0f)
                    {
                        _localTimer -= deltaTime;

                        if (_localTimer <= 0.0f)
                        {
                            if (_transitionToVulnerable || _hasStartedVulnerable)
                            {
                                _transitionToVulnerable = false;

                                _fsm.ChangeState((byte)AnnihilusState.Vulnerable);
                            }
                            else if (GetUpAnim.IsValid)
                            {
                                PlayAnimation(GetUpAnim.ID);
                            }
                            else
                            {
                                FinishHurt();
                            }
                        }
                    }
                    else if (Animator.Finished || GetUpDelay <= 0)
                    {
                        // Reached when the getup animation ends, or straight away if GetUpDelay is
                        // zero or less.
                        FinishHurt();
                    }

                    break;

                case StateStep.Exit:
                    HasArmor = false;
                    // A new flying recovery delay is rolled on every exit.
                    _flyingRecoverDelayTimer = FlyingRecoverDelay.GetRandomFloat();
                    break;
            }
        }

        /// <summary>
        /// Stops, idles facing the target for TauntDelay, then plays TauntAnim and switches to
        /// Chasing once it finishes.
        /// </summary>
        protected void StateTaunt(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    BodyComponent.Displacement.ResetSpeed();

                    PlayAnimation(IdleAnim.ID);

                    Face(Target);

                    _localTimer = TauntDelay;
                    break;
                case StateStep.Update:
                    {
                        if (_localTimer > 0)
                        {
                            _localTimer -= deltaTime;
                        }
                        if (_localTimer <= 0 &&
                            Animator.CurrentAnimationID != TauntAnim.GetAnimID())
                        {
                            PlayAnimation(TauntAnim.ID);
                        }

                        if (Animator.Finished && Animator.CurrentAnimationID == TauntAnim.GetAnimID())
                        {
                            _fsm.ChangeState((byte)EnemyState.Chasing);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Kneeling stun. Enter starts a new stun only when none is pending, so re-entry after Hurt
        /// or GetUp keeps the remaining time and damage. Update plays the transition into the
        /// kneel, loops hitstun, counts down and leaves through VulnerableToIdleAnim when time runs
        /// out or damage reaches VulnerableDamageThreshold. Exit restores armor only if the stun
        /// has ended.
        /// </summary>
        protected void StateVulnerable(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    if (!_hasStartedVulnerable)
                    {
                        _stunnedTimer = VulnerableDuration;
                        _stunnedDamageCounter = 0;
                    }

                    _hasStartedVulnerable = true;

                    IsFlying = false;

                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
                    BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);

                    // Permanent armor and zero reinforced armor for the stun; zero armor also
                    // turns off the damage multiplier in Hurt.
                    HasPermanentArmor = true;
                    ReinforcedArmorHP = 0;
                    ReinforcedArmorRepairDamageCounter = 0;
                    ReinforcedArmorRepairTimer = 0;

                    // Idle may already have started the kneel-down.
                    if (Animator.CurrentAnimationID == StandingToVulnerableAnim.GetAnimID() ||
                        Animator.CurrentAnimationID == NegativeBombBreakAnim.GetAnimID() ||
                        Animator.CurrentAnimationID == DownToVulnerableAnim.GetAnimID())
                    {
                        // already in transition
                        break;
                    }

                    // Entry animation: the bomb break after NegativeBombCharge, down-to-kneel
                    // after GetUp, otherwise the standing kneel.
                    if (_fsm.PreviousState == (byte)AnnihilusState.NegativeBombCharge)
                    {
                        PlayAnimation(NegativeBombBreakAnim.ID);
                    }
                    else if (_fsm.PreviousState == (byte)EnemyState.GetUp)
                    {
                        PlayAnimation(DownToVulnerableAnim.ID);
                    }
                    else if (Animator.CurrentAnimationID != StandingToVulnerableAnim.GetAnimID())
                    {
                        PlayAnimation(StandingToVulnerableAnim.ID);
                    }

                    break;


                case StateStep.Update:
                    if (Animator.CurrentAnimationID == NegativeBombBreakAnim.GetAnimID() ||
                        Animator.CurrentAnimationID == StandingToVulnerableAnim.GetAnimID() ||
                        Animator.CurrentAnimationID == DownToVulnerableAnim.GetAnimID())
                    {
                        if (Animator.Finished)
                        {
                            PlayAnimation(VulnerableAnim.ID);
                        }
                        else if (_stunnedTimer == VulnerableDuration)
                        {
                            // On a fresh stun the timer still equals VulnerableDuration, so this
                            // break keeps the countdown from starting until the transition ends; a
                            // resumed stun already has less time and keeps counting.
                            break;
                        }
                    }
                    // A GetUp animation that finishes in this state falls back to the kneel loop.
                    if (Animator.Finished && Animator.CurrentAnimationID == GetUpAnim.GetAnimID())
                    {
                        PlayAnimation(VulnerableAnim.ID);
                    }

                    if (Animator.CurrentAnimationID == VulnerableHitstunAnim.GetAnimID())
                    {
                        _stunnedHurtTimer -= deltaTime;

                        // Replays the hitstun while hits keep refreshing its timer, then returns
                        // to the kneel.
                        if (Animator.Finished && _stunnedHurtTimer > 0)
                        {
                            PlayAnimation(VulnerableHitstunAnim.ID);
                        }
                        else if (_stunnedHurtTimer <= 0)
                        {
                            PlayAnimation(VulnerableAnim.ID);
                        }
                    }

                    // No countdown while frozen.
                    if (IsFrozen)
                    {
                        break;
                    }

                    _stunnedTimer -= deltaTime;

                    if (Animator.CurrentAnimationID != VulnerableToIdleAnim.GetAnimID())
                    {
                        // The stun ends here; clearing _hasStartedVulnerable lets Exit restore
                        // armor and stops Idle, GetUp and FinishHurt from routing back into
                        // Vulnerable.
                        if (_stunnedTimer <= 0f || _stunnedDamageCounter >= VulnerableDamageThreshold)
                        {
                            PlayAnimation(VulnerableToIdleAnim.ID);
                            _hasStartedVulnerable = false;
                            HasPermanentArmor = false;

                            _stunnedTimer = 0f;
                            ReinforcedArmorHP = ReinforcedArmorMaxHP;
                        }
                    }

                    if (Animator.Finished && Animator.CurrentAnimationID == VulnerableToIdleAnim.GetAnimID())
                    {
                        _fsm.ChangeState((byte)EnemyState.Chasing);
                    }

                    break;

                case StateStep.Exit:
                    // Leaving with the stun still pending keeps the permanent armor and the
                    // remaining time for the next entry.
                    if (!_hasStartedVulnerable)
                    {
                        HasPermanentArmor = false;

                        _stunnedTimer = 0f;
                        ReinforcedArmorHP = ReinforcedArmorMaxHP;
                    }
                    break;
            }
        }

        /// <summary>
        /// Switches between the flying and ground lanes before NegativeWave: the authority flips
        /// IsFlying, then Update waits until landed or risen to flight height and starts the stored
        /// attack, or chases if none is stored.
        /// </summary>
        protected void StateLaneSwitchToStartAction(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // Client attacks cannot push Annihilus during the switch; restored on exit.
                    CanBeMovedByClientAttack = false;

                    Face(Target);

                    PlayAnimation(IdleAnimFlying.ID);

                    if (HasAuthority)
                    {
                        IsFlying = !IsFlying;
                    }

                    _switchFlyingToTargetDelayTimer = SwitchFlyingToTargetDelayInitial.GetRandomFloat();

                    // Dropping to the ground starts idle movement.
                    if (!IsFlying)
                    {
                        StartIdleMovement();
                    }
                    break;

                case StateStep.Update:
                    if ((!IsFlying && IsOnGround) ||
                                    (IsFlying && Position.Z >= GameSettings.Singleton.FlightFloorOffset + BodyComponent.FloorHeightIgnoringPits))
                    {
                        BodyComponent.Displacement.ResetSpeed();

                        if (_laneSwitchNextAttack != null)
                        {
                            StartEnemyAttackState(_laneSwitchNextAttack.EnemyAttackState.Index);
                        }
                        else
                        {
                            _fsm.ChangeState((byte)EnemyState.Chasing);
                        }
                    }

                    break;
                case StateStep.Exit:
                    CanBeMovedByClientAttack = true;

                    _laneSwitchNextAttack = null;

                    break;
            }
        }

        /// <summary>
        /// Leech follow-up. Loads GrabAttack and plays its start animation, then in Main heals
        /// GrabStealthHealAmount every GrabStealthDuration while a target is held. Losing the
        /// target stops the grab, and reaching GrabDuration moves on to GrabHit.
        /// </summary>
        protected override void StateGrab(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    CurrentAttack = GrabAttack.GetAttack<MeleeAttackStats>();
                    CurrentAttackPhase = AttackPhase.Start;

                    BodyComponent.Displacement.Speed = new Vector3(0, 0, 0);
                    BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);

                    StartGrab();

                    PlayAnimation(CurrentAttack.AnimNormal.AnimStart.ID);

                    _localTimer = 0;

		            _grabStealthTimer = 0;

                    if (CurrentAttack.HardStopOnStart)
                    {
                        BodyComponent.Displacement.ResetSpeed();
                    }

                    break;

                case StateStep.Update:
                    _localTimer += deltaTime;

                    if (CurrentAttackPhase == AttackPhase.Start)
                    {
                        if (Animator.Finished)
                        {
                            CurrentAttackPhase = AttackPhase.Main;
                        }

                        break;
                    }
                    else
                    {
                        // With the defaults, this heals 100 HP each second, the first time on
                        // entering Main.
                        if (_grabStealthTimer > 0)
			            {
                            _grabStealthTimer -= deltaTime;
                        }
                        else
                        {
                            _grabStealthTimer = GrabStealthDuration;

                            if (GrabTarget != null)
                            {
                                 PlayAnimation(CurrentAttack.AnimNormal.AnimLoop.ID);
                                 Heal(GrabStealthHealAmount);
                                 SendUpdateBossHPMessage = true;
                            }
                        }
                    }

                    if (GrabTarget == null)
                    {
                        StopGrab(StopGrabReason.AttackerDisappeared);
                    }
                    else if (_localTimer >= GrabDuration)
                    {
                        _fsm.ChangeState((byte)EnemyState.GrabHit);
                    }

                    break;
                case StateStep.Exit:
                    // Leaving for anything other than GrabHit or GrabGetup releases the player.
                    if (_fsm.NextState != (byte)EnemyState.GrabHit && _fsm.NextState != (byte)EnemyState.GrabGetup)
                    {
                        StopGrab(StopGrabReason.AttackerInterrupted);
                    }

                    break;
            }
        }

        /// <summary>
        /// Leech charge on top of the base charge. Enter clears the grab target and prepares the
        /// grab detection damage. On the authority in Main, a caught target stops all motion and
        /// starts the grab; otherwise the dash is launched once along GetChargeDirection.
        /// </summary>
        protected override void StateCharge(StateStep stateStep, float deltaTime)
        {
            base.StateCharge(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.Enter:
                    SetGrabTarget(null);

                    CurrentGrabDetectionDamageInfo = CurrentAttack.GenerateDamageInfo(this);

                    HasArmor = true;

                    _chargeAppliedDisplacement = false;
                    _previousChargeMaxSpeed = Vector3.Zero;

                    break;
                case StateStep.Update:

                    if (HasAuthority && CurrentAttackPhase == AttackPhase.Main)
                    {
                        if (GrabTarget != null)
                        {
                            BodyComponent.Displacement.Speed = new Vector3(0, 0, 0);
                            BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
                            BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);

                            _fsm.ChangeState((byte)EnemyState.GrabActionStart);
                        }
                        else
                        {
                            if (!_chargeAppliedDisplacement)
                            {
                                Face(Target);

                                Vector2 direction = GetChargeDirection();

                                // Speed and deceleration scale the 2D direction; MaxSpeed copies
                                // that speed with gravity's Z cap.
                                BodyComponent.Displacement.Speed = new Vector3((CurrentAttack.HorizontalDisplacement.Speed * direction), 0.0f);
                                BodyComponent.Displacement.Acceleration = new Vector3((CurrentAttack.HorizontalDisplacement.Deceleration * direction), GravityAcceleration);
                                BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Speed.WithZ(GravityMaxSpeed);

                                _chargeAppliedDisplacement = true;
                            }

                            // A changed MaxSpeed forces a sync so clients see the new dash.
                            if (BodyComponent.Displacement.MaxSpeed != _previousChargeMaxSpeed)
                            {
                                ForceNetworkSync = true;
                            }

                            _previousChargeMaxSpeed = BodyComponent.Displacement.MaxSpeed;
                        }
                    }

                    break;
                case StateStep.Exit:
                {
                    HasArmor = false;
                }
                    break;
            }
        }

        /// <summary>
        /// Dash sequence. Enter sets _wasStateInterrupted, which is cleared only when recovery
        /// finishes, so any earlier exit counts as an interruption. The timer starts at the change
        /// delay, so the first dash leaves on the first Main frame; later dashes wait
        /// NegativeRushChangeDirectionDelay after OnNegativeRushChargeEnd zeroes it.
        /// </summary>
        protected void StateNegativeRush(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    Face(AttackPositionCenter);

                    _negativeRushMoving = false;
                    _negativeRushCounter = 0;
                    _negativeRushIsOnScreen = false;
                    _negativeRushDidChoseDirection = false;

                    _negativeRushDirection = new Vector2(0, 0);
                    _negativeRushPrevDirection = new Vector2(0, 0);

                    _negativeRushInterrupted = false;
                    _wasStateInterrupted = true;

                    StartAttack(CurrentAttack, false);

                    _localTimer = NegativeRushChangeDirectionDelay;

                    break;
                case StateStep.Update:
                    if (Animator.Finished && CurrentAttackPhase == AttackPhase.Start)
                    {
                        PlayAnimation(CurrentAttack.AnimNormal.AnimLoop.ID);
                        CurrentAttackPhase = AttackPhase.Main;
                        // The trail starts with the loop and is stopped by
                        // OnNegativeRushChargeEnd.
                        _trail.Start(_negativeRushFlash.Colors);
                    }

                    if (CurrentAttackPhase == AttackPhase.Main)
                    {
                        if (!_negativeRushMoving)
                        {
                            // Only the authority rolls a direction and flags it for replication;
                            // clients wait for ReadPacketInternal.
                            if (HasAuthority && !_negativeRushDidChoseDirection)
                            {
                                NegativeRushChangeDirection();
                                _negativeRushDidChoseDirection = true;
                                _replicateNegativeRushDirection = true;
                            }

                            _localTimer += deltaTime;

                            if (_localTimer >= NegativeRushChangeDirectionDelay)
                            {
                                _localTimer = 0;
                                _negativeRushMoving = true;
                            }
                        }
                        else
                        {
                            // True on the first moving frame of each dash and on every frame fully
                            // on screen; each time, camera collisions are tried.
                            if (!_negativeRushIsOnScreen || IsFullyOnScreen)
                            {
                                 _negativeRushIsOnScreen = true;

                                TryActivateCameraCollisions();
                            }

                            // Hitting a playfield bound or the camera edge ends the dash; only the
                            // authority counts it and replicates the stop.
                            if (BodyComponent.HasCollidedWithPlayfieldOnX || BodyComponent.HasCollidedWithPlayfieldOnY || BodyComponent.CameraCollision.X != 0)
                            {
                                BodyComponent.Displacement.Speed = new Vector3(0, 0, BodyComponent.Displacement.Speed.Z);
                                BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
                                BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);

                                if (HasAuthority)
                                {
                                    _replicateNegativeRushStop = true;

                                    OnNegativeRushChargeEnd();
                                }
                            }
                            else
                            {
                                // Speed is reapplied every frame along the chosen direction.
                                BodyComponent.Displacement.Speed = new Vector3((CurrentAttack.HorizontalDisplacement.Speed * _negativeRushDirection), 0.0f);
                                                                BodyComponent.Displacement.Acceleration = new Vector3((CurrentAttack.HorizontalDisplacement.Deceleration * _negativeRushDirection), GravityAcceleration);
                                BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Speed.WithZ(GravityMaxSpeed);
                            }
                        }
                    }

                    if (Animator.Finished && CurrentAttackPhase == AttackPhase.Recover)
                    {
                        _wasStateInterrupted = false;

                        FinishAttack();
                    }

                    break;
                case StateStep.Exit:
                    // Applies and replicates an interrupted stop, which stops the trail and lands
                    // Annihilus.
                    if (_wasStateInterrupted)
                    {
                        _negativeRushInterrupted = true;

                        _replicateNegativeRushStop = true;

                        OnNegativeRushChargeEnd(_negativeRushInterrupted);
                    }

                    // StopAttack is told whether another attack follows, by the next state, a
                    // pending delay or a pending hop.
                    StopAttack(IsStateAttackState((EnemyState)_fsm.NextState) || _hasStartedNextAttackDelay || _hasStartedNextAttackHop);

                    break;
            }
        }

        /// <summary>
        /// Fires _negativeWaveCount waves, one every _negativeWaveDelayWaves seconds of Main, using
        /// the enraged count and delay when enraged, then plays the recovery animation and
        /// finishes.
        /// </summary>
        protected void StateNegativeWave(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    Face(AttackPositionCenter);

                    _negativeWaveAir = !IsFlying;
                    _negativeWaveCount = IsEnraged ? NegativeWaveEnragedCount : NegativeWaveCount;
                    _negativeWaveDelayWaves = IsEnraged ? NegativeWaveEnragedDelayWaves : NegativeWaveDelayWaves;
                    _negativeWaveCounter = 0;

                    StartAttack(CurrentAttack, false);

                    // Kept for SpawnNegativeWave, which reads its ProjectileAttackSteps; cleared
                    // on exit.
                    _negativeWaveAttack = CurrentAttack;

                    _localTimer = 0;

                    break;
                case StateStep.Update:
                    _localTimer += deltaTime;

                    if (CurrentAttackPhase == AttackPhase.Start && Animator.Finished)
                    {
                        PlayAnimation(CurrentAttack.AnimNormal.AnimLoop.ID);
                        CurrentAttackPhase = AttackPhase.Main;

                        _localTimer = 0;
                    }

                    if (CurrentAttackPhase == AttackPhase.Main)
                    {
                        AudioManagerBase.Singleton.PlaySound(NegativeWaveSoundLoop);

                        // The counter starts at 0, so the first wave spawns on the first Main
                        // frame; with a 1.4 delay and 4 waves they spawn at 0, 1.4, 2.8 and 4.2
                        // seconds.
                        if (_localTimer / _negativeWaveDelayWaves >= _negativeWaveCounter)
                        {
                            // The second wave always uses step 0; the others take a step index
                            // from ParisMath.GetRandom(0, 1).
                            if (_negativeWaveCounter == 1)
                            {
                                _negativeWaveProjIndex = 0;
                            }
                            else
                            {
                                _negativeWaveProjIndex = ParisMath.GetRandom(0, 1);
                            }

                            SpawnNegativeWave();
                            ++_negativeWaveCounter;
                        }
                        // Recovery starts after the last wave; with an empty recovery animation
                        // the current one is left to finish.
                        if (_negativeWaveCounter >= _negativeWaveCount)
                        {
                            if (!CurrentAttack.AnimNormal.AnimRecovery.IsEmpty)
                            {
                                PlayAnimation(CurrentAttack.AnimNormal.AnimRecovery.ID);
                            }

                            CurrentAttackPhase = AttackPhase.Recover;
                        }
                    }

                    if (Animator.Finished && CurrentAttackPhase == AttackPhase.Recover)
                    {
                        FinishAttack();
                    }
                    break;
                case StateStep.Exit:
                    _negativeWaveAttack = null;

                    StopAttack(IsStateAttackState((EnemyState)_fsm.NextState) || _hasStartedNextAttackDelay || _hasStartedNextAttackHop);
                    break;
            }
        }

        /// <summary>
        /// Meteor rain. After NegativeRainStartDelay, Main drops a meteor every
        /// _negativeRainDelayMeteor seconds until _negativeRainCount have fallen, then waits
        /// NegativeRainEndDelay and plays recovery. Damage taken is multiplied and armor
        /// regeneration is paused in this state.
        /// </summary>
        protected void StateNegativeRain(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    {
                        // Retargets and faces the target on entry when the attack settings ask for
                        // it.
                        var attack = CurrentAttack as EnemyAttackStats;

                        if (attack != null)
                        {
                            if (attack.ShouldChangeTargetOnStart)
                            {
                                UpdateTarget();
                            }

                            if (attack.ShouldFaceTarget)
                            {
                                Face(Target);
                            }
                        }
                    }

                    _negativeRainCounter = 0;
                    _negativeRainCount = IsEnraged ? NegativeRainEnragedCount : NegativeRainCount;
                    _negativeRainDelayMeteor = IsEnraged ? NegativeRainEnragedDelayMeteor : NegativeRainDelayMeteor;

                    StartAttack(CurrentAttack, false);

                    _localTimer = 0;

                    break;
                case StateStep.Update:
                    _localTimer += deltaTime;

                    if (CurrentAttackPhase == AttackPhase.Start)
                    {
                        if (Animator.Finished && Animator.CurrentAnimationName != CurrentAttack.AnimNormal.AnimLoop.ID)
                        {
                            PlayAnimation(CurrentAttack.AnimNormal.AnimLoop.ID);
                        }

                        if (_localTimer >= NegativeRainStartDelay)
                        {
                            // The timer is zeroed so meteor timing counts from the start of Main.
                            _localTimer = 0;
                            CurrentAttackPhase = AttackPhase.Main;
                            PlayVulnerabilityVOHint();
                        }
                    }
                    if (CurrentAttackPhase == AttackPhase.Main)
                    {
                        AudioManagerBase.Singleton.PlaySound(NegativeRainSoundLoop);

                        // The counter advances on every peer but only the authority spawns; with
                        // 20 meteors every 0.35 seconds, the last falls 6.65 seconds into Main.
                        if (_localTimer / _negativeRainDelayMeteor >= _negativeRainCounter)
                        {
                            if (HasAuthority)
                            {
                                ProjectileAttackStep attack_step = CurrentAttack.ProjectileAttackSteps.FirstOrDefault();
                                ProjectileAttackStats stats = attack_step.ProjectileAttack;

                                // get center + random for x and y
                                Vector2 impact_target_pos = AttackPositionCenter + ParisMath.GetRandom(NegativeRainImpactZone);
                                Vector3 impact_target_pos_3d = new Vector3(impact_target_pos.X,
                                                                           impact_target_pos.Y,
                                                                           Scene2d.Active.Playfield.GetHeightAtPos(impact_target_pos).Height);
                                Vector3 direction = attack_step.Direction;
                                // Starts NegativeRainMeteorSpawnDistance back along the step's
                                // direction so the meteor travels into the marked point.
                                Vector3 pos = impact_target_pos_3d + (-Vector3.Normalize(direction) * NegativeRainMeteorSpawnDistance);

                                GameObjectPoolManager.Singleton.SpawnObject(NegativeRainGroundMarkerFX, impact_target_pos_3d, true, true);
                                ShootProjectileAttack(GetCurrentProjectileSpawnInfo(stats), pos, direction);
                            }
                            ++_negativeRainCounter;
                        }
                        if (_negativeRainCounter >= _negativeRainCount)
                        {
                            _localTimer = 0;
                            CurrentAttackPhase = AttackPhase.Recover;
                        }
                    }
                    // The timer was zeroed on entering Recover, so recovery waits the full end
                    // delay.
                    if (CurrentAttackPhase == AttackPhase.Recover && _localTimer >= NegativeRainEndDelay)
                    {
                        if (!CurrentAttack.AnimNormal.AnimRecovery.IsEmpty &&
                            Animator.CurrentAnimationName != CurrentAttack.AnimNormal.AnimRecovery.ID)
                        {
                            PlayAnimation(CurrentAttack.AnimNormal.AnimRecovery.ID);
                        }

                        if (Animator.Finished)
                        {
                            _wasStateInterrupted = false;

                            FinishAttack();
                        }
                    }

                    break;
                case StateStep.Exit:
                    StopAttack(IsStateAttackState((EnemyState)_fsm.NextState) || _hasStartedNextAttackDelay || _hasStartedNextAttackHop);
                    break;
            }
        }
        /// <summary>
        /// Charges for NegativeBombChargeDuration seconds of Main, then switches to NegativeBomb. A
        /// finishing blow meanwhile leads to Vulnerable, which plays NegativeBombBreakAnim because
        /// this was the previous state.
        /// </summary>
        protected void StateNegativeBombCharge(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    {
                        var attack = CurrentAttack as EnemyAttackStats;

                        if (attack != null)
                        {
                            if (attack.ShouldChangeTargetOnStart)
                            {
                                UpdateTarget();
                            }

                            if (attack.ShouldFaceTarget)
                            {
                                Face(Target);
                            }
                        }
                    }

                    StartAttack(CurrentAttack, false);

                    _localTimer = 0;

                    _wasStateInterrupted = true;

                    PlayVulnerabilityVOHint();
                    break;
                case StateStep.Update:
                    if (Animator.Finished && CurrentAttackPhase == AttackPhase.Start)
                    {
                        PlayAnimation(CurrentAttack.AnimNormal.AnimLoop.ID);
                        CurrentAttackPhase = AttackPhase.Main;
                    }

                    if (CurrentAttackPhase == AttackPhase.Main)
                    {
                        AudioManagerBase.Singleton.PlaySound(NegativeBombSoundLoop);

                        _localTimer += deltaTime;

                        // Clearing the flag marks the charge as completed before the switch.
                        if (_localTimer >= NegativeBombChargeDuration)
                        {
                            _wasStateInterrupted = false;

                            _fsm.ChangeState((byte)AnnihilusState.NegativeBomb);
                        }
                    }

                    break;
                case StateStep.Exit:
                    StopAttack(IsStateAttackState((EnemyState)_fsm.NextState) || _hasStartedNextAttackDelay || _hasStartedNextAttackHop);

                    break;
            }
        }
        /// <summary>
        /// Swaps in NegativeBombAttack on Enter, then runs the base attack state for every step.
        /// </summary>
        protected void StateNegativeBomb(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    CurrentAttack = NegativeBombAttack.GetAttack<MeleeAttackStats>();
                    break;
                case StateStep.Update:
                case StateStep.Exit:
                    break;
            }

            BaseStateAttack(stateStep, deltaTime);
        }

        /// <summary>
        /// For NegativeBlast, once Recover starts while the blast animation is still showing,
        /// switches to the recovery animation before the base update runs.
        /// </summary>
        protected override void StateAttackRanged(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Update:
                    if (CurrentAttack.ID == NegativeBlastAttack.ID && CurrentAttackPhase == AttackPhase.Recover && Animator.CurrentAnimationID == NegativeBlastAnim.GetAnimID())
                    {
                        PlayAnimation(CurrentAttack.AnimNormal.AnimRecovery.ID);
                    }
                    break;
            }

            base.StateAttackRanged(stateStep, deltaTime);
        }

        #endregion
    }
}
