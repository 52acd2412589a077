/*
 * Describes one team-level progression entry: the XP threshold, the reward kind and, for palette
 * rewards, which character and palette are unlocked. The character setter keeps the palette
 * identifier's Source in step with the chosen character, so the pair stays consistent when set in
 * the usual order. ToString adds the identifiers only for palette rewards.
 */
using System;

using Paris.Engine;
using Paris.Engine.Attributes;


namespace Paris.Game.Data
{
    //===================================================================================
    // Rewards to be granted when team XP (up to level),
    // hit the requirements > trigger the applicable 
    // progression effect.
    //===================================================================================
    [ParisSerializable]
    public class TeamRank
    {
        //===================================================================================
        //===================================================================================
        //===================================================================================
        public enum TeamRankReward
        {
            None = 0,
            CosmicCube = 1,
            Palette = 2
        };

        //===================================================================================
        //===================================================================================
        public int XPRequirement { get; set; }
        public TeamRankReward Reward { get; set; }


        //===================================================================================
        private CharacterID _characterID = new CharacterID();
        //===================================================================================
        public CharacterID UnlockedPaletteCharacter
        {
            get { return _characterID; }
            // Setting the character also points the current UnlockedPaletteID at it; assigning a
            // new UnlockedPaletteID afterwards replaces that object without this link being made.
            set { _characterID = value; UnlockedPaletteID.Source = _characterID; }
        }

        public CharacterPaletteID UnlockedPaletteID { get; set; } = new CharacterPaletteID();


        //===================================================================================
        //===================================================================================
        public override string ToString()
        {
            // Threshold comes first here, unlike HeroRank; for example 1000 XP with CosmicCube
            // gives "[1000] CosmicCube".
            string msg = String.Format("[{0}] {1}", XPRequirement, Reward);

            // The character and palette IDs only matter for Palette rewards, so other kinds print
            // just threshold and reward.
            if (Reward == TeamRankReward.Palette)
            {
                msg += " " + UnlockedPaletteCharacter.ID + " " + UnlockedPaletteID.ID;
            }

            return msg;
        }

    }

}
