// Stand-in for the game engine: names a direction input action (only the fields its read-writer stores).
namespace Paris.Engine.Input
{
    public class InputDirectionActionID : InputDirectionActionIDBase
    {
    }
}
