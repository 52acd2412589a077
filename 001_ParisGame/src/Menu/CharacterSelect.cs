using Microsoft.Xna.Framework;
using Paris.Engine.Context;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Engine.Player;
using Paris.Engine.Stages;
using Paris.Game.Data;

namespace Paris.Game.Menu
{
    /// <summary>
    /// Character selection, reached from the main menu, the credits and the results screen in arcade
    /// mode: the local host player picks its heroes, one per hero slot, from the characters that its
    /// save has unlocked (one selection entry per character, a locked one hidden). Once every slot holds
    /// a hero, story goes on to mission selection and arcade plays the first stage. Backing out takes
    /// back the last pick, or with none returns to the main menu.
    /// </summary>
    public class CharacterSelect : MenuContext
    {
        private SelectionMenuControl _characterSelection;

        public CharacterSelect() : base(MenuButtons.A | MenuButtons.Back, "Menu\\Project\\CharacterSelect")
        {
        }

        private static GamePlayerInfo Player
        {
            get { return (GamePlayerInfo)PlayerManager.Singleton.GetLocalHost(); }
        }

        public override void Init()
        {
            base.Init();

            // One entry per character, in the character list's order: the selection indexes both.
            _characterSelection = _menu.GetMenuObjectByName("CharacterSelection") as SelectionMenuControl;
            foreach (CharacterInfo character in CharacterManager.Singleton.Characters)
            {
                _characterSelection.Items.Add(new SelectionItem { Tag = character });
            }
        }

        public override void Reset()
        {
            base.Reset();

            SaveGame save = Player.Save as SaveGame;
            foreach (SelectionItem item in _characterSelection.Items)
            {
                item.Hidden = ((CharacterInfo)item.Tag).IsLocked(save);
            }
            foreach (GamePlayerHeroInfo hero in Player.Heroes)
            {
                hero.Reset();
            }

            _characterSelection.ResetSelection();
            _menu.Focus = _characterSelection;
        }

        public override bool Accept(bool mouseClick)
        {
            GamePlayerHeroInfo nextSlot = Player.Heroes.Find(hero => !hero.SlotUsed);
            if (nextSlot != null)
            {
                if (_characterSelection.SelectedItem == null)
                {
                    return false;
                }

                nextSlot.CharacterIndex = _characterSelection.Selection;
                if (Player.Heroes.Exists(hero => !hero.SlotUsed))
                {
                    return true;
                }
            }

            if (GameInfo.Singleton.GameMode == GameMode.Arcade)
            {
                if (StageList.Singleton.Items.Count == 0)
                {
                    return false;
                }

                GameInfo.Singleton.CurrentStageData = StageList.Singleton.Items[0];
                StageList.Singleton.SwitchToStage(GameInfo.Singleton.CurrentStageData, true, true);
            }
            else
            {
                ContextManager.Singleton.SwitchToContext(typeof(MissionSelect).AssemblyQualifiedName, 1.0f, Color.Black, false);
            }
            return true;
        }

        public override bool Cancel()
        {
            GamePlayerHeroInfo lastPick = Player.Heroes.FindLast(hero => hero.SlotUsed);
            if (lastPick != null)
            {
                lastPick.Reset();
                return true;
            }

            ContextManager.Singleton.SwitchToContext(GameSettings.Singleton.GameContextMainMenu, 1.0f, Color.Black, false);
            return true;
        }
    }
}
