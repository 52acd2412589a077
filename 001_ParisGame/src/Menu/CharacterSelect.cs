using Microsoft.Xna.Framework;
using Paris.Engine.Context;
using Paris.Engine.Menu;
using Paris.Game.Data;

namespace Paris.Game.Menu
{
    /// <summary>
    /// Character selection, reached from the credits and the results screen in arcade mode; backing
    /// out returns to the main menu.
    /// </summary>
    public class CharacterSelect : MenuContext
    {
        public CharacterSelect() : base(MenuButtons.A | MenuButtons.Back, "Menu\\Project\\CharacterSelect")
        {
        }

        public override bool Cancel()
        {
            ContextManager.Singleton.SwitchToContext(GameSettings.Singleton.GameContextMainMenu, 1.0f, Color.Black, false);
            return true;
        }
    }
}
