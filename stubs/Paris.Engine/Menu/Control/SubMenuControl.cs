// Stand-in for the game engine: a menu control: sub menu (only the fields its read-writer stores).
namespace Paris.Engine.Menu.Control
{
    public class SubMenuControl : MenuObject
    {
        public string MenuPath { get; set; } = "";
    }
}
