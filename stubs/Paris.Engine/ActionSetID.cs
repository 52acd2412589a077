// Stand-in for the game engine: action set id, as its read-writer (ActionSetIDReadWriter.cs) stores it.
namespace Paris.Engine
{
    public class ActionSetID : Paris.Engine.CollectionIDStringIndexed
    {
    }
}
