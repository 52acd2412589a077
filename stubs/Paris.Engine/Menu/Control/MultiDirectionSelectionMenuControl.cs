// Stand-in for the game engine: entries laid out on a plane; a direction moves the selection to the
// nearest entry that way, no farther than MaxMoveDistance. A change of selection is seen
// (HasChanged) for one tick: the control's next tick.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class MultiDirectionSelectionMenuControl : MenuObject
    {
        private int _selection;
        private bool _changePending;

        public List<SelectionItem> Items { get; } = new List<SelectionItem>();

        public float MaxMoveDistance { get; set; } = float.MaxValue;

        public int Selection
        {
            get { return _selection; }
            set
            {
                if (_selection != value)
                    _changePending = true;
                _selection = value;
            }
        }

        public SelectionItem SelectedItem
        {
            get { return _selection >= 0 && _selection < Items.Count ? Items[_selection] : null; }
        }

        /// <summary>True for the tick after the selection changed.</summary>
        public bool HasChanged { get; private set; }

        public override void PressedUp()
        {
            Move(new Vector2(0, -1));
        }

        public override void PressedDown()
        {
            Move(new Vector2(0, 1));
        }

        public override void PressedLeft()
        {
            Move(new Vector2(-1, 0));
        }

        public override void PressedRight()
        {
            Move(new Vector2(1, 0));
        }

        private void Move(Vector2 direction)
        {
            SelectionItem current = SelectedItem;
            if (current == null)
                return;

            int best = -1;
            float bestDistance = float.MaxValue;
            for (int i = 0; i < Items.Count; i++)
            {
                if (i == _selection || Items[i].Hidden)
                    continue;
                Vector2 delta = Items[i].Position2D - current.Position2D;
                float distance = delta.Length();
                if (Vector2.Dot(delta, direction) <= 0 || distance > MaxMoveDistance)
                    continue;
                if (distance < bestDistance)
                {
                    best = i;
                    bestDistance = distance;
                }
            }
            if (best >= 0)
                Selection = best;
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            HasChanged = _changePending;
            _changePending = false;
        }
    }
}
