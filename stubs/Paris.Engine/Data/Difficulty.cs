// Stand-in for the game engine: the game's difficulty settings.
namespace Paris.Engine.Data
{
    public enum Difficulty
    {
        Easy,
        Normal,
        Hard
    }
}
