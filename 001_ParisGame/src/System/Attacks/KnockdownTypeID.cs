using Paris.Engine;
using Paris.Game.Data;

namespace Paris.Game.System.Attacks
{
    /// <summary>
    /// Name of a knockdown type of the game settings.
    /// </summary>
    public class KnockdownTypeID : CollectionIDStringIndexed
    {
        public KnockdownTypeID()
        {
        }

        public KnockdownTypeID(string id) : base(id)
        {
        }

        public override int Index => GameSettings.Singleton.KnockdownTypes.FindIndex(k => k.Name == ID);

        /// <summary>The knockdown type this ID names, or null.</summary>
        public KnockdownType GetknockdownType()
        {
            int index = Index;
            return index >= 0 ? GameSettings.Singleton.KnockdownTypes[index] : null;
        }
    }
}
