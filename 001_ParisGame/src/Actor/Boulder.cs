using Microsoft.Xna.Framework;
using Paris.Engine.Audio;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A rolling boulder known only from its data: its movement, gravity and sounds.
    /// </summary>
    public class Boulder : Hazard
    {
        #region Fields

        public bool IgnorePlayfieldCollisions { get; set; }
        public float MovementAcceleration { get; set; }
        public Vector2 MovementDir { get; set; }
        public float MovementSpeed { get; set; }
        public SoundID RollSoundLoop { get; set; } = new SoundID();
        public bool RollSoundRequireOnGround { get; set; }
        public SoundID SpawnSound { get; set; } = new SoundID();
        public bool UseGravity { get; set; }

        #endregion
    }
}
