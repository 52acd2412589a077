// Stand-in for the game engine: a menu object that only groups its children.
namespace Paris.Engine.Menu.Control
{
    public class GroupControl : MenuObject
    {
    }
}
