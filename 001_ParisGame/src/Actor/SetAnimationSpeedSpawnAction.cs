/*
 * Sets the enemy's animation playback speed when the action starts. The value is stored as one
 * float by Read and Write.
 */
using Microsoft.Xna.Framework;
using System.ComponentModel;
using System.IO;

namespace Paris.Game.Actor
{
    [DisplayName("Animation Speed")]
    public class SetAnimationSpeedSpawnAction : SpawnAction
    {
        /// <summary>
        /// Setting Speed through the property refreshes the editor label. Read goes through it as
        /// well, so loaded values update the label.
        /// </summary>
        private float _speed;

        [Category("Specific")]
        public float Speed
        {
            get
            {
                return _speed;
            }

            set
            {
                _speed = value;

                updateUIDisplay();
            }
        }

        public override string UIDisplay
        {
            get
            {
                return "Set animation speed to '" + Speed + "'";
            }
        }

        public override void Start(Enemy owner)
        {
            owner.AnimationSpeed = Speed;
        }

        public override void Read(BinaryReader reader)
        {
            Speed = reader.ReadSingle();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Speed);
        }
    }
}
