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

            PlaySound(id, playerID);
        }

        /// <summary>Plays the sound of the bank at this index (see GetSFXIDByName); nothing for an unknown index.</summary>
        public void PlaySound(int id, int playerID = -1)
        {
            if (id < 0 || id >= _sfxNames.Count)
                return;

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

        /// <summary>Whether the sound still plays: silent sounds last 0 s, so none outlasts its start.</summary>
        public bool IsSoundPlaying(SoundID sound)
        {
            return sound != null && _playing.Exists(instance => instance.Name == sound.ID && instance.Duration > 0f);
        }

        /// <summary>The name of the music track playing (empty for none). Tracks are silent here.</summary>
        public string CurrentMusicName { get; private set; } = "";

        public void PlayMusic(string name, bool loop = true, bool restartIfPlaying = false, float volume = 1f)
        {
            CurrentMusicName = name ?? "";
        }

        public void StopMusic(float fadeDuration = 0f)
        {
            CurrentMusicName = "";
        }

        /// <summary>How far the music track has played, from 0 to 1; silent tracks stay at their start.</summary>
        public float GetMusicTimelineNormalized()
        {
            return 0f;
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
