// Stand-in for the game engine: a pack of assets (text and voice of a language) that can be enabled.
using System.Collections.Generic;
using Paris.Engine.Localisation;

namespace Paris.Engine.AssetPacks
{
    public class AssetPack
    {
        public LanguageID Language { get; set; } = new LanguageID();

        public bool IsUnlisted { get; set; }

        public List<Paris.Engine.AssetPacks.AssetPackItem> Items { get; set; } = new List<Paris.Engine.AssetPacks.AssetPackItem>();

        public Paris.Engine.Localisation.LanguageID Language2 { get; set; }

        public string SourcePath { get; set; } = "";
    }
}
