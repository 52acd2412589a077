using Paris.Engine.Save;

namespace Paris.Game.System.Achievements
{
    /// <summary>
    /// An achievement of the game, named by its ID. The base one is unlocked only where the game
    /// unlocks it directly; the kinds derived from it unlock when their check passes.
    /// </summary>
    public class AchievementInfo
    {
        public AchievementInfo(string id, bool hidden = false)
        {
            ID = id;
            Hidden = hidden;
        }

        public string ID { get; }

        /// <summary>Whether the achievement is kept hidden until unlocked.</summary>
        public bool Hidden { get; }

        public virtual void Init()
        {
        }

        /// <summary>Whether the achievement's condition is met by the save.</summary>
        public virtual bool DoCheck(StatsAchievementsSave save)
        {
            return false;
        }

        /// <summary>The progress shown for the achievement; none for the base one.</summary>
        public virtual string GetStateString(StatsAchievementsSave save)
        {
            return "";
        }
    }
}
