using Paris.Engine.Menu;

namespace Paris.Game.Menu
{
    /// <summary>
    /// The main menu, reached after the logos and the opening video.
    /// </summary>
    public class MainMenu : MenuContext
    {
    }
}
