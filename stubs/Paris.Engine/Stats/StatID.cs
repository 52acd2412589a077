// Stand-in for the game engine: stats by their index in the game's stat table
// (Paris.Game.Data.GameStats.GAMESTAT_INFO; the game's own Paris.Game.Stats.StatID names the others).
namespace Paris.Engine.Stats
{
    public static class StatID
    {
        public const int HeroesMaxedOut = 2;
        public const int LevelUp = 3;
        public const int ComboHits = 4;
        public const int CollectCube = 6;
        public const int AmPerformDeflect = 8;
        public const int PvConsumeTeleports = 9;
        public const int CgrCollectGun = 10;
        public const int NovaBlasts = 11;
        public const int BrHammerThrow = 12;
        public const int RrGrenadeThrow = 13;
    }
}
