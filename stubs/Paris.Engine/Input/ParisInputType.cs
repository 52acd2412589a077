// Stand-in for the game engine: the kind of device an input came from.
namespace Paris.Engine.Input
{
    public enum ParisInputType
    {
        None,
        Keyboard,
        Gamepad
    }
}
