using System.Collections.Generic;
using Paris.Engine.Data;
using Paris.Game;
using Paris.Game.Data;
using Xunit;

namespace Paris.Tests
{
    public class HeroProgressionTests
    {
        private static GameSettings SettingsWithRanks()
        {
            GlobalSettings.LoadAll();
            GameSettings.Singleton.HeroRanks = new List<HeroRank>
            {
                new HeroRank { XPRequirement = 100, Reward = HeroRank.RankReward.ExtraHP },
                new HeroRank { XPRequirement = 300, Reward = HeroRank.RankReward.FocusUpgrade },
                new HeroRank { XPRequirement = 600, Reward = HeroRank.RankReward.ExtraHP },
            };
            return GameSettings.Singleton;
        }

        [Fact]
        public void XPIsClampedToTheLastRankAndGivesTheRankAndItsRewards()
        {
            SettingsWithRanks();
            var hero = new HeroInfo();

            hero.TotalXP = 7000;
            Assert.Equal(600, hero.TotalXP);
            Assert.Equal(3, hero.GetCurrentRank());
            Assert.Equal(2, hero.GetRankRewardCount(HeroRank.RankReward.ExtraHP));

            hero.TotalXP = 299;
            Assert.Equal(1, hero.GetCurrentRank());
            Assert.Equal(0, hero.GetRankRewardCount(HeroRank.RankReward.FocusUpgrade));

            hero.TotalXP = -10;
            Assert.Equal(0, hero.TotalXP);
            Assert.Equal(0, hero.GetCurrentRank());
        }
    }
}
