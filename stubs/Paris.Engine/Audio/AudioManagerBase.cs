// Stand-in for the game engine: the audio manager. There is no sound device: every sound is silent.
// Its sound bank is learnt from the sounds asked for, so each played sound still goes through its
// sound event instance.
using System;
using System.Collections.Generic;

namespace Paris.Engine.Audio
{
    public class AudioManagerBase
    {
        private static AudioManagerBase _singleton;

        protected readonly List<string> _sfxNames = new List<string>();
        protected readonly List<bool> _sfxPausedOnStart = new List<bool>();
        private readonly List<SoundEventInstance> _playing = new List<SoundEventInstance>();

        public static AudioManagerBase Singleton { get { return _singleton ?? (_singleton = new AudioManager()); } }

        public bool IsInitialized { get; private set; }

        public virtual void Init()
        {
            IsInitialized = true;
        }

        public int GetSFXIDByName(string name)
        {
            return _sfxNames.IndexOf(name);
        }

        public void PlaySound(SoundID sound, int playerID = -1)
        {
            if (sound == null || sound.IsEmpty)
                return;

            int id = GetSFXIDByName(sound.ID);
            if (id < 0)
            {
                id = _sfxNames.Count;
                _sfxNames.Add(sound.ID);
                _sfxPausedOnStart.Add(false);
            }

            SoundEventInstance instance = CreateSoundEvent(id);
            instance.Init();
            _playing.Add(instance);
            if (!_sfxPausedOnStart[id])
                instance.Play();
        }

        public void StopSound(SoundID sound, bool immediate)
        {
            _playing.RemoveAll(instance => instance.Name == sound.ID);
        }

        protected virtual SoundEventInstance CreateSoundEvent(int soundEventID)
        {
            return new SoundEventInstance(soundEventID);
        }

        internal string GetName(int soundEventID)
        {
            return _sfxNames[soundEventID];
        }
    }
}
