/*
 * Menu screen that shows each playable character in a carousel, with their rank, XP progress
 * toward the next reward, unlocked palettes, rank upgrades and passive, plus the team-wide rank
 * and rewards, and can open a move list for the chosen character. Init finds the layout controls
 * by name and builds one hero sprite and one carousel part per character, in the character
 * manager's order, so a carousel index also indexes characters, hero sprites and saved hero data.
 * Reset reads the local host player's save to hide locked characters and fill in team stats, and
 * UpdateSelectCharacter refreshes the hero panel whenever the selection changes. A two-state
 * machine switches between character selection and the move list, driven by Accept and Cancel.
 */
using Microsoft.Xna.Framework;
using Paris.Engine.Audio;
using Paris.Engine.Context;
using Paris.Engine.Data;
using Paris.Engine.FSM;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Paris.Engine.Localisation;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Engine.Player;
using Paris.Game.Data;
using Paris.Game.System;
using System.Linq;

namespace Paris.Game.Menu
{
    public class HeroLab : MenuContext
    {
        /// <summary>
        /// The byte value of each entry is the state id given to the state machine, so the entries
        /// must stay in the same order as the AddState calls in AddStates.
        /// </summary>
        private enum States
        {
            CharacterSelection,
            MoveList
        };

        private GroupControl _characterSelect;
        private CarouselControl _carousel;

        private GroupControl _heroes;
        private MenuTextControl _heroName;

        private MenuObject _heroPassiveGroup;
        private DialogControl _heroPassiveDesc;
        private MoveListMenu _moveListMenu;

        private MenuObject _arrows;
        private MenuObject _header;
        private MenuObject _heroFrame;
        private MenuObject _teamFrame;
        private FloatTextControl _teamLvl;
        private MenuTextControl _teamNextReward;
        private FloatTextControl _teamUnlockedPalettes;
        private FloatTextControl _teamUnlockedCubes;
        private AnimatedObjectControl _teamNextRewardIcon;
        private FloatTextControl _heroLvl;
        private MenuTextControl _heroNextReward;
        private FloatTextControl _heroUnlockedPalettes;
        /// <summary>
        /// One entry per child of the layout's "Upgrades" group, indexed by the number in each
        /// child's name.
        /// </summary>
        private AnimatedObjectControl[] _heroUpgrades;


        public HeroLab() : base(MenuButtons.Back, "Menu\\Project\\HeroLab")
        {
        }

