using Paris.Engine.Player;
using Paris.Engine.Save;
using Paris.Engine.Stages;
using System;
using System.Collections.Generic;
using System.Linq;
using Paris.Engine.Helper;
using Paris.Engine.Data;

namespace Paris.Game.System.Achievements
{
    /// <summary>
    /// Unlocks when every stage with challenges has all of them done by the local host player;
    /// stages without challenges are ignored.
    /// </summary>
    public class StageChallengesAchievement : AchievementInfo
    {
        public StageChallengesAchievement(string id) : base(id, false)
        {

        }

        public override void Init()
        {
            base.Init();
        }

        public override bool DoCheck(StatsAchievementsSave save)
        {
            // No challenges or all challenges are completed
            if (GetChallengesCompletedStages() >= GetChallengesStageCount())
            {
                // With no challenge stages, 0 >= 0 holds, so this unlocks at once.
                return true;
            }

            // Challenges not all completed
            return base.DoCheck(save);
        }

        public override string GetStateString(StatsAchievementsSave save)
        {
            // Challenges not all completed
            if (save.AchievementLockState[ID] == LockState.Locked)
            {
                int total = GetChallengesStageCount();
                int completed = GetChallengesCompletedStages();

                // Keeps the shown count within 0..total, e.g. 4 finished of 5 stages shows "4/5".
                completed = ParisMath.Clamp(completed, 0, total);

                return string.Format("{0}/{1}", completed, total);
            }
            return base.GetStateString(save);
        }

        // Loop each stage and find how many have all challenges completed
        private int GetChallengesCompletedStages()
        {
            int stagesCompleted = 0;
            foreach (GameStageData set in StageList.Singleton.Items)
            {
                // List must valid and not empty
                if (set != null && set.Challenges.Count() != 0)
                {
                    // Does stage have all challenges complete?
                    if (CheckChallengesCompleteStages(set))
                    {
                        stagesCompleted++;
                    }
                }
            }

            return stagesCompleted;
        }

        // Loop through progress save info.
        public bool CheckChallengesCompleteStages(GameStageData stageData)
        {

            // Game specific code that finds our progress for a stage
            PlayerSave save = PlayerManager.Singleton.LocalHostPlayer?.Save;
            if (save != null)
            {
                SaveGame game = save as SaveGame;
                if (game != null)
                {
                    // Get progress of a stage
                    StageCompletionInfo info = game.GetStageProgressInfo(stageData.Name);
                    // Compares counts only, so 3 recorded completions on a 3-challenge stage pass;
                    // missing progress info means not complete.
                    if (info != null && info.ChallengesCompleted.Count >= stageData.Challenges.Count)
                    {
                        return true;
                    }
                }
            }

            // No local host player, or a save that is not a SaveGame, counts as not complete.
            return false;
        }

        // Get number of stages that have challenges
        private int GetChallengesStageCount()
        {
            int stages = 0;

            // Uses the same null and non-empty filter as GetChallengesCompletedStages, so the
            // completed count never exceeds this one.
            foreach(GameStageData set in StageList.Singleton.Items)
            {
                if(set != null && set.Challenges.Count() > 0)
                {
                    // Has challenges
                    stages++;
                }
            }

            return stages;
        }
    }
}
