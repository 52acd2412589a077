/*
 * Implements a player who can shoot a web from a heavy swing attack and, when enabled per
 * character, can web swing and do swinging kicks in the air. Each frame, the heavy swing state
 * extends the rope, and DetectWebPullHitTarget looks for an enemy to grab or graze. A grab moves
 * the finite state machine into StateWebPull, which reels the target in. A graze, a miss or a lost
 * target instead starts a rope break, which UpdateWebPullBreak animates slice by slice until every
 * slice is hidden. The swing and kick states hand their Init, Tick, Exit and Render steps to the
 * shared WebSwing helper, and network messages replay grabs and breaks on other clients.
 */
namespace Paris.Game.Actor
{
    using Paris.Engine;
    using Paris.Engine.FSM;
    using Paris.Engine.Attributes;
    using Paris.Engine.Audio;
    using Paris.Engine.Context;
    using Paris.Engine.Data;
    using Paris.Engine.Graphics.Animations;
    using Paris.Engine.Helper;
    using Paris.Engine.Messaging;
    using Paris.Engine.Scene;
    using Paris.Engine.Types;
    using Paris.Engine.Utilities;
    using Paris.Game.Attacks;
    using Paris.Game.Combat;
    using Paris.Game.Data;
    using Paris.Game.Effects;
    using Paris.Game.System.Components;
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;
    using Microsoft.Xna.Framework;
    using Paris.Engine.Physic;
    using Paris.Game.Damage;
    using Paris.Engine.Damage;
    using Range = Paris.Engine.Types.Range;

    /// <summary>
    /// Player subclass that adds the web pull and web swing states to the player finite state
    /// machine and exposes them to WebSwing through IWebSwingOwner.
    /// </summary>
    public abstract class WebUsingPlayer : Player, IWebSwingOwner
    {
        /// <summary>
        /// The web pull message kinds, under the names the web users give them.
        /// </summary>
        private enum EntityMessage
        {
            /// <summary>
            /// Each message kind reuses the value of a game network message type, so the casts in
            /// SendMessage and ProcessMessage match the same integers on every client.
            /// </summary>
            WebPullBreak = GameNetworkMessageType.WebPullBreak,
            WebPullGrab = GameNetworkMessageType.WebPullStart
        }

        #region Constants
        /// <summary>
        /// Category names group the serialized properties below in property editors that read the
        /// System.ComponentModel Category attribute.
        /// </summary>
        protected const string CATEGORY_COMBAT_WEB_PULL = "Combat - Web Pull";
        protected const string CATEGORY_PLAYER_WEB_SWING = "Player - Web Swing";
        protected const string CATEGORY_PLAYER_SWINGING_KICK = "Player - Swinging Kick";
        #endregion

        #region Variables
        /// <summary>
        /// State ids are cast to byte for the finite state machine and to PlayerState in
        /// GetActivatedState. Count marks the value after SwingingKick, and Custom equals Count so
        /// further states can continue the numbering.
        /// </summary>
        protected enum WebUsingPlayerState { WebPull = 0x29, PreWebSwing, WebSwing, SwingingKick, Count, Custom = Count };
        /// <summary>
        /// ActionBackBufferCount returns Count, which sets how many back buffer slots the base
        /// player allocates; WebSwingJump is the slot filled on a jump press.
        /// </summary>
        protected enum WebUsingPlayerActionBackBuffers { WebSwingJump = 9, Count, Custom };

        // Custom states
        protected bool _webPullExtended = false;
        /// <summary>
        /// Seconds since the rope started unrolling. It drives the sine wobble fade in
        /// RefreshActiveWebPullRopeVisual and the miss timeout in UpdateWebPullExtension, and it is
        /// reset whenever a pull or break starts.
        /// </summary>
        protected float _webPullUnrollTimer = 0.0f;
        /// <summary>
        /// Render priority for the rope tip while a target is held; null means the tip uses the
        /// player's own priority.
        /// </summary>
        protected float? _webPullTipPriority = null;

        // Components
        protected Animator2d _webPullTipAnimator = new Animator2d();
        /// <summary>
        /// Distortion overlay that draws the rope; it stays hidden until a web pull shows it.
        /// </summary>
        protected DistortionOverlayComponent _webPullRopeComponent = new DistortionOverlayComponent { PriorityOffset = -0.00005f };

        // Attacks
        private MeleeAttackStats _webPullCapturedAttack;
        private MeleeAttackStats _webPullGrazedAttack;

        // Web pull break
        protected enum WebPullBreakType { None, Missed, Grazed }
        /// <summary>
        /// Which break animation is running; None means no break is in progress, and
        /// UpdateWebPullBreak skips all work while it stays None.
        /// </summary>
        protected WebPullBreakType _webPullBreakType = WebPullBreakType.None;
        /// <summary>
        /// Counted down in UpdateWebPullBreak while it is not negative, and that update returns
        /// early on each such tick.
        /// </summary>
        protected float _webPullBreakStartDelay = 0.0f;
        protected float _webPullBreakTimer = 0.0f;
        protected float _webPullBreakDissolveTimer = 0.0f;
        /// <summary>
        /// Per-slice buffers for the break animation, indexed by rope slice and sized in Init to
        /// the rope's maximum length so any slice count from WebPullCurrentDissolveTableLength
        /// fits.
        /// </summary>
        protected List<float> _webPullBreakPartOffsets = new List<float>();
        protected List<float> _webPullBreakPartSpeeds = new List<float>();
        protected List<float> _webPullBreakPartDelays = new List<float>();
        /// <summary>
        /// Per-slice dissolve countdown; null means the slice has not reached the floor yet and is
        /// hidden only by the global dissolve sweep.
        /// </summary>
        protected List<float?> _webPullBreakPartDissolveDelays = new List<float?>();

        // Web swing
        protected WebSwing _webSwing = new WebSwing();

        // Other
        private RayCastInfo _webPullRay = new RayCastInfo(Vector2.Zero, Vector2.Zero, DirectionTests.Both, PlayfieldFlag.Both, CollisionFlag.All);

        /// <summary>
        /// Rope length measured on the previous web pull tick; 0 means no length has been recorded
        /// yet since StateWebPull Init.
        /// </summary>
        private float _oldWebPullDistance = 0.0f;
        #endregion

        #region Serialized Properties
        /// <summary>
        /// Gates the whole web pull. With it false, no rope is shot, UpdateWebPullExtension returns
        /// at once, and the web pull attack asserts are skipped.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_COMBAT_WEB_PULL)]
        public bool WebPullCanActivate { get; set; }

        /// <summary>
        /// The ConditionalProperty attribute names StaticCanWebPullFromHeavySwing, the static
        /// predicate that decides whether the editor offers this property.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_COMBAT_WEB_PULL)]
        [ConditionalProperty("Paris.Game.Actor.WebUsingPlayer.StaticCanWebPullFromHeavySwing", false, "WebPullCapturedAttack")]
        public AttackID WebPullCapturedAttack { get; set; } = new AttackID("PlayerWebPullCapturedAttack");

        [GameObjectAttributes]
        [Category(CATEGORY_COMBAT_WEB_PULL)]
        [ConditionalProperty("Paris.Game.Actor.WebUsingPlayer.StaticCanWebPullFromHeavySwing", false, "WebPullGrazedAttack")]
        public AttackID WebPullGrazedAttack { get; set; } = new AttackID("PlayerWebPullGrazedAttack");

        [GameObjectAttributes]
        [Category(CATEGORY_COMBAT_WEB_PULL)]
        [ConditionalProperty("Paris.Game.Actor.WebUsingPlayer.StaticCanWebPullFromHeavySwing", false, "WebPullRopeAnimationSetPath")]
        [AnimationPath]
        public string WebPullRopeAnimationSetPath
        {
            // Returns an empty string rather than null when no tip animator exists.
            get => _webPullTipAnimator == null ? "" : _webPullTipAnimator.AnimationSetPath;
            set
            {
                // The animator is created on demand, because this setter can run during
                // deserialization before Init.
                _webPullTipAnimator = _webPullTipAnimator ?? new Animator2d();
                _webPullTipAnimator.AnimationSetPath = value;
                // In editor mode the animator is initialized right away so the new set is usable;
                // at runtime, Init handles it.
                if (ContextManager.Singleton.EditorMode)
                {
                    _webPullTipAnimator.Init();
                }
            }
        }

