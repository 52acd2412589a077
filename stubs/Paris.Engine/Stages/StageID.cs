// Stand-in for the game engine: stage id, as its read-writer (StageIDReadWriter.cs) stores it.
namespace Paris.Engine.Stages
{
    public class StageID : Paris.Engine.CollectionIDStringIndexed
    {
    }
}
