/*
 * Plays a named animation on the enemy when the action starts. The name is stored as one string by
 * Read and Write.
 */
using Microsoft.Xna.Framework;
using System.ComponentModel;
using System.IO;

namespace Paris.Game.Actor
{
    [DisplayName("Animation Play")]
    public class PlayAnimationSpawnAction : SpawnAction
    {
        /// <summary>
        /// Changing Anim through the property calls updateUIDisplay, so the editor label follows
        /// the new name.
        /// </summary>
        private string _anim;

        [Category("Specific")]
        public string Anim
        {
            get
            {
                return _anim;
            }

            set
            {
                _anim = value;

                updateUIDisplay();
            }
        }

        public override string UIDisplay
        {
            get
            {
                return "Play animation '" + Anim + "'";
            }
        }

        public override void Start(Enemy owner)
        {
            owner.PlayAnimation(Anim, false, 1);
        }

        public override void Read(BinaryReader reader)
        {
            // Reads the string through the Anim property, so loading also refreshes the label.
            Anim = reader.ReadString();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Anim);
        }
    }
}
