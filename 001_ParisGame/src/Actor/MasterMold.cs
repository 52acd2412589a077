/*
 * Holds the Master Mold boss's tuning values as plain get/set properties with no logic of its own.
 * They cover animation, sound, render-priority and attack identifiers, durations with their
 * EasingType, colors, Vector2 shake intensities, and Range boxes for the hands and head. Every
 * identifier and Range property starts as a new instance, so it is never null unless something
 * assigns null. String FX names start null. Numbers, Color, Vector2 and enums start at their zero
 * value.
 */
using Microsoft.Xna.Framework;
using Paris.Engine.Audio;
using Paris.Engine.Data;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Game.Data;

namespace Paris.Game.Actor
{
    /// <summary>
    /// The Master Mold boss, known only from its data: its head, hands, body and their attacks.
    /// </summary>
    public class MasterMold : Boss
    {
        #region Fields

        /// <summary>
        /// The identifier properties are all built with a parameterless constructor when the boss
        /// is created, so loaded data only fills them in.
        /// </summary>
        public AnimationID ArmAnim { get; set; } = new AnimationID();
        /// <summary>
        /// A bare float with no clamp: zero, negative or values above one are stored exactly as
        /// given.
        /// </summary>
        public float BackgroundMovementRatio { get; set; }
        /// <summary>
        /// This duration comes with its own easing (BackUpEasing below). The same
        /// duration-plus-easing pairing repeats for body, head and hand retreats and for each stomp
        /// and push-down phase, so changing a timing may need its easing changed too.
        /// </summary>
        public float BackUpDuration { get; set; }
        public EasingType BackUpEasing { get; set; }
        public float BackUpPositionZ { get; set; }
        /// <summary>
        /// Color has no initializer; if the data leaves it out, it stays default(Color), which is
        /// transparent black (all four channels zero).
        /// </summary>
        public Color BodyRetreatColor { get; set; }
        public float BodyRetreatDuration { get; set; }
        public EasingType BodyRetreatEasing { get; set; }
        public AnimationID DoorCloseAnim { get; set; } = new AnimationID();
        public AnimationID DoorOpenAnim { get; set; } = new AnimationID();
        /// <summary>
        /// Unlike the identifier properties, the string FX and path names have no initializer and
        /// stay null until they are assigned.
        /// </summary>
        public string EyeAnticFX { get; set; }
        public SoundID FistStompSound { get; set; } = new SoundID();
        public float ForeArmDistanceRatio { get; set; }
        public AnimationID HandAnim { get; set; } = new AnimationID();
        /// <summary>
        /// Range properties are created empty at construction, like the identifiers, so reading the
        /// bounds never meets a null Range.
        /// </summary>
        public Range HandAttackBoxDepth { get; set; } = new Range();
        public string HandBreakIconFX { get; set; }
        public float HandBreakIconHeight { get; set; }
        public Range HandCenterSpriteXRange { get; set; } = new Range();
        public Range HandCenterSpriteZRange { get; set; } = new Range();
        public float HandIdleOffsetXFromCenter { get; set; }
        public string HandImpactFX { get; set; }
        /// <summary>
        /// This int and the two per-additional-player gains below have no bounds check and stay
        /// zero when the data omits them.
        /// </summary>
        public int HandMaxHP { get; set; }
        public int HandMaxHPGainPerAdditionalPlayer { get; set; }
        public int HandMaxReinforcedHPGainPerAdditionalPlayer { get; set; }
        public AnimationID HandPalmBeamAnim { get; set; } = new AnimationID();
        public string HandPath { get; set; }
        public int HandReinforcedArmorStartMaxHP { get; set; }
        public RenderPriorityID HandRenderPriority { get; set; } = new RenderPriorityID();
        public float HandRetreatDuration { get; set; }
        public EasingType HandRetreatEasing { get; set; }
        public float HandStompsAnticHorizontalDuration { get; set; }
        public EasingType HandStompsAnticHorizontalEasing { get; set; }
        public float HandStompsAnticVerticalDuration { get; set; }
        public EasingType HandStompsAnticVerticalEasing { get; set; }
        public EnemyAttackID HandStompsAttack { get; set; } = new EnemyAttackID();
        public float HandStompsDeliveryDuration { get; set; }
        public EasingType HandStompsDeliveryEasing { get; set; }
        public float HandStompsHeight { get; set; }
        public float HandStompsMaxPosXFromCenter { get; set; }
        public float HandStompsRecoveryDuration { get; set; }
        public float HandStompsShakeDuration { get; set; }
        /// <summary>
        /// An unset Vector2 intensity stays Vector2.Zero.
        /// </summary>
        public Vector2 HandStompsShakeIntensity { get; set; }
        public Range HandVulnerabilityBoxDepth { get; set; } = new Range();
        public AnimationID HeadAnim { get; set; } = new AnimationID();
        public AnimationID HeadLaserShootAnim { get; set; } = new AnimationID();
        public Color HeadRetreatColor { get; set; }
        public float HeadRetreatDuration { get; set; }
        public EasingType HeadRetreatEasing { get; set; }
        public float HeadShakeDuration { get; set; }
        public Range HeadVulnerabilityBoxDepth { get; set; } = new Range();
        public SoundID HurtFistsSound { get; set; } = new SoundID();
        public Color HurtTintedColor { get; set; }
        public Color KOFallingColor { get; set; }
        public float KOFallingDuration { get; set; }
        public float KOFallingZ { get; set; }
        /// <summary>
        /// LaserAttack and LaserAttackEnraged are separate attack ids, each with its own instance,
        /// so setting one does not change the other.
        /// </summary>
        public EnemyAttackID LaserAttack { get; set; } = new EnemyAttackID();
        public float LaserAttackAnticDelay { get; set; }
        public EnemyAttackID LaserAttackEnraged { get; set; } = new EnemyAttackID();
        public float LaserAttackHalfAnticDelay { get; set; }
        public float LaserAttackRecoveryDelay { get; set; }
        /// <summary>
        /// An int count with no lower bound; if the data leaves it out it stays zero.
        /// </summary>
        public int LaserAttackShootCountPerSide { get; set; }
        public float LaserFXDelayBeforeLaserShoot { get; set; }
        public string LaserGroundFX { get; set; }
        public float LaserShootDelay { get; set; }
        public Range LaserShootXRange { get; set; } = new Range();
        public EnemyAttackID PalmBeamAttack { get; set; } = new EnemyAttackID();
        public string PalmBeamGroundFX { get; set; }
        public string PalmBeamGroundFXLockedAnim { get; set; }
        public float PalmBeamGroundFXLockedDuration { get; set; }
        public float PalmBeamGroundFXOffsetX { get; set; }
        public SoundID PlatformFallSound { get; set; } = new SoundID();
        public SoundID PlatformRiseSound { get; set; } = new SoundID();
        public float PushDownAnticHorizontalDuration { get; set; }
        public EasingType PushDownAnticHorizontalEasing { get; set; }
        public float PushDownAnticVerticalDuration { get; set; }
        public EasingType PushDownAnticVerticalEasing { get; set; }
        public float PushDownBumpAcceleration { get; set; }
        public float PushDownBumpSpeed { get; set; }
        public float PushDownDeliveryDuration { get; set; }
        public EasingType PushDownDeliveryEasing { get; set; }
        public float PushDownHandHeightStart { get; set; }
        public float PushDownHandPositionXOffset { get; set; }
        public float PushDownPositionZ { get; set; }
        public float PushDownRecoveryDuration { get; set; }
        public EasingType PushDownRecoveryEasing { get; set; }
        public float PushDownShakeDuration { get; set; }
        public Vector2 PushDownShakeIntensity { get; set; }
        /// <summary>
        /// An int threshold that stays zero unless data sets it.
        /// </summary>
        public int PushDownThresholdDamage { get; set; }
        public float SentinelFirstSpawnDelay { get; set; }
        public EnemyAttackID SentinelSpawnAttack { get; set; } = new EnemyAttackID();
        public float SentinelSpawnOpenDuration { get; set; }
        public AnimationID ShoulderAnim { get; set; } = new AnimationID();
        public float UpperArmDistanceRatio { get; set; }

        #endregion
    }
}
