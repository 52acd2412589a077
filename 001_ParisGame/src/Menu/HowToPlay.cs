/*
 * Shows the how-to-play screen and returns to the main menu on any player input, or when the
 * static HowToPlayDuration counts down to zero. Reset records whether the visit was untimed, and
 * only untimed visits reset the main menu to its base panels on exit. Uninit zeroes the duration
 * so the next visit is untimed unless the duration is set again.
 */
using Paris.Engine.Context;
using Paris.Engine.Input;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Game.Data;

namespace Paris.Game.Menu
{
    public class HowToPlay : MenuContext
    {
        public HowToPlay() : base(MenuButtons.None, "Menu\\Project\\HowToPlay")
        {
        }

        /// <summary>
        /// A positive value, in the same units as deltaTime, makes the screen close on its own
        /// after that long.
        /// </summary>
        public static float HowToPlayDuration
        {
            get; set;
        }

        bool _returnToMainMenu;

        public override void Reset()
        {
            base.Reset();

            // Read here, before Tick counts the duration down, so a timed visit keeps the main
            // menu state it already had.
            _returnToMainMenu = HowToPlayDuration <= 0f;
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            ulong playerID = 0;
            bool forceExit = false;
            // With a duration of 5, each tick subtracts deltaTime until the value reaches zero or
            // less, which forces the exit. A duration of zero or less never forces an exit.
            if (HowToPlayDuration > 0f)
            {
                HowToPlayDuration -= deltaTime;
                if (HowToPlayDuration <= 0)
                {
                    forceExit = true;
                }
            }

            // Exit on any button pressed
            if (forceExit || InputManagerBase.Singleton.SomeonePressedSomething(false, false, ref playerID) != ParisInputType.None)
            {
                Exit();
            }
        }

        private void Exit()
        {
            if (_returnToMainMenu)
            {
                GameInfo.Singleton.MainMenuSaveState = MainMenu.SaveState.BaseMainPanels;
            }
            ContextManager.Singleton.SwitchToContext(GameSettings.Singleton.GameContextMainMenu, false);
        }

        public override void Uninit()
        {
            base.Uninit();
            // Makes later visits untimed unless the duration is set again first.
            HowToPlayDuration = 0;
        }
    }
}
