// Stand-in for the game engine: a pack of assets (text and voice of a language) that can be enabled.
using Paris.Engine.Localisation;

namespace Paris.Engine.AssetPacks
{
    public class AssetPack
    {
        public LanguageID Language { get; set; } = new LanguageID();
    }
}
