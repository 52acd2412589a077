// Stand-in for the game engine: unlocks achievements in the players' saves. Reporting them to the
// platform does nothing here (there is no platform).
using System.Collections.Generic;
using Paris.Engine.Player;
using Paris.Engine.Save;

namespace Paris.Engine.Achievements
{
    public class AchievementManagerBase
    {
        private static AchievementManagerBase _singleton;

        public static AchievementManagerBase Singleton { get { return _singleton ?? (_singleton = new AchievementManager()); } }

        /// <summary>The game's achievement IDs, by achievement number (the game lists them).</summary>
        public List<string> AchievementIDs { get; } = new List<string>();

        /// <summary>Marks the achievement unlocked in the save; nothing for a save that keeps no achievements or an unknown number.</summary>
        public void UnlockAchievement(int achievement, PlayerSave save)
        {
            StatsAchievementsSave achievementsSave = save as StatsAchievementsSave;
            if (achievementsSave == null || achievement < 0 || achievement >= AchievementIDs.Count)
                return;

            achievementsSave.AchievementLockState[AchievementIDs[achievement]] = LockState.Unlocked;
        }

        /// <summary>Unlocks the achievement in every player's save.</summary>
        public void UnlockAchievementAll(int achievement)
        {
            foreach (PlayerInfo player in PlayerManager.Singleton.Players)
                UnlockAchievement(achievement, player.Save);
        }
    }

    /// <summary>The achievement manager the engine runs (see AchievementManagerBase).</summary>
    public class AchievementManager : AchievementManagerBase
    {
        public static new AchievementManager Singleton { get { return (AchievementManager)AchievementManagerBase.Singleton; } }
    }
}
