/*
 * Shows or hides the enemy and switches its shadow to match when the action starts. Read and Write
 * store IsVisible and then ApplyToShadow, in that order.
 */
using Microsoft.Xna.Framework;
using System.ComponentModel;
using System.IO;

namespace Paris.Game.Actor
{
    [DisplayName("Set Visibility")]
    public class SetVisibilitySpawnAction : SpawnAction
    {
        private bool _isVisible;
        /// <summary>
        /// Defaults to true, so new actions are labelled as including the shadow.
        /// </summary>
        private bool _applyToShadow = true;

        [Category("Specific")]
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }

            set
            {
                _isVisible = value;

                updateUIDisplay();
            }
        }

        [Category("Specific")]
        public bool ApplyToShadow
        {
            get
            {
                return _applyToShadow;
            }

            set
            {
                _applyToShadow = value;

                updateUIDisplay();
            }
        }

        public override string UIDisplay
        {
            get
            {
                return (IsVisible ? "Show" : "Hide") + " enemy" + (_applyToShadow ? " and its shadow" : "");
            }
        }

        public override void Start(Enemy owner)
        {
            owner.Visible = IsVisible;
            // The shadow is only turned on when the enemy has one; hiding always passes false.
            owner.ToggleShadow(IsVisible ? owner.HasShadow : false, false);
        }

        public override void Read(BinaryReader reader)
        {
            IsVisible = reader.ReadBoolean();
            ApplyToShadow = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(IsVisible);
            writer.Write(ApplyToShadow);
        }
    }
}
