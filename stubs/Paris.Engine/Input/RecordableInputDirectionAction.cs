// Stand-in for the game engine: input settings data (recordable input direction action), as its read-writer (RecordableInputDirectionActionReadWriter.cs) stores it.
namespace Paris.Engine.Input
{
    public class RecordableInputDirectionAction : Paris.Engine.Input.InputDirectionAction
    {
    }
}
