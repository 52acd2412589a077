// Stand-in for the game engine: a debug menu to pick a level (only the fields its read-writer stores).
namespace Paris.Engine.Menu
{
    public class DebugLevelSelect : GameMenu
    {
        public int HeadingFont { get; set; }

        public int MainFont { get; set; }
    }
}
