using System.Collections.Generic;
using Paris.Game.Data;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A playable hero known only from its data: its Nova Force attacks and how long the Nova Force
    /// lasts.
    /// </summary>
    public class Nova : Player
    {
        #region Fields

        public float NovaForceDuration { get; set; }
        public List<CharacterAttackInfo> NovaForceAttacks { get; set; } = new List<CharacterAttackInfo>();

        #endregion
    }
}
