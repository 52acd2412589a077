// Stand-in for the game engine: the shapes of an easing curve.
namespace Paris.Engine.Helper
{
    public enum EasingType
    {
        Linear,
        Sine,
        Back
    }
}
