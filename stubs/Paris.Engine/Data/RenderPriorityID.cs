// Stand-in for the game engine: names a render priority (only the fields its read-writer stores).
namespace Paris.Engine.Data
{
    public class RenderPriorityID : CollectionIDString
    {
    }
}
