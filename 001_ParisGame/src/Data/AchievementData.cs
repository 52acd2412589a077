/*
 * Holds the fixed table of achievement definitions and a routine that runs each entry's check
 * against a player save and unlocks the ones that pass. CheckAchievements walks ACHIEVEMENTS in
 * array order and asks each entry's DoCheck whether the stats save meets it. For each entry that
 * passes, it gives UnlockAchievement the achievement's position in the shared manager's
 * AchievementIDs list, along with the save. The table is the only shared state. It is built once
 * from achievement IDs turned into names with ToString, plus stat IDs, stage names and thresholds.
 */
using Paris.Engine.Achievements;
using Paris.Engine.Helper;
using Paris.Engine.Save;
using Paris.Game.System.Achievements;
using System;
using System.Linq;

namespace Paris.Game.Data
{
    public static class AchievementData
    {
        public static void ValidateAchievements()
        {
        }

        /// <summary>Unlocks, in the save, each achievement whose condition the save meets.</summary>
        public static void CheckAchievements(PlayerSave save)
        {
            // Only a save of type StatsAchievementsSave carries the stats the checks read. Any
            // other save, or null, ends the method with nothing unlocked.
            StatsAchievementsSave achievementsSave = save as StatsAchievementsSave;
            if (achievementsSave == null)
                return;

            // Entries are checked in table order, so when several pass in one call they are
            // unlocked in that order.
            foreach (AchievementInfo achievement in ACHIEVEMENTS)
            {
                // The manager identifies achievements by index. Each entry's ID string, made by
                // AchievementID.ToString(), is looked up in AchievementIDs to get the index passed
                // along with the save.
                if (achievement.DoCheck(achievementsSave))
                    AchievementManagerBase.Singleton.UnlockAchievement(AchievementManagerBase.Singleton.AchievementIDs.IndexOf(achievement.ID), save);
            }
        }

        /// <summary>
        /// Built by the static field initializer, so GameSettings.Singleton must be usable when
        /// AchievementData's statics are first initialized. The Collector threshold copies
        /// CosmicVaultItems.Count at that moment, and later changes to the vault list aren't seen.
        /// Expressions such as (int)(50 * 1f) evaluate to 50.
        /// </summary>
        public static AchievementInfo[] ACHIEVEMENTS = new AchievementInfo[]
        {            
            //Story
                            new StoryProgressionAchievementInfo(AchievementID.ReadyForBattle.ToString(), "Prologue", false),
                            new StoryProgressionAchievementInfo(AchievementID.SavedPhoenix.ToString(), "Stage06", true),
                            new StoryProgressionAchievementInfo(AchievementID.SavedVenom.ToString(), "Stage08", true),
                            new StoryProgressionAchievementInfo(AchievementID.SavedPhylaVell.ToString(), "Stage10", true),
                            new StoryProgressionAchievementInfo(AchievementID.StoppedThanos.ToString(), "Stage11", true),
                            new StoryProgressionAchievementInfo(AchievementID.SavedSilverSurfer.ToString(), "Stage12", true),
                            new StoryProgressionAchievementInfo(AchievementID.StoppedAnnihilus.ToString(), "Stage15", true),


            //Collect
                            new StatAchievementInfo(AchievementID.Collector.ToString(), Stats.StatID.TotalCollectables, GameSettings.Singleton.CosmicVaultItems.Count),
                            new TeamLevelAchievementInfo(AchievementID.UltimateTeam.ToString(), Paris.Engine.Stats.StatID.LevelUp, 56), 
                            new StatAchievementInfo(AchievementID.MaxedOutHero.ToString(), Paris.Engine.Stats.StatID.HeroesMaxedOut, 1),
                            new StatAchievementInfo(AchievementID.CaptainAmericaDeflect.ToString(), Paris.Engine.Stats.StatID.AmPerformDeflect, (int)(50 * 1f)),
                            new StatAchievementInfo(AchievementID.PhylaVellTeleport.ToString(), Paris.Engine.Stats.StatID.PvConsumeTeleports, (int)(50 * 1f)),
                            new StatAchievementInfo(AchievementID.CosmicGhostRiderGuns.ToString(), Paris.Engine.Stats.StatID.CgrCollectGun, (int)(50)),
                            new AchievementInfo(AchievementID.SilverSurferTackle.ToString()),
                            new StatAchievementInfo(AchievementID.NovaBlast.ToString(), Paris.Engine.Stats.StatID.NovaBlasts, (int)(50)),
                            new StatAchievementInfo(AchievementID.BetaRayBillHammer.ToString(), Paris.Engine.Stats.StatID.BrHammerThrow, (int)(50)),
                            new StatAchievementInfo(AchievementID.RocketRaccoonGrenades.ToString(), Paris.Engine.Stats.StatID.RrGrenadeThrow, (int)(50)),
                            new StatAchievementInfo(AchievementID.PhoenixFireDash.ToString(), Paris.Game.Stats.StatID.PhFireDash, (int)15),
                            new AchievementInfo(AchievementID.VenomSmashingGround.ToString()),
                            new AchievementInfo(AchievementID.SheHulkThrowing.ToString()),
                            new StatAchievementInfo(AchievementID.StormElectricAbsorbed.ToString(), Paris.Game.Stats.StatID.SmElectrifyDashing, 10),
                            new StatAchievementInfo(AchievementID.BlackPantherParries.ToString(), Paris.Game.Stats.StatID.BpCairoParries, (int)(50)),
                            new AchievementInfo(AchievementID.WolverineHitsCombo.ToString()),
                            new StatAchievementInfo(AchievementID.IronManChargedTrap.ToString(), Paris.Game.Stats.StatID.ImAutoBotChargedShot, (int)(50)),
                            new AchievementInfo(AchievementID.SpidermanSwingingKick.ToString()),

                            new StatAchievementInfo(AchievementID.TeamAssist.ToString(), Stats.StatID.TotalAssistKills, 50),
                            new StageChallengesAchievement(AchievementID.GalacticChallenger.ToString()),

                            //Hit Combo
                            new StatAchievementInfo(AchievementID.HitsCombo.ToString(), Paris.Engine.Stats.StatID.ComboHits, 200),

                            //Complete the cast achievement
                            new CompleteCastAchievementInfo(AchievementID.CompleteCast.ToString()),

                            //Cubes
                            new StatAchievementInfo(AchievementID.CosmicCubes.ToString(), Paris.Engine.Stats.StatID.CollectCube, 16, true),

                            //Variants
                            new AchievementInfo(AchievementID.Variant.ToString(), true), 
                            
                            //Mutant United
                            new AchievementInfo(AchievementID.MutantUnited.ToString(), true),

                            //Complete a level without activating the Special Attack assemble
                            new AchievementInfo(AchievementID.SpecialAttackAssemble.ToString(), true),

                            //Teams
                            new AchievementInfo(AchievementID.CompleteStageMulti.ToString()),
                            new AchievementInfo(AchievementID.CompleteGameMulti.ToString())
        }; 
    }
}
