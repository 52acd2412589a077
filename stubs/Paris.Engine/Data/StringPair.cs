// Stand-in for the game engine: two strings kept together.
namespace Paris.Engine.Data
{
    public class StringPair
    {
        public string StringA { get; set; }

        public string StringB { get; set; }
    }
}
