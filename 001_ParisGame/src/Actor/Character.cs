 /*
  * Holds the editor-tunable settings and the per-instance combat, animation, movement, shadow,
  * effect and health-regen state of an abstract fighting character built on Actor2d. Public
  * auto-properties carry GameObjectAttributes plus Category and Description metadata. Many also
  * carry a ConditionalProperty attribute that names one of the static predicates at the end of the
  * class by a full string path, so that predicate decides, per object, whether the property
  * applies. Protected fields hold the helper objects and scratch values used for hurt, knockdown,
  * throw, grab, homing, shadow and status-effect handling. The constructor sets the health bounds
  * and two damage-taker flags, then registers the status effect list as the first entry of the
  * component list.
  */
 using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.Data;
using Paris.Engine.Effects;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Input;
using Paris.Engine.Messaging;
using Paris.Engine.Types;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Damage;
using Paris.Game.Data;
using Paris.Game.Effects;
using Paris.Game.Messaging.Entity_Messages;
using Paris.Game.System.Components;
using Paris.Engine.Utilities;

namespace Paris.Game.Actor
{
	/// <summary>
	/// Character
	/// </summary>
	/// <seealso cref="Paris.Engine.IGameObject" />
	/// <seealso cref="Paris.Engine.Combat.IDamageTaker" />
	/// <seealso cref="Paris.Engine.Combat.IHealthStat" />
	/// <seealso cref="Paris.Engine.Combat.IFreezable" />
	/// <seealso cref="Paris.Engine.Combat.IPushback" />
	/// <seealso cref="Paris.Engine.Combat.IShakable" />
	/// <seealso cref="Paris.Engine.Scene.IAutoScrollObject" />
	public abstract partial class Character : global::Paris.Engine.Actor2d, global::Paris.Engine.Combat.IDamageTaker, global::Paris.Engine.Combat.IHealthStat, global::Paris.Engine.Combat.IFreezable, global::Paris.Engine.Combat.IPushback, global::Paris.Engine.Combat.IShakable, global::Paris.Engine.Scene.IAutoScrollObject, global::Paris.Engine.IGameObject
	{
		/// <summary>
		/// The Movement properties below write "Movement" as a literal instead of using this
		/// constant, and the regen properties use their own "Health Regen" string. Editing these
		/// constants therefore does not regroup any property declared here.
		/// </summary>
		protected const string CATEGORY_MOVEMENT = "Movement";
		protected const string CATEGORY_HEALTH = "Health";
		protected const string CATEGORY_VFX = "VFX";
		protected const string CATEGORY_SHADOW = "Shadow";
		protected const string CATEGORY_ATTACKS = "Attacks";
		protected const string CATEGORY_HUD = "HUD";

		protected const float STATUS_EFFECT_DEPTH_OFFSET = 0.003f;

		#region Attributes

		#region Main

		/// <summary>
		/// ShakeOnHurt and ShakeOnParry both start true, so a character has to set them false
		/// explicitly to opt out.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Combat")]
		[global::System.ComponentModel.Description("")]
		public bool ShakeOnHurt
		{
			get;
			set;
		} = true;

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Combat")]
		[global::System.ComponentModel.Description("")]
		public bool ShakeOnParry
		{
			get;
			set;
		} = true;

		/// <summary>
		/// StaticCanBeKnockdown reads this flag for Characters. Setting it false makes that
		/// predicate return false for every property tagged with it, including KnockdownThreshold,
		/// KnockdownImpulseScale, the three knockdown animations and KnockdownSound.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Combat")]
		[global::System.ComponentModel.Description("Can be knocked down?")]
		public bool CanKnockdown
		{
			get;
			set;
        } = true;

		/// <summary>
		/// Number of received hits before a knockdown. -1 means no threshold (never knocked down with hit count)
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Combat")]
		[global::System.ComponentModel.Description("Number of received hits before a knockdown. -1 means no threshold (never knocked down with hit count)")]
		[ConditionalPropertyAttribute("Paris.Game.Actor.Character.StaticCanBeKnockdown", false, nameof(KnockdownThreshold))]
		public int KnockdownThreshold
        {
            get;
            set;
        } = -1;

