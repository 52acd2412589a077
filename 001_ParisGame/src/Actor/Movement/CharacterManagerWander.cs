/*
 * Indexes wander spots by height band and by side, each enum ending with a Count.
 */
namespace Paris.Game.Actor.Movement
{
    public enum WanderSpotHeight
    {
        Top = 0,
        Middle = 1,
        Bottom = 2,
        Count = 3
    }

    public enum WanderSpotSide
    {
        Left = 0,
        Right = 1,
        Count = 2
    }
}
