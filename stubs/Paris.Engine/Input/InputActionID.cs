// Stand-in for the game engine: names an input action (only the fields its read-writer stores).
namespace Paris.Engine.Input
{
    public class InputActionID : InputActionIDBase
    {
    }
}
