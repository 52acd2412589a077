// Stand-in for the game engine: names a music track. The music is content that is not here, so no
// track is in the collection (Index -1).
namespace Paris.Engine.Audio
{
    public class MusicID : CollectionIDStringIndexed
    {
        public MusicID()
        {
        }

        public MusicID(string id) : base(id)
        {
        }
    }
}
