// Stand-in for the game engine: a direction input action that can be recorded (only the fields its read-writer stores).
namespace Paris.Engine.Input
{
    public class RecordableInputDirectionAction : InputDirectionAction
    {
    }
}
