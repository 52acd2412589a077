// Stand-in for the game engine: names an audio parameter (only the fields its read-writer stores).
namespace Paris.Engine.Audio
{
    public class AudioParameterID : CollectionIDStringIndexed
    {
    }
}
