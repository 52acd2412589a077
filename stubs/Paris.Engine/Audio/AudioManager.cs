// Stand-in for the game engine: the audio manager with its sound bank settings (see AudioManagerBase).
using System;

namespace Paris.Engine.Audio
{
    public class AudioManager : AudioManagerBase
    {
        /// <summary>The class made for each played sound event; it takes the event's ID in its constructor.</summary>
        public Type SoundEventType { get; set; } = typeof(SoundEventInstance);

        public int GetSFXCount()
        {
            return _sfxNames.Count;
        }

        public string GetSFXName(int index)
        {
            return _sfxNames[index];
        }

        public void SetSFXPausedOnStart(int index, bool paused)
        {
            _sfxPausedOnStart[index] = paused;
        }

        protected override SoundEventInstance CreateSoundEvent(int soundEventID)
        {
            return (SoundEventInstance)Activator.CreateInstance(SoundEventType, soundEventID);
        }
    }
}
