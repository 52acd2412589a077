// Stand-in for the game engine: names a sound event of the sound bank.
namespace Paris.Engine.Audio
{
    public class SoundID : CollectionIDStringIndexed
    {
        public SoundID()
        {
        }

        public SoundID(string id) : base(id)
        {
        }

        public override int Index { get { return AudioManagerBase.Singleton.GetSFXIDByName(ID); } }

        public int GetIndex()
        {
            return Index;
        }
    }
}
