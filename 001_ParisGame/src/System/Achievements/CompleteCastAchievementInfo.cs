/*
 * Reads the local host player's save rather than the save passed in. Each character that is not
 * disabled must have a hero record at the same index with GameComplete set. A missing save, a
 * missing record or an unfinished one falls back to the base check, which returns false.
 */
using Paris.Engine.Player;
using Paris.Engine.Save;
using Paris.Game.Data;

namespace Paris.Game.System.Achievements
{
    /// <summary>
    /// Unlocks when the local host player's save has completed the game with every character that is
    /// not disabled.
    /// </summary>
    public class CompleteCastAchievementInfo : AchievementInfo
    {
        public CompleteCastAchievementInfo(string id) : base(id)
        {
        }

        public override bool DoCheck(StatsAchievementsSave save)
        {
            SaveGame game = PlayerManager.Singleton.LocalHostPlayer?.Save as SaveGame;
            if (game == null)
                return base.DoCheck(save);

            var characters = CharacterManager.Singleton.Characters;
            bool any = false;
            for (int i = 0; i < characters.Count; i++)
            {
                if (characters[i].Disabled)
                    continue;

                if (i >= game.Heroes.Count || !game.Heroes[i].GameComplete)
                    return base.DoCheck(save);

                any = true;
            }

            // Stays false when every character is disabled, so an empty cast does not unlock the
            // achievement.
            return any || base.DoCheck(save);
        }
    }
}
