using Microsoft.Xna.Framework;

namespace Paris.Game
{
    /// <summary>
    /// A wind modifier zone known only from its data: its wind speed.
    /// </summary>
    public class WindModifierZone : ModifierZone
    {
        #region Fields

        public Vector3 WindSpeed { get; set; }

        #endregion
    }
}
