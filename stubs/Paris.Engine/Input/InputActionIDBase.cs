// Stand-in for the game engine: input settings data (input action id base), as its read-writer (InputActionIDBaseReadWriter.cs) stores it.
namespace Paris.Engine.Input
{
    public class InputActionIDBase : Paris.Engine.CollectionIDString
    {
    }
}
