using Microsoft.Xna.Framework;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A sentinel's homing shot known only from its data: its cannon shot, direction adjustment and
    /// blinking.
    /// </summary>
    public class SentinelHomingProjectile : ShotProjectile
    {
        #region Fields

        public float BlinkFadeInDuration { get; set; }
        public float BlinkFadeOutDuration { get; set; }
        public float BlinkHintInterval { get; set; }
        public int BlinkOpacityStepCount { get; set; }
        public float DirectionAdjustDeceleration { get; set; }
        public float DirectionAdjustSlowDownSpeed { get; set; }
        public Color HealthBlinkColor { get; set; }
        public float InitialCannonShotDeceleration { get; set; }
        public float InitialCannonShotEndingSpeed { get; set; }
        public float InitialCannonShotMovementDuration { get; set; }
        public float InitialCannonShotStartingSpeed { get; set; }

        #endregion
    }
}
