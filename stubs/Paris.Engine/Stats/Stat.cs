// Stand-in for the game engine: stats by their platform names, with their index in the game's stat
// table (Paris.Game.Data.GameStats.GAMESTAT_INFO).
namespace Paris.Engine.Stats
{
    public enum Stat
    {
        /// <summary>STAT_NB_PHOENIX_FIRE_DASH_KO.</summary>
        kills_feeling_the_burn = 14
    }
}
