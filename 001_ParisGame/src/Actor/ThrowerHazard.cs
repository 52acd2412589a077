using Microsoft.Xna.Framework;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A static hazard that throws, known only from its data: its target zone and how it picks its
    /// target.
    /// </summary>
    public class ThrowerHazard : StaticHazard
    {
        /// <summary>
        /// How the hazard picks its target.
        /// </summary>
        public enum TargetSelectionType
        {
        }

        #region Fields

        public bool AdjustHorizontalSpeedToHitTarget { get; set; }
        public TargetSelectionType TargetSelection { get; set; }
        public Rectangle TargetZone { get; set; }

        #endregion
    }
}
