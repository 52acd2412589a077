// Stand-in for the game engine: the part of a save that keeps stats, metrics and achievement states.
using System.Collections.Generic;

namespace Paris.Engine.Save
{
    public class StatsAchievementsSave : PlayerSave
    {
        public enum Stat
        {
            /// <summary>Same index as the game's STAT_NB_COSMIC_CUBE_STAGE.</summary>
            CosmicCubePickedUp = 6
        }

        public enum MetricType
        {
            ComboAttackCounter
        }

        private readonly Dictionary<int, float> _stats = new Dictionary<int, float>();
        private readonly Dictionary<MetricType, float> _metrics = new Dictionary<MetricType, float>();

        /// <summary>Each achievement's lock state by achievement ID.</summary>
        public Dictionary<string, LockState> AchievementLockState { get; } = new Dictionary<string, LockState>();

        public int GetStat(int stat)
        {
            float value;
            return _stats.TryGetValue(stat, out value) ? (int)value : 0;
        }

        public void IncrementStat(int stat, float amount)
        {
            float value;
            _stats.TryGetValue(stat, out value);
            _stats[stat] = value + amount;
        }

        public float GetMetric(MetricType metric)
        {
            float value;
            return _metrics.TryGetValue(metric, out value) ? value : 0f;
        }

        public void IncrementMetric(MetricType metric, float amount)
        {
            _metrics[metric] = GetMetric(metric) + amount;
        }
    }
}