        public override void Init()
        {
            base.Init();
            GameSettings gameSettings = GameSettings.Singleton;

            // The move list is its own menu, created once here and refilled for the selected
            // character each time the MoveList state is entered.
            _moveListMenu = new MoveListMenu();
            _moveListMenu.Init();

            _heroName = (MenuTextControl)_menu.GetMenuObjectByName("HeroName");

            _heroLvl = (FloatTextControl)_menu.GetMenuObjectByName("HeroLevel");
            _heroNextReward = (MenuTextControl)_menu.GetMenuObjectByName("HeroNextReward");
            _heroUnlockedPalettes = (FloatTextControl)_menu.GetMenuObjectByName("HeroPalettesUnlocked");
            _heroUnlockedPalettes.FormatString = "{0}/" + gameSettings.GetTotalHeroRankRewards(HeroRank.RankReward.Palette);
            _heroPassiveGroup = _menu.GetMenuObjectByName("PassiveGroup");
            _heroPassiveDesc = (DialogControl)_menu.GetMenuObjectByName("PassiveDesc");
            MenuObject upgradeGroupContainer = _menu.GetMenuObjectByName("Upgrades");
            // The array size comes from the layout, so the layout decides how many upgrade slots
            // are shown.
            _heroUpgrades = new AnimatedObjectControl[upgradeGroupContainer.Children.Count];
            for (int rankNumber = 0; rankNumber < _heroUpgrades.Length; rankNumber++)
            {
                // Designers can mix upgrades order
                // To avoid breaking everything, we also sort then by number
                _heroUpgrades[rankNumber] = (AnimatedObjectControl)upgradeGroupContainer.GetChildObject("Upgrade" + rankNumber);
                MenuTextControl description = (MenuTextControl)_heroUpgrades[rankNumber].GetChildObject("Description");
                // Slot i shows the reward of hero rank i + 1, so HeroRanks must hold more entries
                // than there are upgrade slots; for example, slot 0 reads HeroRanks[1].
                description.Text.ID = $"mnuRankReward{gameSettings.HeroRanks[rankNumber + 1].Reward}";
            }

            _teamLvl = (FloatTextControl)_menu.GetMenuObjectByName("TeamLevel");
            _teamNextReward = (MenuTextControl)_menu.GetMenuObjectByName("TeamNextReward");
            _teamNextRewardIcon = (AnimatedObjectControl)_menu.GetMenuObjectByName("TeamNextRewardIcon");
            _teamUnlockedPalettes = (FloatTextControl)_menu.GetMenuObjectByName("TeamPalettesUnlocked");
            // These totals come from the settings and stay fixed, while Reset fills in the
            // unlocked count in front of the slash.
            _teamUnlockedPalettes.FormatString = "{0}/" + gameSettings.GetTotalTeamRankRewards(TeamRank.TeamRankReward.Palette);
            _teamUnlockedCubes = (FloatTextControl)_menu.GetMenuObjectByName("TeamCubesUnlocked");
            _teamUnlockedCubes.FormatString = "{0}/" + gameSettings.GetTotalTeamRankRewards(TeamRank.TeamRankReward.CosmicCube);

            _characterSelect = (GroupControl)_menu.GetMenuObjectByName("CharacterSelection");
            _carousel = (CarouselControl)_menu.GetMenuObjectByName("CharacterSelectCarousel");
            _arrows = _menu.GetMenuObjectByName("Arrows");
            _header = _menu.GetMenuObjectByName("Header");
            _heroFrame = _menu.GetMenuObjectByName("HeroFrame");
            _teamFrame = _menu.GetMenuObjectByName("TeamFrame");

            // The three entries are full, 75% and 50% opacity white, which the carousel uses to
            // tint its parts.
            _carousel.RenderColorFromSelection.Add(Color.White);
            _carousel.RenderColorFromSelection.Add(Color.White.WithAlpha(.75f));
            _carousel.RenderColorFromSelection.Add(Color.White.WithAlpha(.5f));

            _heroes = (GroupControl)_menu.GetMenuObjectByName("Heroes");
            // The layout must give "Heroes" at least one child; its position is kept as the spot
            // for every generated sprite, and the layout children are then replaced.
            Vector3 pos = _heroes.Children.FirstOrDefault().Position;
            _heroes.Children.Clear();
            // Sprites and carousel parts are added in the same order as Characters, which is what
            // lets UpdateSelectCharacter and Reset use one index for all of them.
            foreach (CharacterInfo characterInfo in CharacterManager.Singleton.Characters)
            {
                AnimatedObjectControl animatedObj = new AnimatedObjectControl();

                animatedObj.AnimationPath = characterInfo.AnimationSetPath;
                animatedObj.PlayAnimation("Idle");
                animatedObj.ShaderPaletteIndex = 1; //Neutral pallete
                animatedObj.Position = pos;
                // Every sprite starts hidden, and UpdateSelectCharacter shows only the selected
                // one.
                animatedObj.Visible = false;
                _heroes.Children.Add(animatedObj);

                var carrouselObj = new CarouselControl.CarouselPart(_carousel, _carousel.BackgroundAnimPath);
                carrouselObj.SelectedAnimID.ID = characterInfo.InternalName;
                carrouselObj.UnselectedAnimID.ID = characterInfo.InternalName;
                carrouselObj.Disabled = false;
                _carousel.Add(carrouselObj);
            }

            // Fills the hero panel for the carousel's starting selection.
            UpdateSelectCharacter();
        }

