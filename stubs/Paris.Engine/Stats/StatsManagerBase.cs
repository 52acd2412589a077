// Stand-in for the game engine: counts stats in the saves that keep them. Uploading stats to the
// platform does nothing here (there is no platform).
using Paris.Engine.Save;

namespace Paris.Engine.Stats
{
    public class StatsManagerBase
    {
        private static StatsManagerBase _singleton;

        public static StatsManagerBase Singleton { get { return _singleton ?? (_singleton = new StatsManager()); } }

        public void IncrementStatForSave(PlayerSave save, int stat, float amount = 1f)
        {
            (save as StatsAchievementsSave)?.IncrementStat(stat, amount);
        }

        public void IncrementStatForSave(PlayerSave save, StatsAchievementsSave.MetricType metric, float amount = 1f)
        {
            (save as StatsAchievementsSave)?.IncrementMetric(metric, amount);
        }
    }

    /// <summary>The stats manager the engine runs (see StatsManagerBase).</summary>
    public class StatsManager : StatsManagerBase
    {
        public static new StatsManager Singleton { get { return (StatsManager)StatsManagerBase.Singleton; } }
    }
}