        /// <summary>
        /// Amount to scale knockdown impulses by.
		/// 1.0 is normal knockdown speed, 0.5 is half as fast, 2.0 is twice as fast, etc.
        /// </summary>
        [GameObjectAttributes]
        [global::System.ComponentModel.Category("Combat")]
        [global::System.ComponentModel.Description("Amount to scale knockdown impulses by. 1.0 = normal speed, 0.5 = half speed, 2.0 = double speed, etc.")]
        [ConditionalPropertyAttribute("Paris.Game.Actor.Character.StaticCanBeKnockdown", false, nameof(KnockdownImpulseScale))]
        public float KnockdownImpulseScale
        {
            get;
            set;
        } = 1;

        /// <summary>
        /// Gated by StaticCanGrab, which reads CanGrab on Characters and returns false for any
        /// Breakable. The default pivot-to-pivot distance is 37 along X and -0.1 along Y.
        /// </summary>
        [GameObjectAttributes]
		[ConditionalPropertyAttribute("Paris.Game.Actor.Character.StaticCanGrab", false, nameof(GrabVictimOffset))]
		[global::System.ComponentModel.Category("Combat")]
		[global::System.ComponentModel.Description("Pivot to pivot distance between Grabber and Victim.")]
		public Vector2 GrabVictimOffset {
			get; 
			set;
		} = new Vector2(37.0f, -0.1f);

		/// <summary>
		/// The default is read from GameSettings.Singleton while each instance is being
		/// initialized. The singleton must therefore be available before any Character is
		/// constructed, or this initializer fails.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Combat")]
		[global::System.ComponentModel.Description("")]
		public Engine.Types.Range VulnerabilityBoxDepth
		{
			get;
			set;
		} = GameSettings.Singleton.DefaultVulnerabilityDepth;

		/// <summary>
		/// The four bounce impulses differ only in their defaults. The ground pair starts at (100,
		/// 200) and (100, 0), and the thrown pair at (250, 100) and (200, 0), so each thrown bounce
		/// has the larger first component.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Combat")]
		[global::System.ComponentModel.Description("")]
		public Impulse GroundHorizontalBounce
		{
			get;
			set;
		} = new Impulse(100, 200);

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Combat")]
		[global::System.ComponentModel.Description("")]
		public Impulse GroundVerticalBounce
		{
			get;
			set;
		} = new Impulse(100, 0);

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Combat")]
		[global::System.ComponentModel.Description("")]
		public Impulse ThrownBounceHorizontalBounce
		{
			get;
			set;
		} = new Impulse(250, 100);

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Combat")]
		[global::System.ComponentModel.Description("")]
		public Impulse ThrownBounceVerticalBounce
		{
			get;
			set;
		} = new Impulse(200, 0);
        
		/// <summary>
		/// PushbackSpeedFactor and HurtDurationFactor both default to the neutral multiplier 1. For
		/// example, 0.5 halves the pushback speed and 2 doubles the hurt duration, as their
		/// descriptions state.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Combat")]
		[global::System.ComponentModel.Description("Multiplier for the speed of the pushback applied to this Character when hurt.")]
		public float PushbackSpeedFactor {
			get;
			set;
		} = 1f;

        [GameObjectAttributes]
        [global::System.ComponentModel.Category("Combat")]
        [global::System.ComponentModel.Description("Multiplier for the duration of the hurt/hitstun applied to this Character when hurt.")]
        public float HurtDurationFactor { get; set; } = 1;

		#endregion

		#region VFX

		/// <summary>
		/// PreDeathFXPath and DeathFXPath both start as empty strings. Their ActorPath attributes
		/// pair them with "FX" and the ParticleFX type, written fully qualified here and short in
		/// the next property.
		/// </summary>
		[ActorPath("FX", typeof(global::Paris.Engine.Graphics.ParticleFX))]
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("VFX")]
		[global::System.ComponentModel.Description("The effect to spawn when this character dies, before the death animation and death fx.")]
		public string PreDeathFXPath
		{
			get;
			set;
		} = "";

