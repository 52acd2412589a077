using Paris.Engine;
using Paris.Game.System.Attacks;

namespace Paris.Game.Attacks
{
    /// <summary>
    /// Name of a damage type of the game settings.
    /// </summary>
    public class DamageTypeID : CollectionIDStringIndexed
    {
        public DamageTypeID()
        {
        }

        public DamageTypeID(string id) : base(id)
        {
        }

        public override int Index => Data.GameSettings.Singleton.DamageTypes.FindIndex(d => d.Name == ID);

        /// <summary>The damage type this ID names, or null.</summary>
        public DamageType GetDamageType()
        {
            int index = Index;
            return index >= 0 ? Data.GameSettings.Singleton.DamageTypes[index] : null;
        }
    }
}
