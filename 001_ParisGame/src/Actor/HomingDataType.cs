/*
 * Names the two homing data variants, Normal and Super; Count closes the range at 2.
 */
namespace Paris.Game.Actor
{
    public enum HomingDataType
    {
        Normal = 0,
        Super = 1,
        Count = 2
    }
}
