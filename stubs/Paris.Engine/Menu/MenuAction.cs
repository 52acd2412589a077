// Stand-in for the game engine: the actions a menu reads from a controller.
namespace Paris.Engine.Menu
{
    public enum MenuAction
    {
        Accept,
        Cancel,
        Up,
        Down,
        Left,
        Right,
        PageLeft,
        PageRight
    }
}
