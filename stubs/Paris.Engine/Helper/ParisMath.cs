// Stand-in for the game engine: math helpers.
namespace Paris.Engine.Helper
{
    public static class ParisMath
    {
        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }
}
