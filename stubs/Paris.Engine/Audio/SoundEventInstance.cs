// Stand-in for the game engine: one playing sound event. Silent: its duration is 0.
namespace Paris.Engine.Audio
{
    public class SoundEventInstance
    {
        public SoundEventInstance(int soundEventID)
        {
            SoundEventID = soundEventID;
        }

        public int SoundEventID { get; private set; }

        public string Name { get { return AudioManagerBase.Singleton.GetName(SoundEventID); } }

        public float Duration { get { return 0f; } }

        public virtual void Init()
        {
        }

        public void Play()
        {
            OnPlay();
        }

        protected virtual void OnPlay()
        {
        }
    }
}
