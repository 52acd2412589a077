/*
 * Level-end awards numbered 0 to 10; Count and None share 11, one past the last award.
 */
namespace Paris.Game.Data
{
    public enum LevelAwards
    {
        HighScore = 0,
        Berzerker = 1,
        HighFlyer = 2,
        Speedster = 3,
        BlockKing = 4,
        Deflector = 5,
        ImperviousRex = 6,
        Unboxer = 7,
        Pacifist = 8,
        QuantumSwap = 9,
        PowerHouse = 10,
        Count = 11,
        None = 11
    }
}
