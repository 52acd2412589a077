/*
 * Drives the game's menus through the real frame loop. Each test starts the program on one menu
 * context, named by its type's full name, and lays out the stage list, settings and local save
 * before the first frame. It then presses actions on the local host's pad and checks the controls,
 * the save and which context is current. Open, Run and Press share the _manager field, so Open
 * must come first in a test. Dispose puts back the singletons and static fields the tests change,
 * because every test reads and writes the same global GameInfo, lists and settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Paris.Engine.Data;
using Paris.Engine.Helper;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Engine.Player;
using Paris.Engine.Stages;
using Paris.Game;
using Paris.Game.Data;
using Paris.Game.Menu;
using Paris.Host;
using Xunit;

namespace Paris.Tests
{
    /// <summary>The menus and the end-of-stage results, opened by name the way the engine opens them,
    /// with a local host player whose pad the tests press.</summary>
    public class MenuTests : IDisposable
    {
        /// <summary>
        /// Set by Open and read by Run, so it always refers to the context manager of the latest
        /// Open call in the running test.
        /// </summary>
        private GameContextManager _manager;

        /// <summary>The local host's pad and save, as the program's start makes them.</summary>
        private static BaseController _pad => StageStart.Host.Controller;

        /// <summary>
        /// Cast to SaveGame because the host's Save is declared with another type; the tests write
        /// stage progress, hero XP and cubes into it before the menu's first frame.
        /// </summary>
        private static SaveGame _save => (SaveGame)StageStart.Host.Save;

        /// <summary>
        /// xUnit builds a new instance for each test and calls Dispose after it. Without this
        /// reset, state set by one test would reach the next, such as arcade mode, a results object
        /// or a one-second how-to-play duration. LoadAll comes last, after tests have replaced
        /// fields of the settings singletons.
        /// </summary>
        public void Dispose()
        {
            CharacterManager.Singleton.Characters.Clear();
            StageList.Singleton.Items.Clear();
            GameInfo game = GameInfo.Singleton;
            game.GameMode = GameMode.Story;
            game.CurrentStageData = null;
            game.LevelCompletionInfo = null;
            game.ArcadeContinuesLeft = 0;
            game.MainMenuSaveState = 0;
            HowToPlay.HowToPlayDuration = 0;
            CreditsMenu.InGame = false;
            GlobalSettings.LoadAll();
        }

        /// <summary>Starts the game on the named context; the settings (content) are laid out before its first frame.</summary>
        private T Open<T>(Action content = null)
        {
            // StartNew runs before the layout below, so what it sets up is then overridden: the
            // character list is emptied and two players with three hero ranks (100, 300 and 600
            // XP) are set.
            _manager = StageStart.StartNew(typeof(T).FullName);
            CharacterManager.Singleton.Characters.Clear();
            EngineSettings.Singleton.MaxPlayers = 2;
            GameSettings.Singleton.HeroRanks = new List<HeroRank>
            {
                new HeroRank { XPRequirement = 100, Reward = HeroRank.RankReward.ExtraHP },
                new HeroRank { XPRequirement = 300, Reward = HeroRank.RankReward.Palette },
                new HeroRank { XPRequirement = 600, Reward = HeroRank.RankReward.ExtraHP },
            };
            // content runs after those defaults, so a test can add stages, heroes, vault items or
            // save entries. It also runs before the first frame, which is when the tests expect
            // the menu to read them.
            content?.Invoke();
            Program.Frame(_manager);
            // The double cast goes through object because T has no constraint, and C# will not
            // cast the context's static type straight to an unconstrained type parameter; a wrong
            // T fails here with an InvalidCastException.
            return (T)(object)_manager.CurrentContext;
        }

        /// <summary>
        /// Advances the game by exactly frames calls to Program.Frame; zero or a negative count
        /// runs nothing.
        /// </summary>
        private void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
                Program.Frame(_manager);
        }

        /// <summary>Holds the action for the given frames, then lets it go for one.</summary>
        private void Press(int action, int frames = 1)
        {
            // The release frame after the hold lets the menu see the button come up, so two Press
            // calls in a row count as two presses; the hold length is what the hold-to-confirm
            // tests vary.
            _pad.SetHeld(action, true);
            Run(frames);
            _pad.SetHeld(action, false);
            Run(1);
        }

        /// <summary>
        /// Action IDs are read from the pad, so they follow whatever the controller maps to menu
        /// accept and cancel.
        /// </summary>
        private int Accept { get { return _pad.MenuAccept; } }

        private int Back { get { return _pad.MenuCancel; } }

        /// <summary>
        /// Each stage is named Stage plus its index, so stage 1 matches the key Stage1 used in the
        /// save's StageProgress.
        /// </summary>
        private static void AddStages(int count)
        {
            for (int i = 0; i < count; i++)
                StageList.Singleton.Items.Add(new StageData { Name = "Stage" + i, Index = i });
        }

        [Fact]
        public void MissionSelectLocksNodesFromTheSaveAndPlaysOnlyAnUnlockedStage()
        {
            // Only Stage1 has a completion in the save. The expected locks (open, open, open,
            // locked) show stage 0 open, stage 1 completed and stage 2 opened by stage 1's
            // completion, while stage 3 stays locked.
            MissionSelect map = Open<MissionSelect>(() =>
            {
                AddStages(4);
                _save.StageProgress["Stage1"] = new StageCompletionInfo { CompletionCount = 1 };
            });
            Assert.Equal(new[] { false, false, false, true }, map.Items.Select(item => item.Locked));
            // nodeLooks joins each stage node's animation name in list order, finding each node by
            // stage ID; the selected node shows Nodeactive whether its stage is locked or not.
            Func<string> nodeLooks = () => string.Join(",", StageList.Singleton.Items.Select(stage => ((AnimatedObjectControl)map.Menu.GetMenuObjectByName(stage.ID)).Animator.CurrentAnimationName));
            Assert.Equal("Nodeactive,Nodeunlocked,Nodeunlocked,Nodelocked", nodeLooks());

            var nodes = (MultiDirectionSelectionMenuControl)map.Menu.GetMenuObjectByName("StageSelection");
            // Selection is set directly rather than through the pad, and one frame is run so the
            // nodes redraw before nodeLooks is read.
            nodes.Selection = 3;
            Run(1);
            Assert.Equal("Nodeunlocked,Nodeunlocked,Nodeunlocked,Nodeactive", nodeLooks());
            // Accept on the locked stage 3 is refused: after the 90 frames a fade would take, the
            // map is still the current context.
            Press(Accept);
            Run(90);
            Assert.Same(map, _manager.CurrentContext);

            // Stage 2 is open, so the same press starts a Stage, with that list entry as the
            // current stage data.
            nodes.Selection = 2;
            Press(Accept);
            Run(90);
            Assert.IsType<Stage>(_manager.CurrentContext);
            Assert.Same(StageList.Singleton.Items[2], GameInfo.Singleton.CurrentStageData);
        }

        [Fact]
        public void WithANewSaveOnlyTheFirstStageIsOpenAndBackReturnsToTheMainMenu()
        {
            MissionSelect map = Open<MissionSelect>(() => AddStages(3));

            // An empty save leaves only stage 0 open; together with the first test, this shows a
            // stage opens once the stage before it has a completion.
            Assert.Equal(new[] { false, true, true }, map.Items.Select(item => item.Locked));

            // Back, followed by 90 frames for the transition, lands on the main menu.
            Press(Back);
            Run(90);
            Assert.IsType<MainMenu>(_manager.CurrentContext);
        }

        /// <summary>
        /// Init is called before the character is added. AddHero runs inside the content so the lab
        /// finds the character on its first frame.
        /// </summary>
        private void AddHero()
        {
            var hero = new CharacterInfo { InternalName = "Hero", AnimationSetPath = "Animations\\Players\\Hero" };
            hero.Init();
            CharacterManager.Singleton.Characters.Add(hero);
        }

        [Fact]
        public void HeroLabShowsTheHerosRankConfirmOpensTheMoveListAndBackReturnsToTheMainMenu()
        {
            HeroLab lab = Open<HeroLab>(() =>
            {
                AddHero();
                // 350 XP against ranks at 100, 300 and 600 passes two of them, giving level 2. The
                // next-reward text is expected to show 350 − 300 = 50 of the 600 − 300 = 300 XP
                // between rank 2 and rank 3.
                _save.Heroes[0].TotalXP = 350;
            });
            Assert.Equal(2f, ((FloatTextControl)lab.Menu.GetMenuObjectByName("HeroLevel")).Value);
            var toNextRank = (FloatTextControl)lab.Menu.GetMenuObjectByName("HeroNextReward").Children[0];
            Assert.Equal(50f, toNextRank.Value);
            Assert.Equal("{0}/300", toNextRank.FormatString);

            // Accept moves the lab's state machine to state 1 and hides the hero frame. Back
            // returns it to state 0, so the first Back stays inside the lab.
            Press(Accept);
            Assert.Equal(1, lab.StateMachine.CurrentState);
            Assert.False(lab.Menu.GetMenuObjectByName("HeroFrame").Visible);
            Press(Back);
            Assert.Equal(0, lab.StateMachine.CurrentState);
            Assert.True(lab.Menu.GetMenuObjectByName("HeroFrame").Visible);

            // A second Back leaves, and MainMenuSaveState tells the main menu to reopen with the
            // hero list panel open.
            Press(Back);
            Run(90);
            Assert.IsType<MainMenu>(_manager.CurrentContext);
            Assert.Equal(MainMenu.SaveState.MainPanelHeroListOpen, GameInfo.Singleton.MainMenuSaveState);
        }

        [Fact]
        public void TheLabsTeamPanelShowsTheTeamRankAndTheNextRewardsIconUntilTheTopRank()
        {
            // teamXP is captured by the content lambda, so changing it before the second Open
            // gives that run the new value.
            int teamXP = 180;
            Action content = () =>
            {
                AddHero();
                GameSettings.Singleton.TeamRanks = new List<TeamRank>
                {
                    new TeamRank { XPRequirement = 100, Reward = TeamRank.TeamRankReward.Palette },
                    new TeamRank { XPRequirement = 250, Reward = TeamRank.TeamRankReward.CosmicCube },
                };
                _save.TeamXP = teamXP;
            };
            // 180 team XP passes only the 100 rank: level 1, with 180 − 100 = 80 shown toward the
            // next rank, whose CosmicCube reward shows the Cubefile icon.
            HeroLab lab = Open<HeroLab>(content);
            var icon = (AnimatedObjectControl)lab.Menu.GetMenuObjectByName("TeamNextRewardIcon");
            Assert.Equal(1f, ((FloatTextControl)lab.Menu.GetMenuObjectByName("TeamLevel")).Value);
            Assert.Equal(80f, ((FloatTextControl)lab.Menu.GetMenuObjectByName("TeamNextReward").Children[0]).Value);
            Assert.True(icon.Visible);
            Assert.Equal("Cubefile", icon.Animator.CurrentAnimationName);

            // 300 XP is beyond the top rank at 250, so there is no next reward and both the icon
            // and its text are hidden; the second Open replaces _manager.
            teamXP = 300;
            lab = Open<HeroLab>(content);
            Assert.False(lab.Menu.GetMenuObjectByName("TeamNextRewardIcon").Visible || lab.Menu.GetMenuObjectByName("TeamNextReward").Visible);
        }

        private static CosmicVaultItem VaultItem(CosmicVaultItem.CosmicVaultItemType type)
        {
            return new CosmicVaultItem { ItemType = type };
        }

        [Fact]
        public void HoldingConfirmOverASecondOnALockedCubeSpendsAnOwnedCube()
        {
            // Three cubes with one already spent leave two owned; the two music tracks give the
            // music counter its total of 2.
            CosmicVault vault = Open<CosmicVault>(() =>
            {
                GameSettings.Singleton.CosmicVaultItems = new List<CosmicVaultItem>
                {
                    VaultItem(CosmicVaultItem.CosmicVaultItemType.MusicTrack),
                    VaultItem(CosmicVaultItem.CosmicVaultItemType.MusicTrack),
                };
                _save.CosmicCubes.AddRange(new[] { "Cube0", "Cube1", "Cube2" });
                _save.CubesSpent = 1;
            });
            var owned = (FloatTextControl)vault.Menu.GetMenuObjectByName("CubeCollectionValue");
            var music = (FloatTextControl)vault.Menu.GetMenuObjectByName("Collection").GetChildObject("MusicTrack").GetChildObject("Value");
            Assert.Equal(2f, owned.Value);

            ((MultiDirectionSelectionMenuControl)vault.Menu.GetMenuObjectByName("CubeSelectionMenu")).Selection = 2;
            // One frame is run so the selection set on the cube menu is in effect before the hold;
            // here selection 2 is paired with the second vault item.
            Run(1);
            // A hold of 55 frames falls short of the time needed, so nothing is spent and
            // CubesSpent stays 1.
            Press(Accept, 55);
            Assert.Equal(1, _save.CubesSpent);

            // A 65-frame hold completes it: one more cube is spent, the second item's ID is
            // unlocked, 3 − 2 = 1 cube is owned and 1 of 2 music tracks is shown.
            Press(Accept, 65);
            Assert.Equal(2, _save.CubesSpent);
            Assert.Equal(new[] { GameSettings.Singleton.CosmicVaultItems[1].ID }, _save.VaultItemsUnlocked);
            Assert.Equal(1f, owned.Value);
            Assert.Equal("{0}/2", music.FormatString);
            Assert.Equal(1f, music.Value);

            // Holding again on the cube already opened spends nothing more.
            Press(Accept, 65);
            Assert.Equal(2, _save.CubesSpent);
        }

        [Fact]
        public void OwnedCubesNeverGoBelowZeroAndWithoutOneNoCubeUnlocks()
        {
            // One cube with three spent would be 1 − 3 = −2 owned; the counter is expected to show
            // 0 instead of a negative value.
            CosmicVault vault = Open<CosmicVault>(() =>
            {
                GameSettings.Singleton.CosmicVaultItems = new List<CosmicVaultItem> { VaultItem(CosmicVaultItem.CosmicVaultItemType.CharacterData) };
                _save.CosmicCubes.Add("Cube0");
                _save.CubesSpent = 3;
            });
            Assert.Equal(0f, ((FloatTextControl)vault.Menu.GetMenuObjectByName("CubeCollectionValue")).Value);

            ((MultiDirectionSelectionMenuControl)vault.Menu.GetMenuObjectByName("CubeSelectionMenu")).Selection = 1;
            // With no cube owned, a 70-frame hold, longer than the one that unlocks in the
            // previous test, unlocks nothing and spends nothing.
            Run(1);
            Press(Accept, 70);
            Assert.Empty(_save.VaultItemsUnlocked);
            Assert.Equal(3, _save.CubesSpent);
        }

        [Fact]
        public void CorpsFilesShowAnUnlockedFileAndOnlyTheLockForALockedOne()
        {
            // Two vault items of the same type differ only by ID; each corps file is unlocked by
            // one of them, and the save holds only the first one's ID.
            CosmicVaultItem earned = VaultItem(CosmicVaultItem.CosmicVaultItemType.CharacterData);
            CosmicVaultItem notEarned = VaultItem(CosmicVaultItem.CosmicVaultItemType.CharacterData);
            CorpsFiles files = Open<CorpsFiles>(() =>
            {
                GameSettings.Singleton.CorpsFiles = new List<CorpsFileInfo>
                {
                    new CharacterCorpsFileInfo { UnlockedByCube = new CosmicVaultItemID { ID = earned.ID } },
                    new CharacterCorpsFileInfo { UnlockedByCube = new CosmicVaultItemID { ID = notEarned.ID } },
                };
                _save.VaultItemsUnlocked.Add(earned.ID);
            });
            Func<string, bool> shown = name => files.Menu.GetMenuObjectByName(name).Visible;
            Assert.Equal(new[] { true, false }, new[] { shown("CharacterAnimation"), shown("FileLocked") });

            // Down moves to the second file, whose cube is not in the save: the character
            // animation hides and only the lock shows.
            Press(_pad.GetActionIDFromMenuAction(MenuAction.Down));
            Assert.Equal(new[] { false, true }, new[] { shown("CharacterAnimation"), shown("FileLocked") });

            // Only two frames are run here before the main menu is current, and the menu is set to
            // reopen at save state 5.
            Press(Back);
            Run(2);
            Assert.IsType<MainMenu>(_manager.CurrentContext);
            Assert.Equal(5, GameInfo.Singleton.MainMenuSaveState);
        }

        [Fact]
        public void HoldingConfirmSkipsTheCreditsToTheNextContext()
        {
            // A 50-frame hold does not skip the credits. A 62-frame hold does, and the credits
            // then lead back to the main menu set to reopen at its credits state.
            Open<CreditsMenu>();
            Press(Accept, 50);
            Run(90);
            Assert.IsType<CreditsMenu>(_manager.CurrentContext);

            Press(Accept, 62);
            Run(90);
            Assert.IsType<MainMenu>(_manager.CurrentContext);
            Assert.Equal(MenuSaveState.Credits, GameInfo.Singleton.MainMenuSaveState);
        }

        [Fact]
        public void HowToPlayReturnsToTheMainMenuWhenItsTimeIsUp()
        {
            // The main menu state is set before opening and is expected to come back unchanged.
            GameInfo.Singleton.MainMenuSaveState = 3;
            // With a one-second duration, the screen is still up after 50 frames and has timed out
            // and returned by 65.
            HowToPlay.HowToPlayDuration = 1f;
            Open<HowToPlay>();
            Run(50);
            Assert.IsType<HowToPlay>(_manager.CurrentContext);
            Run(15);
            Assert.IsType<MainMenu>(_manager.CurrentContext);
            Assert.Equal(3, GameInfo.Singleton.MainMenuSaveState);
        }
    }
}
