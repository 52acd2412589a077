// Stand-in for the game engine: counts stats in the saves that keep them. Uploading stats to the
// platform does nothing here (there is no platform); the game hears when a stat counts (StatCounted).
using System;
using Paris.Engine.Save;

namespace Paris.Engine.Stats
{
    public class StatsManagerBase
    {
        private static StatsManagerBase _singleton;

        public static StatsManagerBase Singleton { get { return _singleton ?? (_singleton = new StatsManager()); } }

        /// <summary>Called with the save once one of its stats counts (the game checks the save's achievements there).</summary>
        public Action<PlayerSave> StatCounted { get; set; }

        public void IncrementStatForSave(PlayerSave save, int stat, float amount = 1f)
        {
            StatsAchievementsSave statsSave = save as StatsAchievementsSave;
            if (statsSave == null)
                return;

            statsSave.IncrementStat(stat, amount);
            StatCounted?.Invoke(save);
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
