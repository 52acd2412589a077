// Stand-in for the game engine: a debug menu for multiplayer (only the fields its read-writer stores).
namespace Paris.Engine.Menu
{
    public class DebugMultiplayerMenu : GameMenu
    {
        public int HeadingFont { get; set; }

        public int MainFont { get; set; }
    }
}
