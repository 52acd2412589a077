// Stand-in for the game engine: a list of entries, one of them selected, moved through with the
// controller while the control has the menu's focus. A change of selection is seen (HasChanged)
// for one tick: the control's next tick.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class SelectionMenuControl : MenuObject
    {
        private int _selection;
        private bool _changePending;

        public List<SelectionItem> Items { get; } = new List<SelectionItem>();

        public int Selection
        {
            get { return _selection; }
            set
            {
                if (_selection != value)
                    _changePending = true;
                _selection = value;
                KeepSelectionInView();
            }
        }

        public SelectionItem SelectedItem
        {
            get { return _selection >= 0 && _selection < Items.Count ? Items[_selection] : null; }
        }

        /// <summary>True for the tick after the selection changed.</summary>
        public bool HasChanged { get; private set; }

        public bool ShowSelection { get; set; }

        public int MaxShownItems { get; set; } = int.MaxValue;

        /// <summary>The index of the first entry shown.</summary>
        public int BasePosition { get; private set; }

        /// <summary>The step from one entry's position to the next.</summary>
        public Vector2 Offset { get; set; }

        public void Add(SelectionItem item)
        {
            Items.Add(item);
        }

        public void Clear()
        {
            Items.Clear();
            _selection = 0;
            BasePosition = 0;
        }

        /// <summary>Selects the first entry that can be selected.</summary>
        public void ResetSelection()
        {
            BasePosition = 0;
            Selection = NextSelectable(-1, 1);
        }

        /// <summary>
        /// Places the shown entries one Offset apart from the control's position; a selection on a
        /// hidden entry moves on to the next entry that can be selected.
        /// </summary>
        public void RefreshPositioning()
        {
            if (SelectedItem != null && SelectedItem.Hidden)
            {
                int next = NextSelectable(_selection, 1);
                if (next >= 0)
                    Selection = next;
            }

            Vector2 pos = Position2D;
            for (int i = BasePosition; i < Items.Count && i - BasePosition < MaxShownItems; i++)
            {
                if (Items[i].Hidden)
                    continue;
                Items[i].Position2D = pos;
                pos += Offset;
            }
        }

        public override void PressedUp()
        {
            Move(-1);
        }

        public override void PressedDown()
        {
            Move(1);
        }

        public override void PressedLeft()
        {
            Move(-1);
        }

        public override void PressedRight()
        {
            Move(1);
        }

        private void Move(int step)
        {
            int next = NextSelectable(_selection, step);
            if (next >= 0)
                Selection = next;
        }

        /// <summary>The next entry from <paramref name="from"/> that is not hidden, or -1.</summary>
        private int NextSelectable(int from, int step)
        {
            for (int n = 1; n <= Items.Count; n++)
            {
                int i = from + step * n;
                if (i < 0 || i >= Items.Count)
                    return -1;
                if (!Items[i].Hidden)
                    return i;
            }
            return -1;
        }

        private void KeepSelectionInView()
        {
            if (_selection < BasePosition)
                BasePosition = _selection;
            else if (MaxShownItems != int.MaxValue && _selection >= BasePosition + MaxShownItems)
                BasePosition = _selection - MaxShownItems + 1;
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            HasChanged = _changePending;
            _changePending = false;
        }

        public Paris.Engine.Graphics.Renderer.Alignment Alignment { get; set; }

        public bool AllowSelectingDisabled { get; set; }

        public Vector2 ArrowOffset { get; set; }

        public bool CanSelectionLoop { get; set; }

        public Paris.Engine.Menu.TextCase Case { get; set; }

        public Paris.Engine.Audio.SoundID ConfirmSound { get; set; }

        public string CursorAnim { get; set; } = "";

        public Paris.Engine.Graphics.Animations.AnimationID CursorAnimID { get; set; }

        public Color CursorColor { get; set; }

        public bool CursorDrawnOver { get; set; }

        public bool CursorIsConfirmButton { get; set; }

        public Vector2 CursorOffset { get; set; }

        public bool DropdownMode { get; set; }

        public Paris.Engine.Audio.SoundID MoveSound { get; set; }

        public string OffCursorAnim { get; set; } = "";

        public Paris.Engine.Graphics.Animations.AnimationID OffCursorAnimID { get; set; }

        public Color OffCursorColor { get; set; }

        public Vector2 OffCursorOffset { get; set; }

        public bool PlayConfirmSound { get; set; }

        public bool RenderAsActiveWhenNotInFocus { get; set; }

        public string ScrollArrowAnimationPath { get; set; } = "";

        public string ScrollArrowPath { get; set; } = "";

        public Paris.Engine.Graphics.Animations.AnimationID ScrollDownAnimID { get; set; }

        public string ScrollThumbPath { get; set; } = "";

        public float ScrollThumbVerticalSizeOffset { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID ScrollUpAnimID { get; set; }

        public bool UseIndividualItemAlignement { get; set; }
    }
}
