// Stand-in for the game engine: input settings data (input direction action id base), as its read-writer (InputDirectionActionIDBaseReadWriter.cs) stores it.
namespace Paris.Engine.Input
{
    public class InputDirectionActionIDBase : Paris.Engine.CollectionIDString
    {
    }
}
