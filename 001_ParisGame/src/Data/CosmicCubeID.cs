using Paris.Engine;

namespace Paris.Game.Data
{
    /// <summary>
    /// Names a cosmic cube by its name, as listed in the game settings' CosmicCubePickups.
    /// </summary>
    public class CosmicCubeID : CollectionIDStringIndexed
    {
        public CosmicCubeID()
        {
        }

        public CosmicCubeID(string id) : base(id)
        {
        }

        /// <summary>Index of the cube in GameSettings.CosmicCubePickups, or -1.</summary>
        public override int Index { get { return GameSettings.Singleton?.CosmicCubePickups.IndexOf(ID) ?? -1; } }
    }
}
