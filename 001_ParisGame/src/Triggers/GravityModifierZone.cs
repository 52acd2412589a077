using Microsoft.Xna.Framework;

namespace Paris.Game.Triggers
{
    /// <summary>
    /// A gravity modifier zone known only from its data: its gravity ratios.
    /// </summary>
    public class GravityModifierZone : ModifierZone
    {
        #region Fields

        public Vector3 GravityRatioAccelerationSpeed { get; set; }
        public Vector3 GravityRatioMaxSpeed { get; set; }

        #endregion
    }
}
