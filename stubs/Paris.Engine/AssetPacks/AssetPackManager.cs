// Stand-in for the game engine: keeps the asset packs and which of them are enabled. The packs are
// content that is not here, so the list starts empty.
using System.Collections.Generic;

namespace Paris.Engine.AssetPacks
{
    public class AssetPackManager
    {
        private readonly List<AssetPack> _enabledPacks = new List<AssetPack>();

        public static AssetPackManager Singleton { get; } = new AssetPackManager();

        public List<AssetPack> Packs { get; } = new List<AssetPack>();

        public AssetPack FindPackByLanguage(string languageName)
        {
            return Packs.Find(pack => pack.Language.ID == languageName);
        }

        public void EnablePack(AssetPack pack, AssetPackEnableFlags flags)
        {
            if (pack != null && !_enabledPacks.Contains(pack))
                _enabledPacks.Add(pack);
        }

        public void DisableActiveLanguagePacks()
        {
            _enabledPacks.RemoveAll(pack => !pack.Language.IsEmpty);
        }
    }
}
