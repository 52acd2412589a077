// Stand-in for the game engine: whether an object can be pushed back by others.
namespace Paris.Engine.Data
{
    public class Pushback
    {
        public bool CanBePushedBack { get; set; } = true;
    }
}
