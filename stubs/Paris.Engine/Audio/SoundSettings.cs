// Stand-in for the game engine: the sound channels and how each sound plays (only the fields its read-writer stores).
using System.Collections.Generic;

namespace Paris.Engine.Audio
{
    public class SoundSettings
    {
        public List<SoundSettings.SoundChannel> Channels { get; set; } = new List<SoundSettings.SoundChannel>();

        public List<SoundSettings.SoundInfo> Sounds { get; set; } = new List<SoundSettings.SoundInfo>();

        /// <summary>A channel sounds play on, and how many at once.</summary>
        public class SoundChannel
        {
            public int MaxSounds { get; set; }

            public string Name { get; set; } = "";

            public SFXChannel.PlayRule PlayType { get; set; }

            public float Volume { get; set; }
        }

        /// <summary>How one sound plays: chance, cooldown and the channels it may use.</summary>
        public class SoundInfo
        {
            public float ChanceToPlay { get; set; }

            public float Cooldown { get; set; }

            public List<string> PlaybackChannels { get; set; } = new List<string>();

            public string SoundID { get; set; } = "";
        }
    }
}
