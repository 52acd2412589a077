using System.Linq;
using Paris.Engine.Player;
using Paris.Engine.Save;

namespace Paris.Game.System.Achievements
{
    /// <summary>
    /// Unlocks when the heroes of the local host player's save have reached, all ranks summed, the goal.
    /// </summary>
    public class TeamLevelAchievementInfo : StatAchievementInfo
    {
        public TeamLevelAchievementInfo(string id, int statID, int goal) : base(id, statID, goal)
        {
        }

        protected override int GetValue(StatsAchievementsSave save)
        {
            SaveGame game = PlayerManager.Singleton.LocalHostPlayer?.Save as SaveGame;
            if (game == null)
                return 0;

            return game.Heroes.Sum(hero => hero.GetCurrentRank());
        }
    }
}
