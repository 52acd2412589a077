/*
 * Axis along which an auto-scroll camera transition runs.
 */
namespace Paris.Game.Camera
{
    public enum AutoScrollTransitionAxis
    {
        Horizontal = 0,
        Vertical = 1
    }
}
