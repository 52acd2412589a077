using Paris.Engine.Player;
using Paris.Engine.Save;

namespace Paris.Game.System.Achievements
{
    /// <summary>
    /// Unlocks when the local host player's save has completed the named stage.
    /// </summary>
    public class StoryProgressionAchievementInfo : AchievementInfo
    {
        public StoryProgressionAchievementInfo(string id, string stageName, bool hidden) : base(id, hidden)
        {
            StageName = stageName;
        }

        public string StageName { get; }

        public override bool DoCheck(StatsAchievementsSave save)
        {
            SaveGame game = PlayerManager.Singleton.LocalHostPlayer?.Save as SaveGame;
            return (game != null && game.IsStageCompleted(StageName)) || base.DoCheck(save);
        }
    }
}
