// Stand-in for the game engine: one entry of the input action set list (only the fields its read-writer stores).
namespace Paris.Engine.Input
{
    public class InputActionSetListItem
    {
        public string Path { get; set; } = "";
    }
}
