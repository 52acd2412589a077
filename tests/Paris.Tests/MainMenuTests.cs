using System;
using System.Linq;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Engine.Save;
using Paris.Game;
using Paris.Game.Data;
using Paris.Game.Menu;
using Paris.Host;
using Xunit;

namespace Paris.Tests
{
    /// <summary>The main menu and character select, from the program's start, pressed on the local host's pad.</summary>
    public class MainMenuTests : IDisposable
    {
        private GameContextManager _manager;

        /// <summary>Each test starts with the game's info as a new start leaves it (another test's menus may have written it).</summary>
        public MainMenuTests() => Dispose();

        public void Dispose()
        {
            GameInfo.Singleton.GameMode = GameMode.Story;
            GameInfo.Singleton.MainMenuSaveState = 0;
        }

        private void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
                Program.Frame(_manager);
        }

        /// <summary>Holds the menu action on the host's pad for a frame, lets it go, then runs the frames given.</summary>
        private void Press(MenuAction action, int then = 1)
        {
            BaseController pad = StageStart.Host.Controller;
            pad.SetHeld(pad.GetActionIDFromMenuAction(action), true);
            Run(1);
            pad.SetHeld(pad.GetActionIDFromMenuAction(action), false);
            Run(then);
        }

        [Fact]
        public void AMainMenuEntryOpensItsContextAndItsMenuReopensTheMainMenuOnIt()
        {
            _manager = StageStart.StartNew(typeof(MainMenu).FullName);
            Run(1);
            Press(MenuAction.Down);
            Press(MenuAction.Down);
            Press(MenuAction.Accept, 90);
            Assert.IsType<HeroLab>(_manager.CurrentContext);

            Press(MenuAction.Cancel, 90);
            var menu = Assert.IsType<MainMenu>(_manager.CurrentContext);
            Assert.Equal((int)MainMenu.Entry.HeroLab, ((SelectionMenuControl)menu.Menu.GetMenuObjectByName("MainSelection")).Selection);
        }

        /// <summary>From a new start (the shipped settings, a new save): two heroes picked, the second after the first.</summary>
        [Fact]
        public void FromANewStartCharacterSelectFillsBothHeroSlotsThenGoesToMissionSelectInStory()
        {
            _manager = StageStart.StartNew(typeof(MainMenu).FullName);
            GameInfo.Singleton.GameMode = GameMode.Arcade;
            Run(1);
            Press(MenuAction.Accept, 90); // Story
            Assert.IsType<CharacterSelect>(_manager.CurrentContext);

            Press(MenuAction.Accept);
            Press(MenuAction.Right);
            Press(MenuAction.Accept, 90);

            Assert.Equal(new[] { 0, 1 }, StageStart.Host.Heroes.Select(hero => hero.CharacterIndex));
            Assert.Equal(GameMode.Story, GameInfo.Singleton.GameMode);
            Assert.IsType<MissionSelect>(_manager.CurrentContext);
        }

        [Fact]
        public void CharacterSelectSkipsALockedHeroAndCancelTakesBackThePick()
        {
            _manager = StageStart.StartNew(typeof(MainMenu).FullName);
            ((SaveGame)StageStart.Host.Save).Heroes[1].Lockstate = LockState.Default;
            Run(1);
            Press(MenuAction.Accept, 90); // Story

            Press(MenuAction.Accept);
            Press(MenuAction.Right); // over the locked hero 1
            Press(MenuAction.Cancel); // takes back hero 0
            Press(MenuAction.Accept);
            Press(MenuAction.Left);
            Press(MenuAction.Accept, 90);

            Assert.Equal(new[] { 2, 0 }, StageStart.Host.Heroes.Select(hero => hero.CharacterIndex));
        }
    }
}
