// Stand-in for the game engine: an input action that repeats while held (only the fields its read-writer stores).
namespace Paris.Engine.Input
{
    public class HeldInputAction : InputAction
    {
        public float InitialDelay { get; set; }

        public float RepeatDelay { get; set; }
    }
}