        public override void Reset()
        {
            base.Reset();

            _moveListMenu.Reset();
            // Refreshes the hero panel from the current save before the team stats below are set.
            UpdateSelectCharacter();

            SaveGame save = (SaveGame)PlayerManager.Singleton.LocalHostPlayer?.Save;
            // Without a local host save, locked characters and team stats are left as they were,
            // but the state is still reset below.
            if (save != null)
            {
                for (int i = 0; i < CharacterManager.Singleton.Characters.Count; i++)
                {
                    // Relies on carousel parts matching Characters by index, as built in Init.
                    _carousel.Parts[i].Hidden = CharacterManager.Singleton.Characters[i].IsLocked(save);
                }

                GameSettings gameSettings = GameSettings.Singleton;

                // Set team stats
                _teamLvl.Value = save.GetTeamRank();
                _teamUnlockedPalettes.Value = save.GetUnlockedTeamRewardCount(TeamRank.TeamRankReward.Palette);
                _teamUnlockedCubes.Value = save.GetUnlockedTeamRewardCount(TeamRank.TeamRankReward.CosmicCube);

                //Get XP values for next level
                int currentTeamRank = save.GetTeamRank();
                _teamLvl.Value = currentTeamRank;
                // The counter shows progress inside the current rank. With team XP requirements of
                // 100, 250 and 500, rank 1 and 180 team XP give a floor of 100, a max of 250 and a
                // counter of 80/150.
                int xpFloor = 0;
                if (currentTeamRank > 0)
                {
                    xpFloor = gameSettings.TeamRanks[currentTeamRank - 1].XPRequirement;
                }
                int xpMax = 0;
                // At the last rank xpMax stays 0, so max - floor is zero or negative and
                // SetNextRewardCounter hides the counter.
                if (currentTeamRank < gameSettings.TeamRanks.Count)
                {
                    xpMax = gameSettings.TeamRanks[currentTeamRank].XPRequirement;
                }

                SetNextRewardCounter(_teamNextReward, save.TeamXP - xpFloor, xpMax - xpFloor);

                // Icon
                if (xpMax > 0)
                {
                    Rectangle bounds = _teamNextReward.GetSelectionZone();
                    MenuObject child = _teamNextReward;

                    // Joins the bounds down the first-child chain (label, XP value, then gauge
                    // bar) so the icon sits 16 pixels past the widest of them.
                    while (child.Children.Count > 0)
                    {
                        child = (MenuObject)child.Children[0];
                        bounds = Rectangle.Union(bounds, child.GetSelectionZone());
                    }

                    _teamNextRewardIcon.Position = _teamNextRewardIcon.Position.WithX(bounds.Right + 16);

                    TeamRank.TeamRankReward currentReward = gameSettings.TeamRanks[currentTeamRank].Reward;
                    // Any team reward other than a palette uses the cube icon.
                    if (currentReward == TeamRank.TeamRankReward.Palette)
                    {
                        _teamNextRewardIcon.Animator.CurrentAnimationName = "Iconpalette";
                    }
                    else
                    {
                        _teamNextRewardIcon.Animator.CurrentAnimationName = "Cubefile";
                    }

                    _teamNextRewardIcon.Visible = true;
                }
                else
                {
                    _teamNextRewardIcon.Visible = false;
                }
            }

            // Every Reset starts on character selection, even if the screen was left while in the
            // move list.
            _fsm.SetState((byte)States.CharacterSelection);
        }

        protected override void AddStates()
        {
            base.AddStates();

            _fsm.AddState(new State(StateCharacterSelection));
            _fsm.AddState(new State(StateMoveList));
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            //Play Vault audio
            if (AudioManagerBase.Singleton.CurrentMusicName != MenuSettings.Singleton.VaultHeroLabMusic.ID)
            {
                AudioManagerBase.Singleton.PlayMusic(MenuSettings.Singleton.VaultHeroLabMusic.ID);
            }
        }

