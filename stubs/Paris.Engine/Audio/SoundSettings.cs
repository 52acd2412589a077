// Stand-in for the game engine: sound settings, as its read-writer (Serializers.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Audio
{
    public class SoundSettings
    {
        public List<Paris.Engine.Audio.SoundSettings.SoundChannel> Channels { get; set; } = new List<Paris.Engine.Audio.SoundSettings.SoundChannel>();

        public List<Paris.Engine.Audio.SoundSettings.SoundInfo> Sounds { get; set; } = new List<Paris.Engine.Audio.SoundSettings.SoundInfo>();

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
