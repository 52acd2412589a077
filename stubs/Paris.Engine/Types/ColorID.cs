// Stand-in for the game engine: color id, as its read-writer (ColorIDReadWriter.cs) stores it.
namespace Paris.Engine.Types
{
    public class ColorID : Paris.Engine.CollectionIDStringIndexed
    {
    }
}