		[ActorPath("FX", typeof(ParticleFX))]
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("VFX")]
		[global::System.ComponentModel.Description("The effect to spawn when this character dies.")]
		public string DeathFXPath
		{
			get;
			set;
		} = "";

		/// <summary>
		/// All three flash override colors default to Color.Transparent. RegenFlashFxCustomColor is
		/// filed under the "Health Regen" category rather than "VFX", so the editor shows it beside
		/// the regen settings.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("VFX")]
		[global::System.ComponentModel.Description("Override color for Slow VFX. Only use if shared value found in Game Settings is problematic.")]
		public Color SlowFlashFxCustomColor
		{
			get;
			set;
		} = Color.Transparent;

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Health Regen")]
		[global::System.ComponentModel.Description("Override color for Regen VFX. Only use if shared value found in Game Settings is problematic.")]
		public Color RegenFlashFxCustomColor
		{
			get;
			set;
		} = Color.Transparent;

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("VFX")]
		[global::System.ComponentModel.Description("Override color for Stagger flash VFX. Only use if shared calue found in Game Settings is problematic.")]
		public Color StaggerFlashFxCustomColor
		{
			get;
			set;
		} = Color.Transparent;

		#endregion

		#region Animations

		/// <summary>
		/// IdleAnim is the only virtual animation property, so a subclass can override its
		/// accessors. It defaults to "Idle", while RunAnim through LandAnim start from a
		/// parameterless AnimationID.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		public virtual AnimationID IdleAnim
		{
			get;
			set;
		} = new AnimationID("Idle");

		/// <summary>
		/// The movement animations are gated by StaticCharacterConditionalPropertyTest. That
		/// predicate forwards the nameof string to ConditionalPropertyVisible on Characters and
		/// returns true for any other object. Renaming a property keeps its nameof argument in
		/// step, but the predicate's string path does not follow a rename.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(RunAnim))]
		public AnimationID RunAnim
		{
			get;
			set;
		} = new AnimationID();

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(TurnAnim))]
		public AnimationID TurnAnim
		{
			get;
			set;
		} = new AnimationID();

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(JumpAnticAnim))]
		public AnimationID JumpAnticAnim
		{
			get;
			set;
		} = new AnimationID();

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(JumpUpAnim))]
		public AnimationID JumpUpAnim
		{
			get;
			set;
		} = new AnimationID();

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(JumpApexAnim))]
		public AnimationID JumpApexAnim
		{
			get;
			set;
		} = new AnimationID();

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(JumpDownAnim))]
		public AnimationID JumpDownAnim
		{
			get;
			set;
		} = new AnimationID();

		/// <summary>
		/// The three JumpDownPlayWhenFalling flags all start true. They are gated by the same
		/// name-based predicate as the jump animations.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(JumpDownPlayWhenFallingIdle))]
		public bool JumpDownPlayWhenFallingIdle
		{
			get;
			set;
		} = true;

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(JumpDownPlayWhenFallingWalking))]
		public bool JumpDownPlayWhenFallingWalking
		{
			get;
			set;
		} = true;

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(JumpDownPlayWhenFallingRunning))]
		public bool JumpDownPlayWhenFallingRunning
		{
			get;
			set;
		} = true;

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(LandAnim))]
		public AnimationID LandAnim
		{
			get;
			set;
		} = new AnimationID();

		/// <summary>
		/// HitstunAnim and HitstunFlyingAnim both default to the "Hitstun" animation. They stay
		/// identical until one of them is changed, and neither is conditionally gated.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
        public AnimationID HitstunAnim
		{
			get;
			set;
		} = new AnimationID("Hitstun");
        
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
        [global::System.ComponentModel.Description("")]
        public AnimationID HitstunFlyingAnim
        {
            get;
            set;
        } = new AnimationID("Hitstun");
        
		/// <summary>
		/// StaggerAnim has no gate. StaggerVFXPath beside it is filed under Combat, and its default
		/// uses an escaped backslash, so the stored path is FX\StaggerFX.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
        [global::System.ComponentModel.Description("")]
        public AnimationID StaggerAnim
        {
            get;
            set;
        } = new AnimationID();

        [GameObjectAttributes]
        [global::System.ComponentModel.Category("Combat")]
        [global::System.ComponentModel.Description("Path to the VFX that plays when enemy is staggered")]
        public string StaggerVFXPath
        {
            get;
            set;
        } = "FX\\StaggerFX";

        /// <summary>
        /// The three knockdown animations follow CanKnockdown through StaticCanBeKnockdown, rather
        /// than the name-based test used by most animation properties.
        /// </summary>
        [GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCanBeKnockdown", false, nameof(KnockdownAscendingAnim))]
		public AnimationID KnockdownAscendingAnim
		{
			get;
			set;
		} = new AnimationID("");

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCanBeKnockdown", false, nameof(KnockdownDescendingAnim))]
		public AnimationID KnockdownDescendingAnim
		{
			get;
			set;
		} = new AnimationID("");

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCanBeKnockdown", false, nameof(KnockdownBounceAnim))]
		public AnimationID KnockdownBounceAnim
		{
			get;
			set;
		} = new AnimationID("");

		/// <summary>
		/// GetUpAnim uses the name-based test, not StaticCanBeKnockdown. Setting CanKnockdown to
		/// false does not by itself gate this property.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(GetUpAnim))]
		public AnimationID GetUpAnim
        {
			get;
			set;
        } = new AnimationID("");

		/// <summary>
		/// DownAnim and KOAnim both default to the "Down" animation. Only KOAnim is conditionally
		/// shown.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
        public AnimationID DownAnim
		{
			get;
			set;
		} = new AnimationID("Down");

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(KOAnim))]
		public AnimationID KOAnim
		{
			get;
			set;
		} = new AnimationID("Down");

		#endregion

		#region Movement

		/// <summary>
		/// Speeds and accelerations are written in meters and multiplied by
		/// ConversionUnits.PIXELS_PER_METER, so the stored values are in pixel units. The run speed
		/// of 9 is twice the walk speed of 4.5, while both accelerations are 72. At constant
		/// acceleration, reaching top speed therefore takes 0.0625 of a time unit when walking and
		/// 0.125 when running.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Movement")]
		[global::System.ComponentModel.Description("Maximum walk speed.")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(WalkSpeed))]
		public float WalkSpeed
		{
			get;
			set;
		} = 4.5f * ConversionUnits.PIXELS_PER_METER;

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Movement")]
		[global::System.ComponentModel.Description("Walk acceleration to reach maximum walk speed.")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(WalkAcceleration))]
		public float WalkAcceleration
		{
			get;
			set;
		} = 72.0f * ConversionUnits.PIXELS_PER_METER;


		/// <summary>
		/// CanCollideWithCamera has no conditional gate and starts true. It sits between the walk
		/// and run pairs, but all four of those are gated by the name-based test.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Movement")]
		[global::System.ComponentModel.Description("Can ever collide with camera")]
		public bool CanCollideWithCamera {
			get;
			set;
		} = true;

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Movement")]
		[global::System.ComponentModel.Description("Maximum run/sprint speed.")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(RunSpeed))]
		public float RunSpeed
		{
			get;
			set;
		} = 9.0f * ConversionUnits.PIXELS_PER_METER;

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Movement")]
		[global::System.ComponentModel.Description("Run/sprint acceleration to reach maximum run speed.")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCharacterConditionalPropertyTest", false, nameof(RunAcceleration))]
		public float RunAcceleration
		{
			get;
			set;
		} = 72.0f * ConversionUnits.PIXELS_PER_METER;
		#endregion

		#region Sound

		/// <summary>
		/// Every SoundID default comes from the parameterless constructor. Only KnockdownSound is
		/// gated, by StaticCanBeKnockdown.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Sound")]
		[global::System.ComponentModel.Description("")]
		public SoundID HurtSound
		{
			get;
			set;
		} = new SoundID();

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Sound")]
		[global::System.ComponentModel.Description("")]
		[ConditionalProperty("Paris.Game.Actor.Character.StaticCanBeKnockdown", false, nameof(KnockdownSound))]
		public SoundID KnockdownSound
		{
			get;
			set;
		} = new SoundID();

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Sound")]
		[global::System.ComponentModel.Description("")]
		public SoundID BounceSound
		{
			get;
			set;
		} = new SoundID();

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Sound")]
		[global::System.ComponentModel.Description("The sound to play when the character is hit, and that hit takes it from Alive to KO")]
		public SoundID DeathSound
		{
			get;
			set;
		} = new SoundID();

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Sound")]
		[global::System.ComponentModel.Description("")]
		public SoundID BlockSound
		{
			get;
			set;
		} = new SoundID();

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Sound")]
		[global::System.ComponentModel.Description("")]
		public SoundID ParrySound
        {
			get;
			set;
        } = new SoundID();

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Sound")]
		[global::System.ComponentModel.Description("Sound to play when a hit connects with armor")]
		public SoundID HitArmoredSound
		{
			get;
			set;
		} = new SoundID();
        
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Sound")]
		[global::System.ComponentModel.Description("Sound to play when the reinforcement is broken.")]
		public SoundID ReinforcementBrokenSound
        {
			get;
			set;
        } = new SoundID();

        /// <summary>
        /// Filed under the Animation category even though it sits in the Sound region. The
        /// initializer gives each instance its own new, empty list.
        /// </summary>
        [GameObjectAttributes]
        [global::System.ComponentModel.Category("Animation")]
		[global::System.ComponentModel.Description("Character animation pairing with Equipment animation")]
        public List<StringPair> EquipmentAnimationPairs
        {
            get;
            set;
        } = new List<StringPair>();

        #endregion

        #region Health Regen

        /// <summary>
        /// With the defaults of 1 point every 1.0 seconds, regeneration runs at one point per
        /// second. Halving HealthRegenInterval to 0.5 gives two points per second, and raising
        /// HealthRegenAmount to 3 at the default interval gives three.
        /// </summary>
        [GameObjectAttributes]
		[global::System.ComponentModel.Category("Health Regen")]
		[global::System.ComponentModel.Description("The amount of health the character regenerates each [RegenInterval].")]
		public int HealthRegenAmount
		{
			get;
			set;
		} = 1;

		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Health Regen")]
		[global::System.ComponentModel.Description("The time in seconds it takes to regen [HealthRegenAmount]")]
		public float HealthRegenInterval
		{
			get;
			set;
		} = 1.0f;

		/// <summary>
		/// HealthRegenFXPath is typed against the engine FX class, whereas the death effects use
		/// ParticleFX. Its default path is FX\HealthRegen.
		/// </summary>
		[ActorPath("FX", typeof(global::Paris.Engine.Effects.FX))]
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Health Regen")]
		[global::System.ComponentModel.Description("The effect to spawn when this character regenerates health.")]
		public string HealthRegenFXPath
		{
			get;
			set;
		} = "FX\\HealthRegen";

		/// <summary>
		/// The default offset (0, 0, 55) moves the regen effect only along Z.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category("Health Regen")]
		[global::System.ComponentModel.Description("Health VFX position offset")]
		public Vector3 HealthRegenFXPositionOffset
		{
			get;
			set;
		} = new Vector3(0.0f, 0.0f, 55.0f);

		#endregion
		#endregion

		#region Declarations

		/// <summary>
		/// The damage taker, pushback, freezable and shakable helpers are built by field
		/// initializers, so each exists before the constructor body runs. The constructor then
		/// changes two of the damage taker's flags.
		/// </summary>
		protected global::Paris.Engine.Combat.DamageTaker _damageTaker = new global::Paris.Engine.Combat.DamageTaker();

		protected Pushback _pushback = new Pushback();

		protected Freezable _freezable = new Freezable();

		protected ShakableSimple _shakable = new ShakableSimple();

		/// <summary>
		/// The four homing arrays are parallel, each with a fixed length of 2. An index is valid
		/// only when it is 0 or 1, and it refers to the same slot in every array.
		/// </summary>
		protected Character[] _homingTarget = new Character[2];

		protected float[] _homingSpeedX = new float[2];

		protected float[] _homingSpeedY = new float[2];

		/// <summary>
		/// Each homing timer is nullable, so an empty slot (null) is distinct from a timer that has
		/// reached zero.
		/// </summary>
		protected float?[] _homingTimer = new float?[2];

		protected global::Paris.Game.Damage.DamageInfoEx _reactionDamage;

		/// <summary>
		/// The thrown impulses, _bounceFactor and _thrownDepthImpulse are nullable. Each can
		/// therefore be unset, which is different from holding a zero impulse or factor.
		/// </summary>
		protected Impulse? _thrownVerticalImpulse;

		protected Impulse? _thrownHorizontalImpulse;

		protected Vector2 _thrownImpulseFactors;

		protected float? _bounceFactor;

		protected Impulse? _thrownDepthImpulse;

		protected bool _hasBounced;

		protected bool _hasFinishedLargeBounce;

		protected int _lastProjectileDamageID;

		protected float _staggerDuration;

		/// <summary>
		/// Nullable, so this field can hold "no saved value" as well as a saved true or false.
		/// </summary>
		protected bool? _cameraCollisionsEnabledBeforeHit;

		protected bool _wasStateInterrupted;

        protected float _startingJumpHeight;

        protected OverlayComponent _overlay;
        protected TintedOverlayComponent _equipmentOverlay;
        protected bool _equipmentOverlayHidden = false;
        private ShadowRenderer.ShadowTypes _shadowType;

        protected bool _isAttackArmorActive;
		private bool _isAttackAppliedDirectly;
		private bool _keepAttackDataOnPacketRead;
		private int _lastPacketReadDamageInfoAttackID;

		/// <summary>
		/// Starts true, so until it is first updated the character counts as having been on the
		/// ground.
		/// </summary>
		private bool _previouslyOnGround = true;

		private int _shaderPaletteIndex = 1;

		protected AnimationID _attackAnim = new AnimationID();

		protected AnimationID _attackAnimLoop = new AnimationID();

		protected AnimationID _attackAnimRecovery = new AnimationID();

		private GameObject2d _lastAttacker;

		/// <summary>
		/// A FIFO queue: delayed messages leave in the order they were enqueued.
		/// </summary>
		protected Queue<DelayedMessageInfo> _delayedOutgoingMessages = new Queue<DelayedMessageInfo>();

		#region ComponentMembers

		/// <summary>
		/// The constructor adds _statusEffectList here, so that list is always the first entry.
		/// Anything added later follows it.
		/// </summary>
		protected List<CharacterComponent> _components = new List<global::Paris.Game.System.Components.CharacterComponent>();

		#endregion
		#region HitStun

		protected global::Paris.Game.Combat.AttackResultEx _pendingHitReceivedResult;
		protected global::Paris.Game.Combat.AttackResultEx _currentHitReceivedResult;
		protected global::Paris.Game.Combat.AttackResultEx _instantaneousHitReceivedResult;

		/// <summary>Combat Stats of an attack that is being thrown</summary>
		protected MeleeAttackStats _thrownAttack;
		#endregion

		#region Equipment

		protected string _equipmentAnimationSet = "";

        #endregion

		#region KnockDown
		protected bool _canCurrentlyBeFrozen;

		/// <summary>
		/// Nullable, so an idle pre-death timer (null) is distinct from one that has reached zero.
		/// </summary>
		protected float? _preDeathTimer;

		protected bool _isKnockdownHitPaused;
		protected int _hitsTowardKnockdown;
		protected Vector2 _knockdownDirection = Vector2.Zero;
		protected float _quickHitsForKnockdownTimer;
		protected bool _knockdownHasDirection;

		/// <summary>
		/// The duration of time after completing the get up anim where we shouldn't be caught in a new knockdown.
		/// </summary>
		protected float _knockdownPostRecoveryIgnoreTimer;

		protected bool _checkKnockdownPushbackMirror;
		protected bool _waitFrameForKnockdownPushbackMirror;

		/// <summary>
		/// The custom knockdown impulses stay null until assigned, which separates "no custom
		/// impulse" from a zero impulse.
		/// </summary>
		protected Impulse? _customKnockdownHorizontalImpulse;
		protected Impulse? _customKnockdownVerticalImpulse;
		#endregion

		/// <summary>
		/// _hasShadow starts true.
		/// </summary>
		private bool _hasShadow = true;

		private int _reinforcedArmorHP;

		private bool _syncReactionInstigatorAnim;

        protected Engine.Graphics.Animations.ThrowReactionAnimationMessageData _lastThrowMessageData;

		private float _grabInstigatorValidateTimer;

		#region Thrown
		protected bool _followGrabInstigator = true;
		#endregion

		/// <summary>
		/// _shadow is created eagerly, while _shadowEquipment stays null until something assigns
		/// it.
		/// </summary>
		protected ShadowRenderer _shadowEquipment;
		protected bool _shadowHiddenSpawnToggled;
		protected ShadowRenderer _shadow = new ShadowRenderer();

		/// <summary>
		/// _processKill starts true.
		/// </summary>
		private bool _processKill = true;

		protected ITintedFlashFX _tintedFlashFX;
		protected TintedFlashAnimation _slowFlashFX;
		protected TintedFlashAnimation _healFlashFX;
		protected TintedFlashAnimation _staggerFlashFx;
		protected Trail _trail;

		/// <summary>
		/// Assigned in the constructor rather than by an initializer, because that assignment
		/// passes this.
		/// </summary>
		protected StatusEffectList _statusEffectList;

        protected Engine.Effects.FX _slowedFX;
        protected string _slowedFXPath;
        protected Engine.Effects.FX _cosmicHoldFX;
        protected string _cosmicHoldFXPath;
		protected Engine.Effects.FX _burningFX;
		protected string _burningFXPath;

		protected float _regenTimer;

		protected float _cosmicDamageTimer;
		protected int _cosmicDamageAdditionalHitCount;
		protected DamageInfoEx _residualCosmicDamage;

		protected GameObject2d _burnInstigator;
		protected DamageInfoEx _residualBurnDamage;

        #region Extra Properties
        /// <summary>
        /// CanDoDamage is public, has no editor attributes and starts true.
        /// </summary>
        public bool CanDoDamage { get; set; } = true;

		/// <summary>
		/// A virtual, expression-bodied property that returns Vector3.Zero unless a subclass
		/// overrides it.
		/// </summary>
		public virtual Vector3 StaggerFXPivot => Vector3.Zero;

		/// <summary>
		/// HurtOnThrownBounce and IsEquipmentVulnerable start true. Their accessors are protected,
		/// so only this class hierarchy can read or change them.
		/// </summary>
		protected bool HurtOnThrownBounce { get; set; } = true;

		protected bool IsEquipmentVulnerable { get; set; } = true;
        #endregion
        #region States
        /// <summary>
        /// Every concrete subclass must implement these five read-only state queries.
        /// </summary>
        public abstract bool IsInStateHurt { get; }
		public abstract bool IsInStateKO { get; }
		public abstract bool IsInStateKnockdown { get; }
		public abstract bool IsInStateThrown { get; }
		public abstract bool IsJumping { get; }

        #endregion

        #region Auto Scroll
		/// <summary>
		/// Supplied by each concrete subclass. This base declares only the getter.
		/// </summary>
		protected abstract CharacterReplication Replication { get; }
		#endregion

		#endregion

		#region Methods

		public Character()
		{
            // The collision box starts as a 1 by 1 rectangle at the origin.
            CollisionBox = new Rectangle(0, 0, 1, 1);
			// Health bounds start at 0 to 1.
			MinHP = 0;
			MaxHP = 1;
			// Turns off both the invulnerable-on-hurt and blink-when-invulnerable flags on the
			// damage taker created above.
			_damageTaker.InvulnerableOnHurt = false;
            _damageTaker.BlinkWhenInvulnerable = false;
			// Built here instead of in a field initializer, because C# field initializers cannot
			// reference this, and the list needs its owner.
			_statusEffectList = new global::Paris.Game.Combat.StatusEffectList(this);
			// Registers the status effect list as a component. Because the list field was just
			// initialized empty, this becomes its first entry.
			_components.Add(_statusEffectList);
        }

        /// <summary>
        /// Every concrete subclass must implement this. The instigator defaults to null, so callers
        /// may start a stagger without naming a source.
        /// </summary>
        public abstract bool StartStagger(Character staggerInstigator = null);

        /// <summary>
        /// For a Character this returns its CanGrab, for any other object true, and it then forces
        /// false for any Breakable. For example, a plain object gives true &amp;&amp; true, which
        /// is true.
        /// </summary>
        public static bool StaticCanGrab(object o)
        {
            return ((o is Character c) ? c.CanGrab : true) && !(o is Breakable);
        }

        /// <summary>
        /// Has the same shape as StaticCanGrab but reads CanBeGrabbed. Non-Characters give true
        /// unless they are Breakable.
        /// </summary>
        public static bool StaticCanBeGrabbed(object o)
        {
            return ((o is Character c) ? c.CanBeGrabbed : true) && !(o is Breakable);
        }

		/// <summary>
		/// This is the predicate named by the knockdown-related attributes above. It returns
		/// CanKnockdown for Characters, true for other objects and false for any Breakable.
		/// </summary>
		public static bool StaticCanBeKnockdown(object o)
        {
			return ((o is Character c) ? c.CanKnockdown : true) && !(o is Breakable);
		}

		/// <summary>
		/// Unlike the other three predicates, this one takes the property name and does not exclude
		/// Breakable. Any non-Character object gets true, and a Character defers to
		/// ConditionalPropertyVisible with that name.
		/// </summary>
		public static bool StaticCharacterConditionalPropertyTest(object o, string propertyName)
		{
			return (o is Character c) ? c.ConditionalPropertyVisible(propertyName) : true;
        }


		#endregion
	}
}
