using System;
using Microsoft.Xna.Framework;
using Paris.Engine.Context;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;

namespace Paris.Game.Menu
{
    /// <summary>
    /// The main menu, reached after the logos and the opening video: one selection of its layout, one
    /// entry per menu of the game. Accept opens the selected entry's context; story and arcade set the
    /// game mode and go through character selection. The menu opens on the entry whose menu returned
    /// to it last (GameInfo.MainMenuSaveState), else on the first entry.
    /// </summary>
    public class MainMenu : MenuContext
    {
        /// <summary>
        /// The panels the main menu reopens on when a menu of the game returns to it
        /// (GameInfo.MainMenuSaveState; the vault's and the credits' are in MenuSaveState; CorpsFiles writes 5).
        /// </summary>
        public static class SaveState
        {
            public const int BaseMainPanels = 0;
            public const int MainPanelHeroListOpen = 1;
            public const int CorpsFiles = 5;
        }

        /// <summary>The entries of the main menu, in the order of its selection.</summary>
        public enum Entry
        {
            Story,
            Arcade,
            HeroLab,
            CosmicVault,
            CorpsFiles,
            Credits,
            HowToPlay
        }

        /// <summary>The context each entry opens.</summary>
        private static readonly Type[] EntryContexts =
        {
            typeof(CharacterSelect), typeof(CharacterSelect), typeof(HeroLab), typeof(CosmicVault),
            typeof(CorpsFiles), typeof(CreditsMenu), typeof(HowToPlay)
        };

        /// <summary>The save state each entry's menu writes when it returns here (-1: none).</summary>
        private static readonly int[] EntrySaveStates =
        {
            SaveState.BaseMainPanels, -1, SaveState.MainPanelHeroListOpen, MenuSaveState.CosmicVault,
            SaveState.CorpsFiles, MenuSaveState.Credits, -1
        };

        private SelectionMenuControl _mainSelection;

        public MainMenu() : base(MenuButtons.A, "Menu\\Project\\MainMenu")
        {
        }

        public override void Init()
        {
            base.Init();

            _mainSelection = _menu.GetMenuObjectByName("MainSelection") as SelectionMenuControl;
            foreach (Entry entry in Enum.GetValues<Entry>())
            {
                _mainSelection.Items.Add(new SelectionItem { Tag = entry });
            }
        }

        public override void Reset()
        {
            base.Reset();

            _mainSelection.Selection = Math.Max(0, Array.IndexOf(EntrySaveStates, GameInfo.Singleton.MainMenuSaveState));
            _menu.Focus = _mainSelection;
        }

        public override bool Accept(bool mouseClick)
        {
            Entry entry = (Entry)_mainSelection.Selection;
            if (entry == Entry.Story)
            {
                GameInfo.Singleton.GameMode = GameMode.Story;
            }
            else if (entry == Entry.Arcade)
            {
                GameInfo.Singleton.GameMode = GameMode.Arcade;
                GameInfo.Singleton.ResetArcade();
            }
            else if (entry == Entry.Credits)
            {
                // From the main menu the credits return to it (a run's end shows them in game).
                CreditsMenu.InGame = false;
            }

            ContextManager.Singleton.SwitchToContext(EntryContexts[(int)entry].AssemblyQualifiedName, 1.0f, Color.Black, false);
            return true;
        }
    }
}
