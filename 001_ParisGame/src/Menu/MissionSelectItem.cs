/*
 * Models one stage node on a mission-select map, linked to neighbouring nodes through the
 * NextStages and PreviousStages lists. Each write to Locked or Selected re-picks the node's
 * animation at once. Setup reads lock and completion from a save, and Uninit drops the stage and
 * empties both neighbour lists.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine.Menu.Control;
using Paris.Engine.Stages;
using Paris.Game.Menu;

namespace Paris.Game.Menu
{
    public class MissionSelectItem : SelectionItem
    {
        public Rectangle SelectionZone { get; private set; } = Rectangle.Empty;
        public List<MissionSelectItem> NextStages { get; set; } = new List<MissionSelectItem>();
        public List<MissionSelectItem> PreviousStages { get; set; } = new List<MissionSelectItem>();

        private AnimatedObjectControl _anim;
        private bool _locked;
        private bool _selected;

        public MissionSelectItem(StageData stage, AnimatedObjectControl anim)
        {
            _anim = anim;
            Stage = stage;
            // The zone is read from the animated control only here, so later changes to the
            // control do not change SelectionZone.
            SelectionZone = _anim.GetSelectionZone();
        }

        public StageData Stage { get; private set; }

        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;
                UpdateAnim();
            }
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                UpdateAnim();
            }
        }

        public bool IsCompleted { get; set; }

        public Vector3 Position
        {
            get { return _anim.Position; }
        }

        private void UpdateAnim()
        {
            // Selected outranks Locked, so a selected locked node still plays "Nodeactive". With
            // neither flag set, the node plays "Nodeunlocked".
            string animName = "Nodeunlocked";

            if (Selected)
            {
                animName = "Nodeactive";
            }
            else if (Locked)
            {
                animName = "Nodelocked";
            }

            _anim.StartAnim.ID = animName;
            _anim.Animator.CurrentAnimationName = animName;
        }

        public void Uninit()
        {
            Stage = null;
            NextStages.Clear();
            PreviousStages.Clear();
        }

        public void Setup(SaveGame save)
        {
            // The stage with index 0 is open and completed whatever the save holds, and this holds
            // even when save is null.
            if (Stage.Index == 0)
            {
                IsCompleted = true;
                Locked = false;
                return;
            }

            // With no save, every other stage is locked and not completed. With a save, the lock
            // comes from a query on the stage object and completion from a query on its ID.
            if (save != null)
            {
                Locked = !save.IsStageUnlocked(Stage);
                IsCompleted = save.IsStageCompleted(Stage.ID);
            }
            else
            {
                Locked = true;
                IsCompleted = false;
            }
        }
    }
}
