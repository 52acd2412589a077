/*
 * Bit values that pick which player info to update; All is int.MaxValue, with every bit set except
 * the sign bit.
 */
namespace Paris.Game.Network.Packets
{
    public enum PlayerInfoToUpdate
    {
        EnemiesDefeated = 2,
        Score = 4,
        ComboPoints = 8,
        All = int.MaxValue
    }
}
