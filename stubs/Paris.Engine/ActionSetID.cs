// Stand-in for the game engine: names a set of input actions (only the fields its read-writer stores).
namespace Paris.Engine
{
    public class ActionSetID : CollectionIDStringIndexed
    {
    }
}
