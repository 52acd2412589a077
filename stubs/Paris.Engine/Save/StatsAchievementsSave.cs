// Stand-in for the game engine: the part of a save that keeps stats, metrics and achievement states.
using System.Collections.Generic;
using System.IO;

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

        /// <summary>Writes the stats, the metrics and the achievements' lock states.</summary>
        public override void Write(BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write(_stats.Count);
            foreach (KeyValuePair<int, float> stat in _stats)
            {
                writer.Write(stat.Key);
                writer.Write(stat.Value);
            }

            writer.Write(_metrics.Count);
            foreach (KeyValuePair<MetricType, float> metric in _metrics)
            {
                writer.Write((int)metric.Key);
                writer.Write(metric.Value);
            }

            writer.Write(AchievementLockState.Count);
            foreach (KeyValuePair<string, LockState> achievement in AchievementLockState)
            {
                writer.Write(achievement.Key);
                writer.Write((byte)achievement.Value);
            }
        }

        public override void Read(BinaryReader reader, int version)
        {
            base.Read(reader, version);
            _stats.Clear();
            for (int i = reader.ReadInt32(); i > 0; i--)
                _stats[reader.ReadInt32()] = reader.ReadSingle();

            _metrics.Clear();
            for (int i = reader.ReadInt32(); i > 0; i--)
                _metrics[(MetricType)reader.ReadInt32()] = reader.ReadSingle();

            AchievementLockState.Clear();
            for (int i = reader.ReadInt32(); i > 0; i--)
                AchievementLockState[reader.ReadString()] = (LockState)reader.ReadByte();
        }
    }
}
