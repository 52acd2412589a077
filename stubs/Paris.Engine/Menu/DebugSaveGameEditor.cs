// Stand-in for the game engine: a debug menu to edit the save game (only the fields its read-writer stores).
namespace Paris.Engine.Menu
{
    public class DebugSaveGameEditor : GameMenu
    {
        public int HeadingFont { get; set; }

        public int MainFont { get; set; }
    }
}
