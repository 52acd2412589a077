// Stand-in for the game engine: a context that shows a menu.
namespace Paris.Engine.Menu
{
    public class MenuContext : Context.Context
    {
    }
}
