// Stand-in for the game engine: one asset of a pack and the asset it replaces (only the fields its read-writer stores).
namespace Paris.Engine.AssetPacks
{
    public class AssetPackItem
    {
        public string OriginalPath { get; set; } = "";

        public string ReplacementPath { get; set; } = "";
    }
}
