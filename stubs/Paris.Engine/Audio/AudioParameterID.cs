// Stand-in for the game engine: audio parameter id, as its read-writer (AudioParameterIDReadWriter.cs) stores it.
namespace Paris.Engine.Audio
{
    public class AudioParameterID : Paris.Engine.CollectionIDStringIndexed
    {
    }
}
