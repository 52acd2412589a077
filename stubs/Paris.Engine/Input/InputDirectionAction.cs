// Stand-in for the game engine: an input action made of directions (only the fields its read-writer stores).
namespace Paris.Engine.Input
{
    public class InputDirectionAction : BaseInputAction
    {
        public string[] Actions { get; set; } = new string[0];
    }
}