        [GameObjectAttributes]
        [Category(CATEGORY_COMBAT_WEB_PULL)]
        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanWebPullFromHeavySwing", false, "WebPullRopeAnchor")]
        public string WebPullRopeAnchor { get; set; } = "ShootOffset";

        [GameObjectAttributes]
        [Category(CATEGORY_COMBAT_WEB_PULL)]
        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanWebPullFromHeavySwing", false, "WebPullRopeTipIdleAnimation")]
        public AnimationID WebPullRopeTipIdleAnimation { get; set; } = new AnimationID("Webtip");

        [GameObjectAttributes]
        [Category(CATEGORY_COMBAT_WEB_PULL)]
        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanWebPullFromHeavySwing", false, "WebPullRopeTipGrazedAnimation")]
        public AnimationID WebPullRopeTipGrazedAnimation { get; set; } = new AnimationID("Webtipend");

        // Web swing

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingReverseHeight { get; set; } = GameSettings.Singleton.WebSwingReverseHeight;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingAngleAccelDegrees { get; set; } = GameSettings.Singleton.WebSwingAngleAccelDegrees;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingAngleStartSpeedDegrees { get; set; } = GameSettings.Singleton.WebSwingAngleStartSpeedDegrees;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingAngleMaxSpeedDegrees { get; set; } = GameSettings.Singleton.WebSwingAngleMaxSpeedDegrees;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public Vector3 WebSwingAnchorOffset { get; set; } = GameSettings.Singleton.WebSwingAnchorOffset;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public Vector3 WebSwingAnchorOffsetVisual { get; set; } = GameSettings.Singleton.WebSwingAnchorOffsetVisual;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingLeanSpeedMultiplier { get; set; } = GameSettings.Singleton.WebSwingLeanSpeedMultiplier;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public bool WebSwingCanLeanWithController { get; set; } = GameSettings.Singleton.WebSwingCanLeanWithController;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingSpeedFactor { get; set; } = GameSettings.Singleton.WebSwingSpeedFactor;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingSpeedRatioMin { get; set; } = GameSettings.Singleton.WebSwingSpeedRatioMin;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingSpeedRatioMax { get; set; } = GameSettings.Singleton.WebSwingSpeedRatioMax;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingEndDistanceFromAnchor { get; set; } = GameSettings.Singleton.WebSwingEndDistanceFromAnchor;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingDistanceStartSpeed { get; set; } = GameSettings.Singleton.WebSwingDistanceStartSpeed;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingDistanceMaxSpeed { get; set; } = GameSettings.Singleton.WebSwingDistanceMaxSpeed;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingDistanceAccel { get; set; } = GameSettings.Singleton.WebSwingDistanceAccel;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingTurnAroundThresholdX { get; set; } = GameSettings.Singleton.WebSwingTurnAroundThresholdX;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingTurnAroundThresholdAngleDegrees { get; set; } = GameSettings.Singleton.WebSwingTurnAroundThresholdAngleDegrees;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingStartHeightFromGround { get; set; } = GameSettings.Singleton.WebSwingStartHeightFromGround;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingReleaseSpeedZ { get; set; } = GameSettings.Singleton.WebSwingReleaseSpeedZ;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingMinimumDistanceFromTopToStart { get; set; } = GameSettings.Singleton.WebSwingMinimumDistanceFromTopToStart;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingMaximumFallSpeedZToStart { get; set; } = GameSettings.Singleton.WebSwingMaximumFallSpeedZToStart;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingHitWallSpeedX { get; set; } = GameSettings.Singleton.WebSwingHitWallSpeedX;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingInterruptStateCooldown { get; set; } = GameSettings.Singleton.WebSwingInterruptStateCooldown;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingPostStateCooldown { get; set; } = GameSettings.Singleton.WebSwingPostStateCooldown;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public bool WebSwingPreventAutoInputAfterSwingEnded { get; set; } = GameSettings.Singleton.WebSwingPreventAutoInputAfterSwingEnded;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingHitWallAutoInputCoooldown { get; set; } = GameSettings.Singleton.WebSwingHitWallAutoInputCoooldown;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingAutoInputMinimumFallTime { get; set; } = GameSettings.Singleton.WebSwingAutoInputMinimumFallTime;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public bool WebSwingAutoInputEnabled { get; set; } = GameSettings.Singleton.WebSwingAutoInputEnabled;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingDoubleTapFallTimeLimit { get; set; } = GameSettings.Singleton.WebSwingDoubleTapFallTimeLimit;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingMaxHeightFromGroundToStart { get; set; } = GameSettings.Singleton.WebSwingMaxHeightFromGroundToStart;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingInputBackInputBackBufferDuration { get; set; } = GameSettings.Singleton.WebSwingInputBackInputBackBufferDuration;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingDeceleration { get; set; } = GameSettings.Singleton.WebSwingDeceleration;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public bool WebSwingKeepSpeedZWhenMovingTowardStart { get; set; } = GameSettings.Singleton.WebSwingKeepSpeedZWhenMovingTowardStart;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingTimeWindowToSwingAgain { get; set; } = GameSettings.Singleton.WebSwingTimeWindowToSwingAgain;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public float WebSwingPreSwingAdjustTime { get; set; } = GameSettings.Singleton.WebSwingPreSwingAdjustTime;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_WEB_SWING)]
        public bool WebSwingRenderDebug { get; set; } = GameSettings.Singleton.WebSwingRenderDebug;

        // Swinging kick
        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_SWINGING_KICK)]
        public float WebSwingKickAmountLimit { get; set; } = GameSettings.Singleton.WebSwingKickAmountLimit;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_SWINGING_KICK)]
        public float WebSwingKickAngleStartSpeedDegrees { get; set; } = GameSettings.Singleton.WebSwingKickAngleStartSpeedDegrees;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_SWINGING_KICK)]
        public float WebSwingKickAngleAccelDegrees { get; set; } = GameSettings.Singleton.WebSwingKickAngleAccelDegrees;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_SWINGING_KICK)]
        public float WebSwingKickAngleMaxSpeedDegrees { get; set; } = GameSettings.Singleton.WebSwingKickAngleMaxSpeedDegrees;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_SWINGING_KICK)]
        public float WebSwingKickEndDistanceFromAnchor { get; set; } = GameSettings.Singleton.WebSwingKickEndDistanceFromAnchor;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_SWINGING_KICK)]
        public int WebSwingKickGroundStartHeightFromGround { get; set; } = GameSettings.Singleton.WebSwingKickGroundStartHeightFromGround;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_SWINGING_KICK)]
        public int WebSwingKickFlyingThresholdRising { get; set; } = GameSettings.Singleton.WebSwingKickFlyingThresholdRising;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_SWINGING_KICK)]
        public int WebSwingKickFlyingThresholdFalling { get; set; } = GameSettings.Singleton.WebSwingKickFlyingThresholdFalling;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_SWINGING_KICK)]
        public int WebSwingKickFlyingStartHeightFromGround { get; set; } = GameSettings.Singleton.WebSwingKickFlyingStartHeightFromGround;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_SWINGING_KICK)]
        public float WebSwingKickRepeatCooldown { get; set; } = GameSettings.Singleton.WebSwingKickRepeatCooldown;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_SWINGING_KICK)]
        public float WebSwingKickReleaseSpeedZ { get; set; } = GameSettings.Singleton.WebSwingKickReleaseSpeedZ;

        [GameObjectAttributes]
        [Category(CATEGORY_PLAYER_SWINGING_KICK)]
        public Vector3 WebSwingKickAnchorOffsetVisual { get; set; } = GameSettings.Singleton.WebSwingKickAnchorOffsetVisual;
        #endregion

        #region Properties
        /// <summary>
        /// Subclasses supply the state entered once the pulled target comes within
        /// WebPullDeliveredAttackRange or the rope length reaches zero.
        /// </summary>
        protected abstract PlayerState WebPullResultState { get; }

        /// <summary>
        /// Returns WebPullCanActivate for a WebUsingPlayer; for null or any other object it returns
        /// true, so the conditional properties stay shown.
        /// </summary>
        public static bool StaticCanWebPullFromHeavySwing(object o) { return (o as WebUsingPlayer)?.WebPullCanActivate ?? true; }
        /// <summary>
        /// Replaces the base slot count so the extra WebSwingJump slot is allocated.
        /// </summary>
        protected override int ActionBackBufferCount => (int)WebUsingPlayerActionBackBuffers.Count;

        /// <summary>
        /// Picks the kick start height by how high the player is above the jump start. For example,
        /// with _jumpStartZ 0, FlightFloorOffset 32 and a rising threshold of 8, any Z of 24 or
        /// more while rising counts as flying and returns WebSwingKickFlyingStartHeightFromGround.
        /// </summary>
        public int SwingingKickStartHeightFromGround => Position.Z >= _jumpStartZ + GameSettings.Singleton.FlightFloorOffset - (BodyComponent.Displacement.Speed.Z > 0.0f ? WebSwingKickFlyingThresholdRising : WebSwingKickFlyingThresholdFalling) ? WebSwingKickFlyingStartHeightFromGround : WebSwingKickGroundStartHeightFromGround;
        public PlayerAttackStats SwingingKickAttack { get; protected set; }
        MeleeAttackStats IWebSwingOwner.SwingingKickAttack => SwingingKickAttack;

        protected override bool CanQuickToggleToFlightHero => false;

        /// <summary>
        /// Number of rope slices the break animation works on, found by integer division of
        /// MaxLength by SliceThickness. With a MaxLength of 320, a thickness of 5 gives 64 slices
        /// and a thickness of 1 gives 320.
        /// </summary>
        public int WebPullCurrentDissolveTableLength
        {
            get
            {
                DistortionRenderer renderer = _webPullRopeComponent.DistortionRenderer;
                return renderer.MaxLength / renderer.SliceThickness;
            }
        }

        /// <summary>
        /// While web swinging, the visibility zone is the collision box grown by the game
        /// resolution, so a swing that carries the player far keeps him counted as visible.
        /// </summary>
        public override Rectangle GetVisibilityZone()
        {
            return !_fsm.IsInState((byte)WebUsingPlayerState.WebSwing) ? base.GetVisibilityZone() : BodyComponent.GetCollisionAtWorldPos().InflateExt(EngineSettings.Singleton.GameResolution);
        }

        /// <summary>
        /// Position is not replicated during a swing or swinging kick, since those states are
        /// simulated through the WebSwing helper.
        /// </summary>
        protected override bool ReplicatePosition => base.ReplicatePosition && !IsInStateWebSwing && !IsInStateSwingingKick;

        // Web swing interface
        public FSM WebSwingFSM => _fsm;
        public Player WebSwingPlayer => this;
        public Character WebSwingCharacter => this;
        public AnimationID WebSwingAnim => CurrentCharacterInfo.WebSwingAnim;
        public byte PreWebSwingState => (byte)WebUsingPlayerState.PreWebSwing;
        public byte WebSwingState => (byte)WebUsingPlayerState.WebSwing;
        public byte SwingingKickState => (byte)WebUsingPlayerState.SwingingKick;
        public bool IsInStateWebSwing => _fsm.IsInState((byte)WebUsingPlayerState.WebSwing);
        public bool IsNextStateWebSwing => _fsm.NextState == (byte)WebUsingPlayerState.WebSwing;
        public bool IsInStateSwingingKick => _fsm.IsInState((byte)WebUsingPlayerState.SwingingKick);
        public bool IsNextStateSwingingKick => _fsm.NextState == (byte)WebUsingPlayerState.SwingingKick;
        public SoundID WebSwingStartSound => CurrentCharacterInfo.WebSwingStartSound;
        public SoundID WebSwingSwingLoopSound => CurrentCharacterInfo.WebSwingSwingLoopSound;
        public SoundID WebSwingEndSound => CurrentCharacterInfo.WebSwingEndSound;
        public SoundID WebSwingKickStartSound => CurrentCharacterInfo.WebSwingKickStartSound;
        public SoundID WebSwingKickSwingLoopSound => CurrentCharacterInfo.WebSwingKickSwingLoopSound;
        public SoundID WebSwingKickEndSound => CurrentCharacterInfo.WebSwingKickEndSound;
        #endregion

        #region Methods
        // Init and Uninit
        public override void Init()
        {
            // WebSwing.Setup takes this player as its owner, using the IWebSwingOwner members
            // above.
            base.Init();
            _webSwing.Setup(this);

            // Init the cosmetic animator without animation properties
            // This is because the web pull doesn't provide the normal contact points and hitboxes
            _webPullTipAnimator.Init();

            // Load animations
            if (!ContextManager.Singleton.EditorMode && WebPullCanActivate)
            {
                // Animation data is loaded up front only at runtime and only when the web pull is
                // enabled.
                Animator2dData.Load(WebPullRopeAnimationSetPath);
            }

            // Set animation properties
            WebPullRopeTipIdleAnimation.Source = _webPullTipAnimator;
            WebPullRopeTipGrazedAnimation.Source = _webPullTipAnimator;

            // Disable the rope visibility by default
            _webPullRopeComponent.Visible = false;

            // Setup the distortion renderer
            _webPullRopeComponent.DistortionRenderer.DistortAxis = DistortionRenderer.Axis.Y;
            // The rope's longest possible length is one screen width in pixels.
            int maxRopeLength = (int)(EngineSettings.Singleton.GameResolution.X);
            _webPullRopeComponent.DistortionRenderer.MaxLength = maxRopeLength;

            // Setup the collapsing parts buffers
            _webPullBreakPartOffsets.Resize(maxRopeLength, 0.0f);
            // The break buffers grow to the maximum rope length once here, so StartWebPullBreak
            // only rewrites the slices in use and never allocates.
            _webPullBreakPartSpeeds.Resize(maxRopeLength, 0.0f);
            _webPullBreakPartDelays.Resize(maxRopeLength, 0.0f);
            _webPullBreakPartDissolveDelays.Resize<float?>(maxRopeLength, default);
            // The rope component is added after its renderer and buffers are set up, and Uninit
            // removes it again.
            AddComponent(_webPullRopeComponent);

            // Setup the graphics for the web pull
            _webPullRopeComponent.AnimationSetPath = WebPullRopeAnimationSetPath;
            // The rope and the tip share one animation set path.
            _webPullTipAnimator.AnimationSetPath = WebPullRopeAnimationSetPath;
        }

        public override void Uninit()
        {
            // Releases the tip animator and rope component that Init set up.
            base.Uninit();
            _webPullTipAnimator.Uninit();
            RemoveComponent(_webPullRopeComponent);
        }

        // Reset state
        public override void Reset()
        {
            // Base reset runs first; after that the swing helper resets and the rope and tip are
            // hidden with the unroll timer cleared.
            base.Reset();

            // Reset sub objects
            _webPullTipAnimator.Reset();
            _webSwing.Reset();

            // Reset custom rendering
            _webPullRopeComponent.Visible = false;
            // Zeroed so the next shot starts the wobble at full strength.
            _webPullUnrollTimer = 0.0f;
            _webPullTipAnimator.Visible = false;
        }

        // Public member functions
        public void StopWebSwing()
        {
            // Ends any swing by forcing the player into Idle; the swing state's Exit step then
            // runs its cleanup.
            _fsm.ChangeState((byte)PlayerState.Idle);
        }

        protected override void AddStates()
        {
            // Registers the four custom states after the base states, matching the numbering that
            // starts at WebUsingPlayerState.WebPull.
            base.AddStates();

            _fsm.AddState(new FSM.State(StateWebPull));
            _fsm.AddState(new FSM.State(StatePreWebSwing));
            _fsm.AddState(new FSM.State(StateWebSwing));
            _fsm.AddState(new FSM.State(StateSwingingKick));
        }

        protected override PlayerState GetActivatedState(PlayerState state)
        {
            // An air attack becomes a swinging kick for this player; all other states pass through
            // to the base mapping.
            if (state == PlayerState.AirAttack)
            {
                return (PlayerState)WebUsingPlayerState.SwingingKick;
            }

            return base.GetActivatedState(state);
        }

        #region Web pull logic
        /// <summary>
        /// Grab area: a strip 8 units tall and WebPullWebReach wide, raised by
        /// WebPullWebHeightFromGround and placed relative to this actor by OffsetExt.
        /// </summary>
        protected Rectangle GetWebPullGrabRect()
        {
            return new Rectangle(0, -GameSettings.Singleton.WebPullWebHeightFromGround, GameSettings.Singleton.WebPullWebReach, 8).OffsetExt(this);
        }

        /// <summary>
        /// Depth band for the grab, taken from the settings range shifted by the player's Y
        /// position.
        /// </summary>
        protected Range GetWebPullGrabDepth()
        {
            return GameSettings.Singleton.WebPullWebDepth.Offset(Position.Y);
        }

        /// <summary>
        /// Returns true as soon as the first vulnerability box of any enemy passes every check, so
        /// at most one target is handled per call. With handleHit false, the rope, grab and damage
        /// are left untouched and only the test is done.
        /// </summary>
        protected bool DetectWebPullHitTarget(bool handleHit)
        {
            // Only the client who started the web pull can detect.
            // The replicated position is visual only
            // Doing the check on another client might cause a problem with the standing height
            if (!HasAuthority)
            {
                return false;
            }

            // Goes through each enemy to see if anyone is hittable
            Rectangle grabRect = GetWebPullGrabRect();
            Range grabDepth = GetWebPullGrabDepth();

            // Each enemy's vulnerability boxes are scanned in turn, because a box can belong to an
            // owner other than the enemy itself.
            foreach (Enemy enemy in Scene.GetGameObjectsOfType<Enemy>().Cast<Enemy>())
            {
                // The facing test uses the box owner returned by GetVulnerabilityBoxOwner, not the
                // enemy object.
                int boxCount = enemy.GetVulnerabilityBoxCount();
                for (int i = 0; i < boxCount; ++i)
                {
                    // Checks if the enemy is active, on screen and hasn't already been hit
                    Rectangle boxRect = enemy.GetVulnerabilityBox(i);
                    Range boxDepth = enemy.Get3DVulnerabilityBoxDepth(i);
                    // Every condition must pass: the enemy is active, alive, on screen and on the
                    // ground, does not ignore web pulls, lies in front of the player, and overlaps
                    // the grab rectangle in both 2D and depth.
                    if (!enemy.Active ||
                        enemy.IsDead ||
                        !enemy.IsVisibleOnScreen ||
                        !enemy.IsOnGround ||
                        enemy.ShouldIgnoreWebPull ||
                        !IsFacing(enemy.GetVulnerabilityBoxOwner(i)) ||
                        !grabRect.Intersects(boxRect) ||
                        !grabDepth.Intersects(boxDepth))
                    {
                        continue;
                    }

                    if (handleHit)
                    {
                        // Fix the visual of the rope here since the enemy can call his attack trigger during the OnHit function.
                        // Which would lead to detect a target based on the old visuals
                        int newLength = Math.Max((int)Math.Abs(enemy.GetVulnerabilityBoxOwner(i).Position.X - Position.X) - GameSettings.Singleton.WebPullGrabOffsetInFrontOfTarget, 0);
                        RefreshActiveWebPullRopeVisual(optionalLength: newLength);

                        // Grab the enemy if possible
                        int result = 0;
                        // Grabbable enemies are captured and pulled; any other enemy is grazed,
                        // which breaks the rope.
                        if (enemy.CanCurrentlyBeGrabbed)
                        {
                            AudioManager.Singleton.PlaySound(CurrentCharacterInfo.WebPullGrabStartSound);
                            SetGrabTarget(enemy);
                            // HACK: Forces the replication immediately
                            ReplicationPlayer.ReplicateGrabTarget = true;
                            SendMessage(this, (int)EntityMessage.WebPullGrab, new GameObjectNetworkMessageExtraInfo(enemy), true, true);

                            // The grab message goes out first, so WebPullGrab starts the enemy's
                            // pulled state before StateWebPull begins ticking.
                            _fsm.ChangeState((byte)WebUsingPlayerState.WebPull);
                        }
                        else
                        {
                            // Deal damage to the enemy unless he says otherwise
                            _webPullRopeComponent.DistortionRenderer.ApplyConstant(0);
                            StartWebPullBreak(WebPullBreakType.Grazed);
                            // The grazed attack is applied directly at the owner's position. A
                            // null result or a DidDamage of false both count as deflected.
                            bool gotDeflected = !(enemy.ApplyAttackDirect(enemy.GetVulnerabilityBoxOwner(i).Position, _webPullGrazedAttack.GenerateDamageInfo(this), i)?.DidDamage ?? false);

                            // The sound follows the DidDamage result of the direct attack: no damage,
                            // or no result, counts as deflected.
                            AudioManager.Singleton.PlaySound(gotDeflected ? CurrentCharacterInfo.WebPullTargetDeflectedSound : CurrentCharacterInfo.WebPullTargetGrazedSound);

                            // On the grab branch result stays 0, and only this branch changes it.
                            result = gotDeflected ? AttackResult.Deflected : AttackResult.Grazed;
                        }

                        // The shared hit feedback runs for every result other than
                        // AttackResult.Interrupted: the hit sound, a 0.1 second freeze of both
                        // sides and the hit FX.
                        if (result != AttackResult.Interrupted)
                        {
                            // Play the general web pull hit sound
                            AudioManager.Singleton.PlaySound(CurrentCharacterInfo.WebPullGeneralHitTargetSound);
                            // Freeze the player a little bit
                            StartFreeze(0.1f, false);
                            // Only a Character owner can be frozen and shaken.
                            if (enemy.GetVulnerabilityBoxOwner(i) is Character)
                            {
                                (enemy.GetVulnerabilityBoxOwner(i) as Character).StartFreeze(0.1f, false);
                                (enemy.GetVulnerabilityBoxOwner(i) as Character).StartBlockShake();
                            }

                            // The FX point sits WebPullGrabOffsetInFrontOfTarget in front of the
                            // owner on the player's side, at the vertical center of the grab
                            // strip.
                            Vector2 vfxPos = new Vector2(enemy.GetVulnerabilityBoxOwner(i).Position.X - (IsFacingRight ? 1.0f : -1.0f) * GameSettings.Singleton.WebPullGrabOffsetInFrontOfTarget, grabRect.Center.Y);


                            // The damage info is built from the captured attack only to feed
                            // SpawnHitFX; the result and a 16 by 16 overlap around the FX point go
                            // along with it.
                            DamageInfoEx damageInfo = new DamageInfoEx(this);
                            damageInfo.Setup(_webPullCapturedAttack);
                            AttackResultEx result2 = new AttackResultEx(enemy.GetVulnerabilityBoxOwner(i), damageInfo)
                            {
                                Result = result,
                                Overlap = new Rectangle(-8, -8, 16, 16).OffsetExt(vfxPos)
                            };
                            result2.SpawnHitFX();
                        }
                    }

                    // Reached only when a box passed every check, whether or not handleHit was
                    // set.
                    return true;
                }
            }

            // No enemy box passed the checks.
            return false;
        }

        /// <summary>
        /// Positions and shapes the rope and tip for the current frame. With optionalLength given,
        /// the rope is that long; otherwise it runs to the maximum length, or up to the first
        /// collision the ray finds when nothing is grabbed.
        /// </summary>
        protected void RefreshActiveWebPullRopeVisual(int? optionalLength = null)
        {
            // Setup variables for the web pull
            DistortionRenderer ropeRenderer = _webPullRopeComponent.DistortionRenderer;

            // With no anchor point on the current animation, both rope and tip are hidden and the
            // method returns before any length is computed.
            Vector3? anchorPos = GetAnchorPoint(WebPullRopeAnchor ?? "");
            if (anchorPos != null)
            {
                _webPullRopeComponent.Visible = true;
                _webPullTipAnimator.Visible = true;
                if (_webPullTipAnimator.CurrentAnimationID != WebPullRopeTipIdleAnimation.GetAnimID())
                {
                    _webPullTipAnimator.CurrentAnimationID = WebPullRopeTipIdleAnimation.GetAnimID();
                }
                // The rope starts at the anchor, an offset from the player's position.
                _webPullRopeComponent.Offset = anchorPos.Value;
            }
            else
            {
                _webPullTipAnimator.Visible = false;
                _webPullRopeComponent.Visible = false;
                _webPullRopeComponent.Offset = Vector3.Zero;
                // Returning here leaves the renderer's length from the last refresh unchanged.
                return;
            }

            // The wobble fades with the cube of the remaining unroll fraction. Halfway through
            // WebPullUnrollDuration the alpha is 0.5 cubed, or 0.125 of
            // WebPullUnrollCurveIntensity, and it reaches 0 at the full duration.
            float unrollAlpha = 1.0f - (_webPullUnrollTimer / GameSettings.Singleton.WebPullUnrollDuration).Clamp(0.0f, 1.0f);
            unrollAlpha *= unrollAlpha * unrollAlpha;

            // The sine phase advances 16 units per second of unroll, which scrolls the wobble
            // along the rope.
            ropeRenderer.ApplySine(_webPullUnrollTimer * 16.0f, GameSettings.Singleton.WebPullUnrollCurveCycleLength, unrollAlpha * GameSettings.Singleton.WebPullUnrollCurveIntensity);
            ropeRenderer.CanWrapPattern = true;
            ropeRenderer.DistortAxis = DistortionRenderer.Axis.Y;

            int length = optionalLength ?? ropeRenderer.MaxLength;

            // The anchor's X offset is subtracted along the facing direction, so the rope measures
            // from the anchor and not from the player's origin. For example, facing right with a
            // length of 320 and an offset X of 12 gives 308.
            length -= (int)(_webPullRopeComponent.Offset.X) * (IsFacingRight ? 1 : -1);
            ropeRenderer.CurrentLength = length;

            // Update visual
            if (GrabTarget == null)
            {
                // We need a raycast since evaluating the typical grab states in an FSM is impossible at the moment
                _webPullRay.Start = Position2D + _webPullRopeComponent.Offset.ToVector2();
                // HACK: We shouldn't use the maxlength to compare against the map since we might get false results
                //       For example, when falling trough a platform, the ray will be false even if the actor is close
                _webPullRay.End = _webPullRay.Start + (ropeRenderer.MaxLength * HorizontalValue) * Vector2.UnitX;
                _webPullRay.TestMask = DirectionTests.Both;
                _webPullRay.TestStartContainedByBody = true;
                _webPullRay.TestZ = Position.Z + _webPullRopeComponent.Offset.Z;

                // A hit shortens the rope to the horizontal distance from the ray start to the
                // collision point, rounded and never below zero.
                if (Scene2d.Active.CollisionManager.RayCast(_webPullRay, out Vector2 result))
                {
                    // The ray length is MaxLength, not the anchor-adjusted length, so a hit can
                    // give a length longer than the adjusted value.
                    length = Math.Max(Math.Abs(result.X - _webPullRay.Start.X).ToIntRounded(), 0);
                }
            }

            // Set again because the raycast may have changed the length after the first
            // assignment.
            ropeRenderer.CurrentLength = length;

            // Taper the end
            int taperLength = GameSettings.Singleton.WebPullRoperTaperLength;
            // Only slices up to CurrentLength are scaled, each by a factor that TablePositionAlpha
            // gives from the slice index, the current length and WebPullRoperTaperLength.
            for (int i = 0, iEnd = ropeRenderer.CurrentLength; i < iEnd; ++i)
            {
                float t = i.TablePositionAlpha(iEnd, taperLength);
                ropeRenderer.Displacements[i] *= t;
            }

            ropeRenderer.HorizontalFlipped = HorizontalFlipped;

            Vector2 centerPos = (Position + _webPullRopeComponent.Offset).To2D();

            // The tip is placed at the rope's end, moved back by WebPullGrabOffsetInFrontOfTarget
            // and forward by CHARACTER_TILE_SIZE, with the direction set by facing.
            Vector2 tipPos = new Vector2(centerPos.X + (_webPullRopeComponent.DistortionRenderer.CurrentLength - GameSettings.Singleton.WebPullGrabOffsetInFrontOfTarget + CHARACTER_TILE_SIZE) * (IsFacingRight ? 1 : -1), centerPos.Y);
            _webPullTipAnimator.HorizontalFlipped = HorizontalFlipped;
            _webPullTipAnimator.SetPosition(tipPos);
        }

        /// <summary>
        /// Called each heavy swing tick once the rope has been shot. It returns true only when a
        /// target was hit this tick, so the caller can stop its own tick early.
        /// </summary>
        protected bool UpdateWebPullExtension(float deltaTime)
        {
            if (!WebPullCanActivate)
            {
                return false;
            }

            // Only the None case extends the rope; a break already running is left to
            // UpdateWebPullBreak.
            switch (_webPullBreakType)
            {
                case WebPullBreakType.None:
                    {
                        // Check for a hit
                        if (DetectWebPullHitTarget(handleHit: true))
                        {
                            return true;
                        }

                        // Tick unroll
                        _webPullUnrollTimer += deltaTime;

                        // Update visuals
                        if (_webPullUnrollTimer >= GameSettings.Singleton.WebPullExtendDuration)
                        {
                            // Past WebPullExtendDuration with no hit, the rope breaks as a miss
                            // instead of being refreshed again.
                            StartWebPullBreak(WebPullBreakType.Missed);
                        }
                        else
                        {
                            RefreshActiveWebPullRopeVisual();
                        }
                    }
                    break;
            }
            // Returned both for a miss and for a rope still extending.
            return false;
        }

        /// <summary>
        /// Seeds every slice's fall speed, offset and delay, then runs one zero-time update so the
        /// break shows on the same frame. Passing None does nothing.
        /// </summary>
        protected void StartWebPullBreak(WebPullBreakType breakType)
        {
            // A None request leaves the current break state as it is.
            if (breakType == WebPullBreakType.None)
            {
                return;
            }

            DistortionRenderer renderer = _webPullRopeComponent.DistortionRenderer;
            _webPullBreakType = breakType;

            // Stays 0 for any type other than Missed or Grazed, which leaves the reset loop below
            // with nothing to do.
            int currentDissolveTableLength = 0;
            if (breakType == WebPullBreakType.Missed)
            {
                AudioManager.Singleton.PlaySound(CurrentCharacterInfo.WebPullMissedSound);
            }

            switch (breakType)
            {
                case WebPullBreakType.Missed:
                case WebPullBreakType.Grazed:
                    {
                        // Prepare each segment
                        renderer.SliceThickness = 5;

                        // Read after the slice thickness is set to 5, so the count here is
                        // MaxLength divided by 5.
                        currentDissolveTableLength = WebPullCurrentDissolveTableLength;

                        // Gainfully the list are already holding the right values, we only reset/set the right value of the part in use now :)
                        const int fixedLeftHandDelays = 3;
                        // A random phase in the range -0.7 to -0.3 makes each break's pattern of
                        // slice speeds different.
                        float randomOffset = ParisMath.GetRandom(-0.7f, -0.3f);
                        for (int i = 0; i < currentDissolveTableLength; ++i)
                        {
                            // Alpha goes from 0 at slice 0 to 1 at the fourth slice from the end;
                            // the last three slices get values a little above 1. With 64 slices,
                            // slice 61 gives 1.0 and slice 63 gives about 1.03.
                            float alpha = i / (float)(currentDissolveTableLength - fixedLeftHandDelays);
                            // The sine covers 3.5 periods along the rope and is remapped from the
                            // range -1 to 1 into the range 0 to 1.
                            float alphaSin = (float)Math.Sin(alpha * Math.PI * 7.0f + randomOffset) / 2.0f + 0.5f;
                            // The speed is taken from WebPullBreakMissedImpulseRange at the sine
                            // weight, then scaled from 1.0 at slice 0 down to about 0.3 near the
                            // end, so later slices fall more slowly.
                            float speed = GameSettings.Singleton.WebPullBreakMissedImpulseRange.Lerp(alphaSin) * ParisMath.Lerp(1.0, 0.3, alpha);
                            _webPullBreakPartSpeeds[i] = speed;
                            _webPullBreakPartOffsets[i] = 0.0f;
                            // The delay weight eases in over 1 - alpha, so slice 0 uses the delay
                            // range at weight 1 and slices near the end use it close to 0.
                            float delayTime = Easing.Sine.EaseIn(1.0f - alpha);
                            _webPullBreakPartDelays[i] = GameSettings.Singleton.WebPullBreakMissedPartDelayRange.Lerp(delayTime);
                        }
                    }
                    break;
            }

            // The tip switches to the grazed animation whenever that ID is valid, for a miss as
            // well as a graze.
            if (WebPullRopeTipGrazedAnimation.IsValid)
            {
                _webPullTipAnimator.CurrentAnimationID = WebPullRopeTipGrazedAnimation.GetAnimID();
            }

            _webPullBreakTimer = 0.0f;
            _webPullBreakDissolveTimer = 0.0f;
            _webPullUnrollTimer = 0.0f;

            // Clears dissolve countdowns only for the slices in use now; slices beyond that count
            // keep old values but are never read while this thickness holds.
            for (int i = 0; i < currentDissolveTableLength; ++i)
            {
                _webPullBreakPartDissolveDelays[i] = null;
            }

            // A zero-time step applies the break state right away, while the rope timers are all
            // at 0.
            UpdateWebPullBreak(0.0f);
        }

        /// <summary>
        /// Advances a running break in three stages each tick: it wobbles the rope, drops each
        /// slice toward the floor, then hides slices by their own countdown or by a global sweep.
        /// Once no visible slice is left, the break ends.
        /// </summary>
        protected void UpdateWebPullBreak(float deltaTime)
        {
            // The break pauses while the player is frozen, such as during the 0.1 second hit
            // freeze.
            if (IsFrozen)
            {
                return;
            }

            // Skip if there is no break going on
            if (_webPullBreakType == WebPullBreakType.None)
            {
                return;
            }

            // The rope stops following the player during a break, so the broken web stays where it
            // snapped.
            _webPullRopeComponent.CanTrackOwner = false;

            // While the start delay is not negative it is counted down, and this tick does no
            // other work.
            if (_webPullBreakStartDelay >= 0.0f)
            {
                _webPullBreakStartDelay -= deltaTime;
                return;
            }

            DistortionRenderer renderer = _webPullRopeComponent.DistortionRenderer;
            List<float> displacements = renderer.Displacements;
            // Two screen heights below the rope is the marker for a hidden slice. Slices set to it
            // are skipped by the fall loop and counted as gone by the dissolve loop.
            float normalBreakOffsetAdd = -(EngineSettings.Singleton.GameResolution.Y) * 2.0f;
            // Taken from the current slice thickness, which StartWebPullBreak set to 5.
            int currentDissolveTableLength = WebPullCurrentDissolveTableLength;

            _webPullBreakTimer += deltaTime;
            switch (_webPullBreakType)
            {
                case WebPullBreakType.Missed:
                case WebPullBreakType.Grazed:
                    {
                        float accelWeb = GameSettings.Singleton.WebPullBreakMissedAccelWeb;
                        float maxSpeedWeb = GameSettings.Singleton.WebPullBreakMissedMaxSpeedWeb;
                        // Continue the wobbling anim here
                        _webPullUnrollTimer += deltaTime;
                        // The break wobble fades over a fixed 0.3 seconds, using the same cubic
                        // falloff as the unroll wobble.
                        float unrollAlpha = 1.0f - (_webPullUnrollTimer / 0.3f).Clamp(0.0f, 1.0f);
                        unrollAlpha *= unrollAlpha * unrollAlpha;
                        float wobbleCycleLength = GameSettings.Singleton.WebPullBreakWobbleCycleLength;
                        float wobbleCycleIntensity = GameSettings.Singleton.WebPullBreakWobbleCycleIntensity;
                        // ApplySine rewrites the displacements each tick, which is why each
                        // slice's accumulated offset is added back after it.
                        renderer.ApplySine(0.0f, wobbleCycleLength, unrollAlpha * wobbleCycleIntensity);
                        // Then collapse the part one by one from the tip
                        for (int i = 0; i < currentDissolveTableLength; i++)
                        {
                            // On earlier frames the length hasn't been calculated yet and is zero, causing the rope to break all at once. 
                            // This conditional check guards against this
                            if (displacements[i] != normalBreakOffsetAdd)
                            {
                                // A slice waits out its own delay before it starts to fall.
                                if (_webPullBreakPartDelays[i] > 0.0f)
                                {
                                    _webPullBreakPartDelays[i] -= deltaTime;
                                }
                                else
                                {
                                    float speed = _webPullBreakPartSpeeds[i];
                                    // Each slice accelerates by WebPullBreakMissedAccelWeb per
                                    // second, up to WebPullBreakMissedMaxSpeedWeb.
                                    _webPullBreakPartSpeeds[i] = speed = Math.Min(speed + accelWeb * deltaTime, maxSpeedWeb);
                                    float offset = _webPullBreakPartOffsets[i];
                                    offset += speed * deltaTime;
                                    // The fall stops at the floor: the anchor's height minus the
                                    // floor height below it, with pits ignored.
                                    float maxOffset = _webPullRopeComponent.Offset.Z - BodyComponent.FloorHeightIgnoringPits;
                                    // A slice that has reached the floor stays there.
                                    if (offset >= maxOffset)
                                    {
                                        offset = maxOffset;
                                    }
                                    else
                                    {
                                        // While the slice is still falling its dissolve delay
                                        // keeps getting reset, so the countdown only runs once the
                                        // slice has landed.
                                        _webPullBreakPartDissolveDelays[i] = GameSettings.Singleton.WebPullDissolvePartDelay;
                                    }
                                    _webPullBreakPartOffsets[i] = offset;
                                    // The offset is added on top of this tick's sine wobble.
                                    displacements[i] += offset;
                                    renderer.CanWrapPattern = true;
                                    renderer.DistortAxis = DistortionRenderer.Axis.Y;
                                }
                            }
                        }
                    }
                    break;
            }

            // Now tick dissolve with a pause before
            _webPullBreakDissolveTimer += deltaTime;
            // Sweep index for the global dissolve. It stays at the full slice count until
            // WebPullDissolveFullDelay has passed, then falls to 0 over
            // WebPullDissolveFullDuration. For example, with 64 slices, a delay of 0.5 and a
            // duration of 1, at 1.0 seconds it is 32, so slices 32 and up are hidden.
            int dissolveIndex = (int)(((1.0f - (_webPullBreakDissolveTimer - GameSettings.Singleton.WebPullDissolveFullDelay) / GameSettings.Singleton.WebPullDissolveFullDuration) * currentDissolveTableLength).Clamp(0.0f, currentDissolveTableLength));
            // Starts at the slice count and loses one for each slice hidden this tick; slices
            // still counting down their own delay keep it up.
            int newCurrentDissolveTableLength = currentDissolveTableLength;
            for (int i = 0; i < currentDissolveTableLength; ++i)
            {
                // Also progress each individual dissolve delay
                float? partDelayTimer = _webPullBreakPartDissolveDelays[i];
                // A slice with a running countdown stays visible even when the sweep has passed
                // it.
                if (partDelayTimer != null && partDelayTimer >= 0.0f)
                {
                    partDelayTimer -= deltaTime;
                    _webPullBreakPartDissolveDelays[i] = partDelayTimer;
                    continue;
                }

                // Hide what is hidden and let go of the size
                if (partDelayTimer != null || i >= dissolveIndex)
                {
                    // A slice is hidden once its countdown has run out or the sweep has reached
                    // it, and it is counted again on each later tick.
                    displacements[i] = normalBreakOffsetAdd;
                    --newCurrentDissolveTableLength;
                }
            }

            // Our brake is done, cleanup
            if (newCurrentDissolveTableLength == 0)
            {
                // The break ends once every slice is hidden on the same tick.
                StopWebPullBreak();
            }

            // The tip hides by itself after its break animation finishes.
            if (_webPullTipAnimator.Visible && _webPullTipAnimator.Finished)
            {
                _webPullTipAnimator.Visible = false;
            }
        }

        /// <summary>
        /// Ends a break. By default it also hides the rope, and it always restores owner tracking
        /// and the slice thickness of 1 that normal rope drawing uses.
        /// </summary>
        protected void StopWebPullBreak(bool hide = true)
        {
            _webPullBreakType = WebPullBreakType.None;
            if (hide)
            {
                _webPullRopeComponent.Visible = false;
            }
            _webPullRopeComponent.CanTrackOwner = true;
            // Thickness 1 makes WebPullCurrentDissolveTableLength equal to MaxLength until the
            // next break sets 5.
            _webPullRopeComponent.DistortionRenderer.SliceThickness = 1;
        }
        #endregion

        // Overrides
        public override void Render()
        {
            base.Render();

            // Draw the web pull tip
            if (_webPullTipAnimator.Visible)
            {
                // The tip is drawn separately after the player, since its animator is not a
                // component.
                float myPriority = this.GetRenderPriority();

                float tipPriority = _webPullTipPriority ?? myPriority;
                // The tip is drawn 0.0001 below either the shared priority set during a pull or
                // the player's own priority.
                _webPullTipAnimator.Render(tipPriority - 0.0001f);
            }
        }

        /// <summary>
        /// Besides the base buffers, a fresh jump press fills the WebSwingJump slot for
        /// WebSwingInputBackInputBackBufferDuration seconds.
        /// </summary>
        protected override void UpdateBackBuffers(float deltaTime)
        {
            base.UpdateBackBuffers(deltaTime);

            if (IsJustTriggered(Controller.JumpAction))
            {
                // This slot is separate from the base jump buffer, so swing code can read it on
                // its own terms.
                _actionBackBuffers[(int)WebUsingPlayerActionBackBuffers.WebSwingJump] = WebSwingInputBackInputBackBufferDuration;
            }
        }

        public override void ClearBackBuffer(ActionBackBuffers action)
        {
            base.ClearBackBuffer(action);
            switch (action)
            {
                case ActionBackBuffers.Jump:
                    // Clearing the base jump buffer also clears the WebSwingJump slot, so a jump
                    // already used up cannot start a swing.
                    _actionBackBuffers[(int)WebUsingPlayerActionBackBuffers.WebSwingJump] = 0.0f;
                    break;
            }
        }

        public override void Deactivate()
        {
            base.Deactivate();
            // Remove visuals
            _webPullRopeComponent.Visible = false;
            // A deactivated player also ends any break, so no rope is left on screen.
            StopWebPullBreak(hide: true);
        }

        /// <summary>
        /// Resolves the web pull and swinging kick attack stats from their IDs after the base
        /// attacks are set up; this is skipped when there is no character info.
        /// </summary>
        protected override void SetupAttacks()
        {
            base.SetupAttacks();

            CharacterInfo characterInfo = CurrentCharacterInfo;
            if (characterInfo == null)
            {
                // No character info means there are no attacks to resolve.
                return;
            }

            // Setup the web pull attacks
            _webPullCapturedAttack = WebPullCapturedAttack.GetAttack<MeleeAttackStats>();
            _webPullGrazedAttack = WebPullGrazedAttack.GetAttack<MeleeAttackStats>();

            // Setup the swinging kick attacks
            SwingingKickAttack = characterInfo.SwingingKickAttack.GetAttack<PlayerAttackStats>();
            // A character must always define a valid swinging kick attack, whether or not web
            // swinging is enabled.
            Assert.Throw(SwingingKickAttack != null, "Invalid SwingingKickAttack name: {0}", characterInfo.SwingingKickAttack);

            // Assert for missing info only if these features are actually enabled
            if (WebPullCanActivate)
            {
                // The web pull attack IDs are asserted only when the web pull can activate.
                Assert.Throw(WebPullCapturedAttack != null, "Invalid WebPullCapturedAttack name: {0}", WebPullCapturedAttack);
                Assert.Throw(WebPullGrazedAttack != null, "Invalid WebPullGrazedAttack name: {0}", WebPullGrazedAttack);
            }
        }

        /// <summary>
        /// When the character can web swing, this takes over jump attack handling: it tries a swing
        /// from buffered input, then a kick follow-up, and otherwise returns false without calling
        /// the base.
        /// </summary>
        protected override bool HandleJumpAttack()
        {
            // A missing character info counts as no web swinging.
            bool canWebSwingEx = CurrentCharacterInfo?.WebSwinging ?? false;
            // If we are allowed to interrupt a swing kick with a web swing...
            if (canWebSwingEx && _currentCutscene == null && IsVisibleOnScreen && IsActivePlayerObject)
            {
                // ...check if we are at the right height
                if (Position.Z - BodyComponent.FloorHeightIgnoringPits < WebSwingMaxHeightFromGroundToStart)
                {
                    // Try a web swing
                    if (IsBackBufferActive(ActionBackBuffers.Custom))
                    {
                        // The point tested sits WebSwingMinimumDistanceFromTopToStart above the
                        // player. For example, with the player at Y 100 and a distance of 40, the
                        // point at Y 60 must be on screen, which leaves room above for the swing.
                        Vector2 pos = Position.To2D() - WebSwingMinimumDistanceFromTopToStart * Vector2.UnitY;
                        if (ParisMath.Contains(Scene2d.Active.CurrentCamera.GetScreenZone(), pos))
                        {
                            ClearBackBuffer(ActionBackBuffers.Jump);
                            _webSwing.RequestWebSwing();
                            return true;
                        }
                    }

                    // A kick is tried even when the swing buffer is empty or the swing point is
                    // off screen.
                    if (ShouldKickFollowUp())
                    {
                        return true;
                    }
                }
            }

            // With web swinging enabled the result is always false here, so the base jump attack
            // never runs for such characters.
            return !canWebSwingEx && base.HandleJumpAttack();
        }

        /// <summary>
        /// Requests a swinging kick when an attack is requested, the count of kicks so far is under
        /// WebSwingKickAmountLimit, and the point above the player is on screen.
        /// </summary>
        protected virtual bool ShouldKickFollowUp()
        {
            // Let the player press jump once too many as a "wants to continue but did not" action
            // This should be cleared with any other action so that the previous action doesn't
            // make the transition into swinging kick
            if (ShouldAttack() && _webSwing.KickCount < WebSwingKickAmountLimit)
            {
                // ...try a swinging kick...
                Vector2 pos = Position.To2D() - WebSwingMinimumDistanceFromTopToStart * Vector2.UnitY;
                // The on-screen test is the same one used for the swing request.
                if (ParisMath.Contains(Scene2d.Active.CurrentCamera.GetScreenZone(), pos))
                {
                    _webSwing.RequestSwingingKick();
                    return true;
                }
            }

            return false;
        }

        // Functions
        public override void Tick(float deltaTime)
        {
            // The base tick runs first, then the swing helper and the tip animator, and finally
            // the break update.
            base.Tick(deltaTime);
            _webSwing.Tick(deltaTime);
            _webPullTipAnimator.Tick(deltaTime);

            // The break animation also advances in any state, since it can outlive the heavy swing
            // state.
            UpdateWebPullBreak(deltaTime);
        }

        /// <summary>
        /// Virtual, so subclasses can choose a different kick attack.
        /// </summary>
        public virtual MeleeAttackStats GetSwingingKickAttack()
        {
            return SwingingKickAttack;
        }

        /// <summary>
        /// Replays web pull events received as messages. A break message carries its type as an
        /// integer, and a grab message carries the grabbed enemy.
        /// </summary>
        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            switch (messageType)
            {
                case (int)EntityMessage.WebPullBreak:
                    // Non-integer payloads are ignored.
                    if (param is IntNetworkMessageExtraInfo intParam)
                    {
                        StartWebPullBreak((WebPullBreakType)intParam.Value);
                        // The rope is forced visible, since on the receiving side the break may
                        // start from a rope that is not shown.
                        _webPullRopeComponent.Visible = true;
                    }
                    break;
                case (int)EntityMessage.WebPullGrab:
                    {
                        if (param is GameObjectNetworkMessageExtraInfo goParam && goParam.GameObject is Enemy enemy)
                        {
                            // The enemy starts being pulled toward this player from where it
                            // stands now, using the pull speed and acceleration from settings.
                            enemy.StartWebPulled(this, enemy.Position, speed: GameSettings.Singleton.WebPullGrabTargetMaxSpeed, accel: GameSettings.Singleton.WebPullGrabTargetAcceleration);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds swing timing to the base fall state. While falling, the auto input cooldown counts
        /// down, and after a swing the time window to swing again is measured.
        /// </summary>
        public override void StateFall(FSM.StateStep stateStep, float deltaTime)
        {
            base.StateFall(stateStep, deltaTime);
            switch (stateStep)
            {
                case FSM.StateStep.Tick:
                {
                        _webSwing.AutoInputCooldown -= deltaTime;
                        // With a window of 0 or less, no limit applies and another swing stays
                        // allowed for the whole fall.
                        if (_webSwing.AlreadyActivated && WebSwingTimeWindowToSwingAgain > 0.0f)
                        {
                            _webSwing.TimeSinceLastSwing += deltaTime;
                            if (_webSwing.TimeSinceLastSwing >= WebSwingTimeWindowToSwingAgain)
                            {
                                // Once the window has passed, further swings are blocked until
                                // landing resets the flag.
                                _webSwing.PreventActivate = true;
                            }
                        }
                        break;
                }

                case FSM.StateStep.Exit:
                {
                        // Leaving the fall clears any auto input cooldown still left.
                        _webSwing.AutoInputCooldown = 0.0f;
                        break;
                }
            }
        }

        /// <summary>
        /// Landing makes swinging available again for the next jump.
        /// </summary>
        public override void StateLand(FSM.StateStep stateStep, float deltaTime)
        {
            base.StateLand(stateStep, deltaTime);

            switch (stateStep)
            {
                case FSM.StateStep.Init:
                    {
                        // Both flags reset here, which reopens swinging after any use during the
                        // airborne sequence.
                        _webSwing.AlreadyActivated = false;
                        _webSwing.PreventActivate = false;

                        break;
                    }
            }
        }

        /// <summary>
        /// Drives the web shot during the heavy swing: Init clears any old break, the first Tick
        /// shoots the rope, later Ticks extend it, and Exit breaks it as a miss if no grab took
        /// place.
        /// </summary>
        protected override void StateHeavySwingAttack(FSM.StateStep stateStep, float deltaTime)
        {
            base.StateHeavySwingAttack(stateStep, deltaTime);

            switch (stateStep)
            {
                case FSM.StateStep.Init:
                    {
                        // The rope is hidden, so the new shot does not draw over an old break.
                        StopWebPullBreak();
                        _webPullExtended = false;
                        break;
                    }

                case FSM.StateStep.Tick:
                    {
                        // Handle web pull
                        if (_webPullExtended)
                        {
                            // If a hit was detected, we might have stopped the state
                            if (_webPullRopeComponent.Visible && UpdateWebPullExtension(deltaTime))
                            {
                                // A hit may already have changed the state, so the rest of this
                                // tick is skipped.
                                return;
                            }
                        }
                        else if (WebPullCanActivate)
                        {
                            // The shot fires on the first Tick after Init, since _webPullExtended
                            // was just cleared.
                            AudioManager.Singleton.PlaySound(CurrentCharacterInfo.WebPullShootSound);
                            _webPullExtended = true;
                            _webPullUnrollTimer = 0.0f;
                            _webPullRopeComponent.CanTrackOwner = true;
                            // Update the visuals immediately
                            RefreshActiveWebPullRopeVisual();
                            // The hit test runs once at shot time, so a target already inside the
                            // reach is caught without waiting a frame.
                            DetectWebPullHitTarget(handleHit: true);
                        }

                        break;
                    }

                case FSM.StateStep.Exit:
                    {
                        // No target found, abort
                        if (WebPullCanActivate && _fsm.NextState != (byte)WebUsingPlayerState.WebPull && _webPullBreakType == WebPullBreakType.None)
                        {
                            // Leaving for anything but WebPull with no break running means the
                            // rope never connected, so it breaks as a miss.
                            StartWebPullBreak(WebPullBreakType.Missed);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// The pre-swing state hands its Init, Tick and Exit steps straight to the swing helper.
        /// </summary>
        public void StatePreWebSwing(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Init:
                    _webSwing.StartStatePreSwing();
                    break;
                case FSM.StateStep.Tick:
                    _webSwing.UpdateStatePreSwing(deltaTime);
                    break;
                case FSM.StateStep.Exit:
                    _webSwing.EndStatePreSwing();
                    break;
            }
        }

        /// <summary>
        /// Tick, Exit and Render steps shared by the swing and kick states; each of those handles
        /// its own Init and then calls this method.
        /// </summary>
        protected void BaseStateWebSwing(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Tick:
                    _webSwing.UpdateBaseStateWebSwing(deltaTime);
                    break;
                case FSM.StateStep.Exit:
                    _webSwing.EndBaseStateWebSwing();
                    break;
                case FSM.StateStep.Render:
                    _webSwing.RenderDebugBaseStateWebSwing();
                    break;
            }
        }

        /// <summary>
        /// The swing's Init step runs before the shared steps, which have no Init case.
        /// </summary>
        public void StateWebSwing(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Init:
                    _webSwing.StartStateWebSwing();
                    break;
            }

            // Called for every step, after the swing-specific handling.
            BaseStateWebSwing(stateStep, deltaTime);
        }

        /// <summary>
        /// Virtual so subclasses can add to the kick. On Exit the attack stops before the shared
        /// swing Exit cleanup runs.
        /// </summary>
        public virtual void StateSwingingKick(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Init:
                    {
                        _webSwing.StartStateSwingingKick();
                        break;
                    }
                case FSM.StateStep.Exit:
                    {
                        // StopAttack receives whether the next state is an attack state.
                        StopAttack(IsNextStateAnAttackState);
                        break;
                    }
            }

            BaseStateWebSwing(stateStep, deltaTime);
        }
        #endregion

        /// <summary>
        /// Reels in the grabbed target. The pull lasts at most one second (0.3 seconds once the
        /// grab is lost) and reaches the result state when the target comes close enough.
        /// </summary>
        public void StateWebPull(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Init:
                    _webPullRopeComponent.Visible = true;
                    // The held rope uses a fixed sine: phase 0, a cycle length of 64 and an
                    // intensity of 3.
                    _webPullRopeComponent.DistortionRenderer.ApplySine(0.0f, 64.0f, 3.0f);
                    _webPullRopeComponent.DistortionRenderer.CanWrapPattern = true;
                    _webPullUnrollTimer = 0.0f;
                    PlayAnimation(CurrentCharacterInfo.WebPullTugAnim.ID);
                    // Make sure the web pull is not breaking
                    StopWebPullBreak();
                    // Setup the priority for the animator
                    if (GrabTarget != null)
                    {
                        // The tip takes the lower of the player's and the target's render
                        // priorities.
                        _webPullTipPriority = Math.Min(GetRenderPriority(), GrabTarget.GetRenderPriority());
                        int newLength = Math.Max((int)Math.Abs(GrabTarget.Position.X - Position.X) - GameSettings.Singleton.WebPullGrabOffsetInFrontOfTarget, 0);
                        RefreshActiveWebPullRopeVisual(optionalLength: newLength);
                    }

                    AudioManager.Singleton.PlaySound(CurrentCharacterInfo.WebPullGrabStartSound);
                    // _localTimer holds the remaining pull time and starts at one second.
                    _localTimer = 1.0f;
                    _oldWebPullDistance = 0.0f;
                    break;
                case FSM.StateStep.Tick:
                    {
                        AudioManager.Singleton.PlaySound(CurrentCharacterInfo.WebPullGrabLoopSound);
                        if (IsFrozen)
                        {
                            break;
                        }
                        _localTimer -= deltaTime;

                        // Other player cannot control the target
                        if (GrabTarget == null || !GrabTarget.Active || GrabTarget.GrabInstigator != this || GrabTarget.IsDead)
                        {
                            // Losing the target, or another player taking control of it, cuts the
                            // remaining time to at most 0.3 seconds.
                            _localTimer = Math.Min(_localTimer, 0.3f);
                        }

                        // The pull has reached its max duration, fall back
                        if (_localTimer < 0.0f && HasAuthority)
                        {
                            // Only the authority changes state on timeout; other clients follow
                            // through replication.
                            _fsm.ChangeState((byte)PlayerState.Fall);
                            break;
                        }

                        // We don't have a target to pull, step will end
                        if (GrabTarget == null)
                        {
                            break;
                        }

                        // It's always possible the enemy suddenly got out of the web pulled state...
                        if (HasAuthority && !GrabTarget.IsInStateWebPulled)
                        {
                            // Other clients are told to break the rope as grazed, and the local
                            // player falls.
                            SendMessage(this, (int)EntityMessage.WebPullBreak, new IntNetworkMessageExtraInfo((int)WebPullBreakType.Grazed), true, true);
                            _fsm.ChangeState((byte)PlayerState.Fall);
                            break;
                        }

                        if (_webPullBreakType == WebPullBreakType.None)
                        {
                            int newLength = Math.Max((int)Math.Abs(GrabTarget.Position.X - Position.X) - GameSettings.Singleton.WebPullGrabOffsetInFrontOfTarget, 0);
                            _webPullUnrollTimer += deltaTime;
                            RefreshActiveWebPullRopeVisual(optionalLength: newLength);

                            // The result state is reached when the target is within
                            // WebPullDeliveredAttackRange, or when the length reaches 0 after a
                            // positive reading; newLength is never negative, so the sign only
                            // changes by reaching 0.
                            if (HasAuthority && (newLength < GameSettings.Singleton.WebPullDeliveredAttackRange || (_oldWebPullDistance != 0.0f && Math.Sign(newLength) != Math.Sign(_oldWebPullDistance))))
                            {
                                _fsm.ChangeState((byte)WebPullResultState);
                                break;
                            }
                            // Stored for the next tick's sign comparison.
                            _oldWebPullDistance = newLength;
                        }
                        break;
                    }
                case FSM.StateStep.Exit:
                    AudioManager.Singleton.PlaySound(CurrentCharacterInfo.WebPullGrabEndSound);
                    // The rope stays visible only when a break is animating it.
                    _webPullRopeComponent.Visible = _webPullBreakType != WebPullBreakType.None;
                    _webPullTipAnimator.Visible = false;
                    _webPullTipPriority = null;
                    // The grab is released on exit only when ShouldStopGrabInDestructor is set.
                    if (ShouldStopGrabInDestructor && GrabTarget != null)
                    {
                        SetGrabTarget(null);
                    }
                    break;
            }
        }
    }
}
