// Stand-in for the game engine: input settings data (recordable held input action), as its read-writer (RecordableHeldInputActionReadWriter.cs) stores it.
namespace Paris.Engine.Input
{
    public class RecordableHeldInputAction : Paris.Engine.Input.HeldInputAction
    {
    }
}
