/*
 * Hero skill kinds numbered 0 to 3, with Count at 4.
 */
namespace Paris.Game.Data
{
    public enum HeroSkills
    {
        HP = 0,
        Focus = 1,
        CosmicCube = 2,
        Armor = 3,
        Count = 4
    }
}
