/*
 * Holds the spawn sequence until the sequence player's timer reaches Duration. The duration is
 * stored as one float.
 */
using Microsoft.Xna.Framework;
using System.ComponentModel;
using System.IO;

namespace Paris.Game.Actor
{
    [DisplayName("Wait Time")]
    public class WaitTimeSpawnAction : SpawnAction
    {
        private float _duration;

        [Category("Specific")]
        public float Duration
        {
            // The setter refreshes the editor label, and Read goes through it as well.
            get { return _duration; }
            set
            {
                _duration = value;

                updateUIDisplay();
            }
        }

        public override void Start(Enemy owner)
        {
        }

        public override bool IsDone(SpawnSequencePlayer player)
        {
            // Polled by the sequence player. With Duration 1.5, the action ends on the first check
            // where Timer is 1.5 or more.
            return player.Timer >= Duration;
        }

        public override string UIDisplay
        {
            get
            {
                return "Wait " + Duration + " seconds";
            }
        }

        public override void Read(BinaryReader reader)
        {
            Duration = reader.ReadSingle();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Duration);
        }
    }
}
