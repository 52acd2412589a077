using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine.Data;
using Paris.Game.Menu;

namespace Paris.Game.Data
{
    /// <summary>
    /// The game's global settings. The engine creates them at start; until then Singleton is null.
    /// The values below are what a new settings file holds.
    /// </summary>
    public class GameSettings : GlobalSettings
    {
        public GameSettings()
        {
            Singleton = this;
        }

        public static GameSettings Singleton { get; private set; }

        /// <summary>Name of the context type the game goes to for its main menu.</summary>
        public string GameContextMainMenu { get; set; } = typeof(MainMenu).AssemblyQualifiedName;

        /// <summary>The video played between the logos and the main menu.</summary>
        public string OpeningVideoPath { get; set; } = "";

        /// <summary>The hero ranks in rising order of XP.</summary>
        public List<HeroRank> HeroRanks { get; set; } = new List<HeroRank>();

        /// <summary>The XP needed to reach the given rank; 0 without ranks.</summary>
        public int GetRankXPRequirements(int rank)
        {
            if (HeroRanks.Count == 0)
                return 0;

            return HeroRanks[MathHelper.Clamp(rank, 0, HeroRanks.Count - 1)].XPRequirement;
        }

        /// <summary>The rank reached with the given XP: the count of ranks whose requirement it meets.</summary>
        public int ConvertXPToRank(int xp)
        {
            int rank = 0;
            while (rank < HeroRanks.Count && xp >= HeroRanks[rank].XPRequirement)
                rank++;

            return rank;
        }
    }
}
