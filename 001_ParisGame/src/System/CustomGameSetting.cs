/*
 * Custom game settings numbered 0 to 10, from Difficulty to LayoutChange, with Count at 11 closing
 * the range.
 */
namespace Paris.Game.System
{
    public enum CustomGameSetting
    {
        Difficulty = 0,
        Freeplay = 1,
        Concentration = 2,
        SameCharacterPicks = 3,
        OldSchoolSuper = 4,
        HardFocus = 5,
        FasterEnemies = 6,
        DoubleHPEnemies = 7,
        NoRefill = 8,
        Vampire = 9,
        LayoutChange = 10,
        Count = 11
    }
}
