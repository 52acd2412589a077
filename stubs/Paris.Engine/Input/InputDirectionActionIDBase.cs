// Stand-in for the game engine: the base of the IDs of direction input actions (only the fields its read-writer stores).
namespace Paris.Engine.Input
{
    public class InputDirectionActionIDBase : CollectionIDString
    {
    }
}
