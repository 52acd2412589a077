using Paris.Engine.Save;

namespace Paris.Game.System.Achievements
{
    /// <summary>
    /// Unlocks when a stat of the save reaches the goal.
    /// </summary>
    public class StatAchievementInfo : AchievementInfo
    {
        public StatAchievementInfo(string id, int statID, int goal, bool hidden = false) : base(id, hidden)
        {
            StatID = statID;
            Goal = goal;
        }

        public int StatID { get; }

        public int Goal { get; }

        /// <summary>The value the goal is compared with.</summary>
        protected virtual int GetValue(StatsAchievementsSave save)
        {
            return save.GetStat(StatID);
        }

        public override bool DoCheck(StatsAchievementsSave save)
        {
            return GetValue(save) >= Goal || base.DoCheck(save);
        }

        /// <summary>"value/goal", the value kept within 0..goal.</summary>
        public override string GetStateString(StatsAchievementsSave save)
        {
            int value = global::System.Math.Clamp(GetValue(save), 0, Goal);
            return string.Format("{0}/{1}", value, Goal);
        }
    }
}