        private void UpdateSelectCharacter()
        {
            // SelectedIndex indexes Characters, the hero sprites and save.Heroes alike, because of
            // the order used in Init.
            CharacterInfo characterInfo = CharacterManager.Singleton.Characters[_carousel.SelectedIndex];
            _heroName.Text = characterInfo.FullName;

            for (int i = 0; i < _heroes.Children.Count; i++)
            {
                _heroes.Children[i].Visible = i == _carousel.SelectedIndex;
            }

            // Joins the passive's localised name and description into one dialog line, with a
            // white colour tag before the description.
            _heroPassiveDesc.Dlg.Play( $"{LocManager.Singleton.GetString("mnuMovelist" + characterInfo.InternalName + "Passive")} [color=#ffffffff]{LocManager.Singleton.GetString("mnuMovelist" + characterInfo.InternalName + "PassiveDesc")}" );
            // Moves playback to the end of the block that was just started.
            _heroPassiveDesc.Dlg.GoToEndOfBlock();

            SaveGame save = (SaveGame)PlayerManager.Singleton.LocalHostPlayer?.Save;
            if (save != null)
            {
                GameSettings gameSettings = GameSettings.Singleton;
                HeroInfo heroInfo = save.Heroes[_carousel.SelectedIndex];

                int currentRank = heroInfo.GetCurrentRank();
                _heroLvl.Value = currentRank;
                // Replaces the total set in Init with this character's own palette count.
                _heroUnlockedPalettes.FormatString = "{0}/" + characterInfo.GetTotalPalettes();
                _heroUnlockedPalettes.Value = save.GetUnlockedPalettes(_carousel.SelectedIndex).Count;

                int xpFloor = 0;
                if (currentRank > 0)
                {
                    xpFloor = gameSettings.HeroRanks[currentRank - 1].XPRequirement;
                }

                int xpMax = 0;
                if (currentRank < gameSettings.HeroRanks.Count)
                {
                    xpMax = gameSettings.HeroRanks[currentRank].XPRequirement;
                }

                // Same floor and max logic as the team counter in Reset, using this hero's total
                // XP and the hero rank table.
                SetNextRewardCounter(_heroNextReward, heroInfo.TotalXP - xpFloor, xpMax - xpFloor);

                for (int rankNumber = 0; rankNumber < _heroUpgrades.Length; rankNumber++)
                {
                    // An upgrade counts as unlocked when its rank number plus one is below the
                    // hero level; at level 3, slots 0 and 1 are unlocked and slot 2 is locked.
                    bool unlocked = rankNumber + 1 < _heroLvl.Value;

                    MenuTextControl description = (MenuTextControl)_heroUpgrades[rankNumber].GetChildObject("Description");
                    if (unlocked)
                    {
                        _heroUpgrades[rankNumber].Animator.CurrentAnimationName = "Levelrewardunlocked";
                        // White text for unlocked upgrades and grey text for locked ones.
                        description.TextColor.ColorWhenEmpty = Color.White;
                    }
                    else
                    {
                        _heroUpgrades[rankNumber].Animator.CurrentAnimationName = "Levelrewardlocked";
                        description.TextColor.ColorWhenEmpty = new Color(98, 98, 98);
                    }
                }
            }
        }

        /// <summary>
        /// Expects the label to have a FloatTextControl as its first child, which in turn has a
        /// GaugeBar as its first child. When max is zero or less the label and its children are
        /// hidden.
        /// </summary>
        private void SetNextRewardCounter(MenuTextControl nextRewardMenuItem, int current, int max)
        {
            if (max > 0)
            {
                nextRewardMenuItem.Visible = true;
                Rectangle textBounds = nextRewardMenuItem.GetSelectionZone();

                FloatTextControl xpValue = (FloatTextControl)nextRewardMenuItem.Children[0];
                xpValue.FormatString = "{0}/" + max;
                xpValue.Value = current;
                // Places the XP value 2 pixels right of the label text.
                xpValue.Position = xpValue.Position.WithX(textBounds.Right + 2);

                GaugeBar gaugeBar = (GaugeBar)xpValue.Children[0];
                // Stretches the bar from the label's left edge to the right edge of the XP value,
                // and gives the background the same region.
                gaugeBar.BarRegion = gaugeBar.BarRegion.WithWidth(xpValue.GetSelectionZone().Right - textBounds.X);
                gaugeBar.BackgroundRegion = gaugeBar.BarRegion;
                gaugeBar.Position = gaugeBar.Position.WithX(nextRewardMenuItem.Position.X);
                // For example, 80/150 fills the bar to about 0.53.
                gaugeBar.SetRatio((float)current / (float)max);
            }
            else
            {
                nextRewardMenuItem.Visible = false;
            }
        }

