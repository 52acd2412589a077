// Stand-in for the game engine: render priority id, as its read-writer (RenderPriorityIDReadWriter.cs) stores it.
namespace Paris.Engine.Data
{
    public class RenderPriorityID : Paris.Engine.CollectionIDString
    {
    }
}
