/*
 * Builds the mission map's selection from the stage list and plays the chosen stage. Init pairs
 * each stage with the layout object named by its ID and chains the items in list order. Reset
 * locks or unlocks each item from the local host's save and selects the stage last played. Tick
 * keeps every item's Selected flag in step with the selection. Uninit clears both item lists, so
 * the map stays empty until Init runs again.
 */
using System.Collections.Generic;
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
    /// Mission selection on the map: one node per stage of the stage list, named after the stage in
    /// the menu layout, each linked to the stages before and after it. Nodes lock and unlock from the
    /// local host's save; accept plays the selected stage when it is unlocked, back returns to the
    /// main menu.
    /// </summary>
    public class MissionSelect : MenuContext
    {
        private MultiDirectionSelectionMenuControl _stageSelection;
        private List<MissionSelectItem> _items = new List<MissionSelectItem>();

        public MissionSelect() : base(MenuButtons.A | MenuButtons.Back, "Menu\\Project\\MissionSelect")
        {
        }

        public IReadOnlyList<MissionSelectItem> Items
        {
            get { return _items; }
        }

        public MissionSelectItem SelectedItem
        {
            get { return _stageSelection.SelectedItem as MissionSelectItem; }
        }

        public override void Init()
        {
            base.Init();

            _stageSelection = _menu.GetMenuObjectByName("StageSelection") as MultiDirectionSelectionMenuControl;

            // Each stage is linked only to its neighbours in list order: for stages A, B, C, A's
            // NextStages holds B, B's holds C, and each also points back to the one before it.
            MissionSelectItem previous = null;
            foreach (StageData stage in StageList.Singleton.Items)
            {
                AnimatedObjectControl node = _menu.GetMenuObjectByName(stage.ID) as AnimatedObjectControl;
                MissionSelectItem item = new MissionSelectItem(stage, node);
                // The item takes its node's place on the map, which the multi-direction selection
                // moves between.
                item.Position2D = node.Position2D;
                if (previous != null)
                {
                    previous.NextStages.Add(item);
                    item.PreviousStages.Add(previous);
                }

                _items.Add(item);
                // _items and the selection gain the same item at the same index, so a selection
                // index i names _items[i].
                _stageSelection.Items.Add(item);
                previous = item;
            }
        }

        public override void Reset()
        {
            base.Reset();

            SaveGame save = PlayerManager.Singleton.GetLocalHost()?.Save as SaveGame;
            foreach (MissionSelectItem item in _items)
            {
                item.Setup(save);
            }

            // The map opens on the stage last played, else on the first stage.
            int selection = 0;
            // With no break, the last match wins. If the third stage was played last, selection is
            // 2; if the current stage is none of them, it stays 0.
            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i].Stage == GameInfo.Singleton.CurrentStageData)
                {
                    selection = i;
                }
            }
            _stageSelection.Selection = selection;
            _menu.Focus = _stageSelection;
            // Tick only updates the flags when the selection reports a change, so the opening
            // selection is marked here.
            UpdateSelected();
        }

        public override void Uninit()
        {
            base.Uninit();

            foreach (MissionSelectItem item in _items)
            {
                item.Uninit();
            }
            _items.Clear();
            _stageSelection.Items.Clear();
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            if (_stageSelection.HasChanged)
            {
                UpdateSelected();
            }
        }

        private void UpdateSelected()
        {
            foreach (MissionSelectItem item in _items)
            {
                // At most one item is marked; none is when the selection holds no mission item.
                item.Selected = item == SelectedItem;
            }
        }

        public override bool Accept(bool mouseClick)
        {
            MissionSelectItem item = SelectedItem;
            // A locked stage is refused, and the map stays open.
            if (item == null || item.Locked)
            {
                return false;
            }

            // The stage is stored before switching, so the HUD's end-of-stage path and the map's
            // next Reset find it.
            GameInfo.Singleton.CurrentStageData = item.Stage;
            StageList.Singleton.SwitchToStage(item.Stage, true, true);
            return true;
        }

        public override bool Cancel()
        {
            ContextManager.Singleton.SwitchToContext(GameSettings.Singleton.GameContextMainMenu, 1.0f, Color.Black, false);
            return true;
        }
    }
}
