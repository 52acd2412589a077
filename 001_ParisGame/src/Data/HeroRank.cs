/*
 * Pairs a character XP threshold with the kind of progression reward it unlocks, and is marked
 * ParisSerializable so entries can be stored as data. Each entry is a plain value holder with no
 * logic beyond a readable ToString for listing entries.
 */
using System;

using Paris.Engine.Attributes;


namespace Paris.Game.Data
{
    //===================================================================================
    // Rewards to be granted when character XP (up to level),
    // hit the requirements > trigger the applicable 
    // progression effect.
    //===================================================================================
    [ParisSerializable]
    public class HeroRank
    {
        //===================================================================================
        //===================================================================================
        //===================================================================================
        public enum RankReward
        {
            /// <summary>
            /// None is zero, so a freshly constructed HeroRank whose Reward is never set reads as
            /// None.
            /// </summary>
            None = 0,
            ExtraHP = 1,
            FocusUpgrade = 2,
            PassiveSkill = 3,
            Palette = 4
        }

        //===================================================================================
        //===================================================================================
        public int XPRequirement { get; set; }
        public RankReward Reward { get; set; }


        //===================================================================================
        //===================================================================================
        public override string ToString()
        {
            // Reward first, threshold in brackets; for example ExtraHP at 500 XP gives "ExtraHP
            // [500]".
            return String.Format("{0} [{1}]", Reward.ToString(), XPRequirement);
        }

    }

}
