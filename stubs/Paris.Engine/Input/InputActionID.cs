// Stand-in for the game engine: input settings data (input action id), as its read-writer (InputActionIDReadWriter.cs) stores it.
namespace Paris.Engine.Input
{
    public class InputActionID : Paris.Engine.Input.InputActionIDBase
    {
    }
}