        public override bool Accept(bool mouseClick)
        {
            // Enters the move list only from character selection, then lets the base class handle
            // the accept.
            if (_fsm.IsInState((byte)States.CharacterSelection))
            {
                _fsm.ChangeState((byte)States.MoveList);
            }
    
            return base.Accept(mouseClick);
        }

        public override bool Cancel()
        {
            // Back from character selection returns to the main menu with the hero list panel
            // open, and back from the move list returns to character selection.
            switch ((States)_fsm.CurrentState)
            {
                case States.CharacterSelection:
                    GameInfo.Singleton.MainMenuSaveState = MainMenu.SaveState.MainPanelHeroListOpen;
                    ContextManager.Singleton.SwitchToContext(GameSettings.Singleton.GameContextMainMenu, 1.0f, Color.Black, false);
                    break;

                case States.MoveList:
                    _fsm.ChangeState((byte)States.CharacterSelection);
                    break;
            }

            // The exit sound plays in both cases.
            AudioManagerBase.Singleton.PlaySound(MenuSettings.Singleton.MenuExitSound);

            return base.Cancel();
        }

        public void StateCharacterSelection(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Pre:
                    // Gives the carousel input focus and labels the extra button for opening the
                    // move list.
                    _menu.Focus = _carousel;
                    _characterSelect.Visible = true;
                    ButtonDisplay.SetLocID(MenuButtons.BackSpace, new LocID("mnuMoveList"));
                    ButtonDisplay.ActiveButtons = MenuButtons.Back | MenuButtons.BackSpace;
                    break;

                case StateStep.Main:
                    // Only a change of selection refreshes the panel and plays the cursor sound.
                    if (_carousel.SelectionChanged)
                    {
                        AudioManagerBase.Singleton.PlaySound(MenuSettings.Singleton.MenuMoveCursorSound);
                        UpdateSelectCharacter();
                    }
                    break;

                case StateStep.Post:
                    _characterSelect.Visible = false;
                    // Clearing focus keeps the carousel from taking input while the move list is
                    // open.
                    _menu.Focus = null;
                    break;
            }
        }

        public void StateMoveList(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Pre:
                    // Hides the Hero Lab frames so the move list is drawn over a clear screen.
                    // Post shows them again.
                    _arrows.Visible = false;
                    _header.Visible = false;
                    _heroFrame.Visible = false;
                    _teamFrame.Visible = false;

                    ButtonDisplay.ActiveButtons = MenuButtons.Back;
                    // The list is cleared, filled for the selected character and then reset, in
                    // that order, on each entry.
                    _moveListMenu.Clear(false);
                    CharacterInfo characterInfo = CharacterManager.Singleton.Characters[_carousel.SelectedIndex];
                    _moveListMenu.AddMoveList(characterInfo.ShortName, characterInfo.MoveList);
                    _moveListMenu.Reset();
                    break;

                case StateStep.Main:
                    _moveListMenu.Tick(deltaTime);
                    break;

                case StateStep.Render:
                    // While in this state, drawing goes through the move list menu.
                    _moveListMenu.Render();
                    break;

                case StateStep.Post:
                    _arrows.Visible = true;
                    _header.Visible = true;
                    _heroFrame.Visible = true;
                    _teamFrame.Visible = true;
                    break;
            }
        }
    }
}
