// Stand-in for the game engine: input settings data (recordable input action), as its read-writer (RecordableInputActionReadWriter.cs) stores it.
namespace Paris.Engine.Input
{
    public class RecordableInputAction : Paris.Engine.Input.InputAction
    {
    }
}
