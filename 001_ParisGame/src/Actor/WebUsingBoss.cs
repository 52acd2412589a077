/*
 * Lets a boss enemy perform a web-swing kick by handing its state machine, tuning values and
 * sounds to a shared WebSwing helper. Reset clears that helper and binds it to this boss, and
 * AddStates registers two state handlers whose steps forward to helper methods. Each Tick advances
 * the helper and, while a target exists, copies the target's IsFlying into a flag that picks the
 * kick's start height. Choosing the swinging-kick attack enters the pre-swing state, which names
 * the kick state as its successor, and StopWebSwing ends the attack through FinishAttack. Every
 * tuning value is an editor property seeded from GameSettings and read back through explicit
 * IWebSwingOwner members.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.FSM;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Game.System.Attacks;
using System.Collections.Generic;
using System.ComponentModel;
using static Paris.Engine.FSM.FSM;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Abstract base for bosses that web swing; it is itself the owner object passed to
    /// WebSwing.Setup in Reset, so the helper works with this boss's FSM, animator, settings and
    /// sounds rather than a player's.
    /// </summary>
    public abstract class WebUsingBoss : Boss, IWebSwingOwner
    {
        /// <summary>
        /// Shared Category label so all web-swing tuning properties appear under one heading in a
        /// property grid.
        /// </summary>
        protected const string CATEGORY_BOSS_WEB_SWING = "Boss - Web Swing";

        // === Web Swinging ===
        private bool _webSwingFlightLane;
        /// <summary>
        /// Created once per instance and reused for the object's whole life; Reset clears it and
        /// re-runs Setup rather than replacing it.
        /// </summary>
        private WebSwing _webSwing = new WebSwing();

        /// <summary>
        /// Values are cast to byte and to EnemyState and share one FSM with the base class states;
        /// WebShoot and WebSwing are aliases with the same values as PreWebSwing (34) and
        /// SwingingKick (35), so each pair names one state, and Custom is 36, one past the two
        /// states registered here.
        /// </summary>
        protected enum WebUsingBossState : int
        {
            PreWebSwing = 34,
            SwingingKick = 35,
            WebShoot = PreWebSwing,
            WebSwing = SwingingKick,
            Custom = 36,
        }

        /// <summary>
        /// Attack-state numbering, separate from the FSM states above; SwingingKick (9) is
        /// translated to the PreWebSwing FSM state by GetStateByEnemyAttackState, and the enum's
        /// names are appended to the attack list by GetAttackStateNames.
        /// </summary>
        protected enum WebUsingBossAttackState : int
        {
            SwingingKick = 9,
            Custom = 10,
        }

        // === Attacks ===
        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public AnimationID WebSwingAnim { get; set; } = new AnimationID();

        /// <summary>
        /// Resolved to concrete stats through GetAttack each time the helper or
        /// GetSwingingKickAttack asks for it.
        /// </summary>
        [GameObjectAttributes]
        [Category("Boss")]
        [Description("")]
        public DerivedAttackID<EnemyAttackStats> SwingingKickAttack { get; set; } = new DerivedAttackID<EnemyAttackStats>();

        // === WebSwing ===
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingPreSwingAdjustTime { get; set; } = GameSettings.Singleton.WebSwingPreSwingAdjustTime;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingSpeedFactor { get; set; } = GameSettings.Singleton.WebSwingSpeedFactor;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingSpeedRatioMax { get; set; } = GameSettings.Singleton.WebSwingSpeedRatioMax;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingSpeedRatioMin { get; set; } = GameSettings.Singleton.WebSwingSpeedRatioMin;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingStartHeightFromGround { get; set; } = GameSettings.Singleton.WebSwingStartHeightFromGround;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public Vector3 WebSwingAnchorOffset { get; set; } = GameSettings.Singleton.WebSwingAnchorOffset;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingEndDistanceFromAnchor { get; set; } = GameSettings.Singleton.WebSwingEndDistanceFromAnchor;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingDistanceStartSpeed { get; set; } = GameSettings.Singleton.WebSwingDistanceStartSpeed;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingDistanceMaxSpeed { get; set; } = GameSettings.Singleton.WebSwingDistanceMaxSpeed;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingDistanceAccel { get; set; } = GameSettings.Singleton.WebSwingDistanceAccel;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingAngleStartSpeedDegrees { get; set; } = GameSettings.Singleton.WebSwingAngleStartSpeedDegrees;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public bool WebSwingCanLeanWithController { get; set; } = GameSettings.Singleton.WebSwingCanLeanWithController;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingInterruptStateCooldown { get; set; } = GameSettings.Singleton.WebSwingInterruptStateCooldown;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public bool WebSwingRenderDebug { get; set; } = GameSettings.Singleton.WebSwingRenderDebug;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingTurnAroundThresholdAngleDegrees { get; set; } = GameSettings.Singleton.WebSwingTurnAroundThresholdAngleDegrees;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingKickAngleAccelDegrees { get; set; } = GameSettings.Singleton.WebSwingKickAngleAccelDegrees;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingAngleAccelDegrees { get; set; } = GameSettings.Singleton.WebSwingAngleAccelDegrees;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingKickAngleMaxSpeedDegrees { get; set; } = GameSettings.Singleton.WebSwingKickAngleMaxSpeedDegrees;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingAngleMaxSpeedDegrees { get; set; } = GameSettings.Singleton.WebSwingAngleMaxSpeedDegrees;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingReverseHeight { get; set; } = GameSettings.Singleton.WebSwingReverseHeight;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingTurnAroundThresholdX { get; set; } = GameSettings.Singleton.WebSwingTurnAroundThresholdX;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingLeanSpeedMultiplier { get; set; } = GameSettings.Singleton.WebSwingLeanSpeedMultiplier;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public Vector3 WebSwingKickAnchorOffsetVisual { get; set; } = GameSettings.Singleton.WebSwingKickAnchorOffsetVisual;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public Vector3 WebSwingAnchorOffsetVisual { get; set; } = GameSettings.Singleton.WebSwingAnchorOffsetVisual;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingHitWallSpeedX { get; set; } = GameSettings.Singleton.WebSwingHitWallSpeedX;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingHitWallAutoInputCoooldown { get; set; } = GameSettings.Singleton.WebSwingHitWallAutoInputCoooldown;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingKickRepeatCooldown { get; set; } = GameSettings.Singleton.WebSwingKickRepeatCooldown;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingKickReleaseSpeedZ { get; set; } = GameSettings.Singleton.WebSwingKickReleaseSpeedZ;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingPostStateCooldown { get; set; } = GameSettings.Singleton.WebSwingPostStateCooldown;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingReleaseSpeedZ { get; set; } = GameSettings.Singleton.WebSwingReleaseSpeedZ;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingDeceleration { get; set; } = GameSettings.Singleton.WebSwingDeceleration;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingKickEndDistanceFromAnchor { get; set; } = GameSettings.Singleton.WebSwingKickEndDistanceFromAnchor;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public float WebSwingKickAngleStartSpeedDegrees { get; set; } = GameSettings.Singleton.WebSwingKickAngleStartSpeedDegrees;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public int WebSwingKickFlyingStartHeightFromGround { get; set; } = GameSettings.Singleton.WebSwingKickFlyingStartHeightFromGround;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_WEB_SWING)]
        [Description("")]
        public int WebSwingKickGroundStartHeightFromGround { get; set; } = GameSettings.Singleton.WebSwingKickGroundStartHeightFromGround;

        // === Sounds ===
        [GameObjectAttributes]
        [Category("Sound")]
        [Description("")]
        public SoundID WebSwingStartSound { get; set; } = new SoundID();

        [GameObjectAttributes]
        [Category("Sound")]
        [Description("")]
        public SoundID WebSwingSwingLoopSound { get; set; } = new SoundID();

        [GameObjectAttributes]
        [Category("Sound")]
        [Description("")]
        public SoundID WebSwingEndSound { get; set; } = new SoundID();

        [GameObjectAttributes]
        [Category("Sound")]
        [Description("")]
        public SoundID WebSwingKickStartSound { get; set; } = new SoundID();

        [GameObjectAttributes]
        [Category("Sound")]
        [Description("")]
        public SoundID WebSwingKickSwingLoopSound { get; set; } = new SoundID();

        [GameObjectAttributes]
        [Category("Sound")]
        [Description("")]
        public SoundID WebSwingKickEndSound { get; set; } = new SoundID();

        /// <summary>
        /// Hands the helper the same _fsm that AddStates registers the pre-swing and kick handlers
        /// into.
        /// </summary>
        public FSM WebSwingFSM => _fsm;
        
        /// <summary>
        /// Null because the owner is a Character, not a Player; the helper gets this boss through
        /// WebSwingCharacter instead.
        /// </summary>
        public Player WebSwingPlayer => null;

        public Character WebSwingCharacter => this;

        AnimationID IWebSwingOwner.WebSwingAnim => WebSwingAnim;

        /// <summary>
        /// The byte values tell the helper which FSM states belong to the pre-swing and the kick.
        /// </summary>
        public byte PreWebSwingState => (byte)WebUsingBossState.PreWebSwing;

        /// <summary>
        /// 255 matches no value in WebUsingBossState, and AddStates registers only the pre-swing
        /// and kick handlers, so this owner has no state of its own for a plain swing.
        /// </summary>
        public byte WebSwingState => 255;

        public byte SwingingKickState => (byte)WebUsingBossState.SwingingKick;

        float IWebSwingOwner.WebSwingPreSwingAdjustTime => WebSwingPreSwingAdjustTime;

        float IWebSwingOwner.WebSwingSpeedFactor => WebSwingSpeedFactor;

        float IWebSwingOwner.WebSwingSpeedRatioMax => WebSwingSpeedRatioMax;

        float IWebSwingOwner.WebSwingSpeedRatioMin => WebSwingSpeedRatioMin;

        float IWebSwingOwner.WebSwingStartHeightFromGround => WebSwingStartHeightFromGround;

        Vector3 IWebSwingOwner.WebSwingAnchorOffset => WebSwingAnchorOffset;

        float IWebSwingOwner.WebSwingEndDistanceFromAnchor => WebSwingEndDistanceFromAnchor;

        float IWebSwingOwner.WebSwingDistanceStartSpeed => WebSwingDistanceStartSpeed;

        float IWebSwingOwner.WebSwingDistanceMaxSpeed => WebSwingDistanceMaxSpeed;

        float IWebSwingOwner.WebSwingDistanceAccel => WebSwingDistanceAccel;

        float IWebSwingOwner.WebSwingAngleStartSpeedDegrees => WebSwingAngleStartSpeedDegrees;

        bool IWebSwingOwner.WebSwingCanLeanWithController => WebSwingCanLeanWithController;

        float IWebSwingOwner.WebSwingInterruptStateCooldown => WebSwingInterruptStateCooldown;

        bool IWebSwingOwner.WebSwingRenderDebug => WebSwingRenderDebug;

        float IWebSwingOwner.WebSwingTurnAroundThresholdAngleDegrees => WebSwingTurnAroundThresholdAngleDegrees;

        float IWebSwingOwner.WebSwingKickAngleAccelDegrees => WebSwingKickAngleAccelDegrees;

        float IWebSwingOwner.WebSwingAngleAccelDegrees => WebSwingAngleAccelDegrees;

        float IWebSwingOwner.WebSwingKickAngleMaxSpeedDegrees => WebSwingKickAngleMaxSpeedDegrees;

        float IWebSwingOwner.WebSwingAngleMaxSpeedDegrees => WebSwingAngleMaxSpeedDegrees;

        float IWebSwingOwner.WebSwingReverseHeight => WebSwingReverseHeight;

        float IWebSwingOwner.WebSwingTurnAroundThresholdX => WebSwingTurnAroundThresholdX;

        float IWebSwingOwner.WebSwingLeanSpeedMultiplier => WebSwingLeanSpeedMultiplier;

        Vector3 IWebSwingOwner.WebSwingKickAnchorOffsetVisual => WebSwingKickAnchorOffsetVisual;

        Vector3 IWebSwingOwner.WebSwingAnchorOffsetVisual => WebSwingAnchorOffsetVisual;

        float IWebSwingOwner.WebSwingHitWallSpeedX => WebSwingHitWallSpeedX;

        float IWebSwingOwner.WebSwingHitWallAutoInputCoooldown => WebSwingHitWallAutoInputCoooldown;

        float IWebSwingOwner.WebSwingKickRepeatCooldown => WebSwingKickRepeatCooldown;

        float IWebSwingOwner.WebSwingKickReleaseSpeedZ => WebSwingKickReleaseSpeedZ;

        float IWebSwingOwner.WebSwingPostStateCooldown => WebSwingPostStateCooldown;

        float IWebSwingOwner.WebSwingReleaseSpeedZ => WebSwingReleaseSpeedZ;

        float IWebSwingOwner.WebSwingDeceleration => WebSwingDeceleration;

        float IWebSwingOwner.WebSwingKickEndDistanceFromAnchor => WebSwingKickEndDistanceFromAnchor;

        float IWebSwingOwner.WebSwingKickAngleStartSpeedDegrees => WebSwingKickAngleStartSpeedDegrees;

        SoundID IWebSwingOwner.WebSwingStartSound => WebSwingStartSound;

        SoundID IWebSwingOwner.WebSwingSwingLoopSound => WebSwingSwingLoopSound;

        SoundID IWebSwingOwner.WebSwingEndSound => WebSwingEndSound;

        SoundID IWebSwingOwner.WebSwingKickStartSound => WebSwingKickStartSound;

        SoundID IWebSwingOwner.WebSwingKickSwingLoopSound => WebSwingKickSwingLoopSound;

        SoundID IWebSwingOwner.WebSwingKickEndSound => WebSwingKickEndSound;

        /// <summary>
        /// Picks the kick's start height from the flag set in Tick: if the target was flying on the
        /// last tick with a target, the flying height is returned, otherwise the ground height.
        /// </summary>
        public int SwingingKickStartHeightFromGround
        {
            get
            {
                if (!_webSwingFlightLane)
                {
                    return WebSwingKickGroundStartHeightFromGround;
                }
                else
                {
                    return WebSwingKickFlyingStartHeightFromGround;
                }
            }
        }


        /// <summary>
        /// Explicit interface form of GetSwingingKickAttack; both resolve the same DerivedAttackID
        /// on every call.
        /// </summary>
        MeleeAttackStats IWebSwingOwner.SwingingKickAttack => SwingingKickAttack.GetAttack();

        // === Functions ===
        #region GameObject

        public override void Init()
        {
            base.Init();
            // Points the animation id at this actor's Animator, so the animation the helper reads
            // through IWebSwingOwner.WebSwingAnim plays on this boss.
            WebSwingAnim.Source = Animator;
        }

        public override void Uninit()
        {
            base.Uninit();
        }

        public override void Reset()
        {
            base.Reset();

            // The helper is cleared before Setup so each reset starts it from a blank state and
            // then binds it to this boss.
            _webSwing.Reset();
            _webSwing.Setup(this);

            // Ground height is the default until a Tick sees a flying target.
            _webSwingFlightLane = false;
        }

        protected override void AddStates()
        {
            base.AddStates();
            // Registers the pre-swing handler, which hands off to the kick handler through the
            // helper's PreSwingNextState.
            _fsm.AddState(new State(StatePreWebSwing));
            _fsm.AddState(new State(StateSwingingKick));
        }

        public override void Tick(float deltaTime)
        {
            // The helper is ticked after the base Tick on every frame, whether or not a swing
            // state is active.
            base.Tick(deltaTime);

            _webSwing.Tick(deltaTime);

            // Without a target the flag keeps its previous value instead of being reset.
            if (Target != null)
            {
                _webSwingFlightLane = Target.IsFlying;
            }
        }
        #endregion
        #region Enemy

        /// <summary>
        /// Only the kick state counts as an attack state here; PreWebSwing is not matched and falls
        /// through to the base check.
        /// </summary>
        protected override bool IsStateAttackState(EnemyState state)
        {
            if (state == (EnemyState)WebUsingBossState.SwingingKick)
            {
                return true;
            }

            return base.IsStateAttackState(state);
        }

        public override List<string> GetAttackStateNames()
        {
            var attackStates = base.GetAttackStateNames();

            // Appends this class's attack-state names to the base list, so callers that pick
            // attacks by name can see the swinging kick.
            GetAttackStateNamesAddStates(attackStates, typeof(WebUsingBossAttackState));

            return attackStates;
        }

        /// <summary>
        /// Translates an attack-state number into an FSM state number; the base class handles every
        /// value other than SwingingKick.
        /// </summary>
        protected override byte GetStateByEnemyAttackState(byte state)
        {
            // Example: attack state 9 returns FSM state 34 (PreWebSwing), so a chosen swinging
            // kick always starts with the pre-swing step, which then moves on to state 35
            // (SwingingKick).
            if (state == (byte)WebUsingBossAttackState.SwingingKick)
            {
                return (byte)WebUsingBossState.PreWebSwing;
            }

            return base.GetStateByEnemyAttackState(state);
        }
        #endregion

        /// <summary>
        /// Ends the swing by finishing the current attack, the only path out of the swing that this
        /// class provides.
        /// </summary>
        public void StopWebSwing()
        {
            FinishAttack();
        }

        /// <summary>
        /// Public counterpart of the explicit IWebSwingOwner.SwingingKickAttack member.
        /// </summary>
        public MeleeAttackStats GetSwingingKickAttack()
        {
            return SwingingKickAttack.GetAttack();
        }

        /// <summary>
        /// FSM handler for state 34; each step forwards to the helper's pre-swing method.
        /// </summary>
        protected void StatePreWebSwing(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Start:
                {
                    // Set before StartStatePreSwing so the helper already knows the pre-swing must
                    // lead into the kick state (35).
                    _webSwing.PreSwingNextState = (byte)WebUsingBossState.SwingingKick;
                    _webSwing.StartStatePreSwing();
                }
                break;
                case StateStep.Update:
                {
                    _webSwing.UpdateStatePreSwing(deltaTime);
                }
                break;
                case StateStep.End:
                {
                    _webSwing.EndStatePreSwing();
                }
                break;
            }
        }

        /// <summary>
        /// FSM handler for state 35; the kick uses the helper's base web-swing update, end and
        /// debug render rather than kick-specific methods, and it is the only handler that reacts
        /// to the Render step.
        /// </summary>
        protected void StateSwingingKick(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Start:
                {
                    // Turns toward the target before the helper starts the kick, so the kick
                    // begins facing the target.
                    Face(Target);
                    _webSwing.StartStateSwingingKick();
                }
                break;
                case StateStep.Update:
                {
                    // Advances the swing every update; the swing ends when the attack is finished,
                    // for example through StopWebSwing.
                    _webSwing.UpdateBaseStateWebSwing(deltaTime);
                }
                break;
                case StateStep.End:
                {
                    // Lets the helper close the swing whenever the FSM leaves the kick state,
                    // whatever caused the exit.
                    _webSwing.EndBaseStateWebSwing();
                }
                break;
                case StateStep.Render:
                {
                    // Draws the helper's debug view of the swing; the pre-swing handler has no
                    // Render case, so nothing is drawn before the kick starts.
                    _webSwing.RenderDebugBaseStateWebSwing();
                }
                break;
            }
        }
    }
}
