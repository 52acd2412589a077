using Microsoft.Xna.Framework;
using Paris.Engine;

namespace Paris.Game
{
    /// <summary>
    /// A modifier zone of the scene known only from its data: its zone and its targets.
    /// </summary>
    public class ModifierZone : GameObject2d
    {
        /// <summary>
        /// What the zone acts on.
        /// </summary>
        public enum ModifierTargets
        {
        }

        #region Fields

        public ModifierTargets Target { get; set; }
        public Rectangle Zone { get; set; }

        #endregion
    }
}
