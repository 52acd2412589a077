/*
 * Lets a player count combo hits on enemies toward an achievement, keep the Guids of the targets
 * hit, and reset the count.
 */
using System;
using System.Collections.Generic;

namespace Paris.Game.Actor
{
    public interface IComboAchievementPlayer
    {
        int AchievementComboRequirement { get; set; }
        List<Guid> ComboTargetHistory { get; }

        void IncreaseAchievementCombo(Enemy target);
        void ResetAchievementCombo();
    }
}
