// Stand-in for the game engine: which end of an easing curve is eased (stored as its number; no caller names a value).
namespace Paris.Engine.Helper
{
    public enum EasingDirection
    {
    }
}
