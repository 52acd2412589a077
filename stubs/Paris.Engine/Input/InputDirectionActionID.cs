// Stand-in for the game engine: input settings data (input direction action id), as its read-writer (InputDirectionActionIDReadWriter.cs) stores it.
namespace Paris.Engine.Input
{
    public class InputDirectionActionID : Paris.Engine.Input.InputDirectionActionIDBase
    {
    }
}
