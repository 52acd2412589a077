/*
 * Shows or hides the enemy's shadow when the action starts, without touching the enemy's own
 * visibility. The flag is stored as one boolean.
 */
using System.ComponentModel;
using System.IO;

namespace Paris.Game.Actor
{
    [DisplayName("Set Shadow Visibility")]
    public class SetShadowVisibilitySpawnAction : SpawnAction
    {
        private bool _isVisible;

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

        public override string UIDisplay
        {
            get
            {
                return (IsVisible ? "Show" : "Hide") + " shadow";
            }
        }

        public override void Start(Enemy owner)
        {
            // Showing only turns the shadow on if the enemy has one, since HasShadow is passed;
            // hiding always passes false.
            owner.ToggleShadow(IsVisible ? owner.HasShadow : false, true);
        }

        public override void Read(BinaryReader reader)
        {
            IsVisible = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(IsVisible);
        }
    }
}
