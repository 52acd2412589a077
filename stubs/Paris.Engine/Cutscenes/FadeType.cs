// Stand-in for the game engine: the direction of a cutscene fade (stored as its number; no caller names a value).
namespace Paris.Engine.Cutscenes
{
    public enum FadeType
    {
    }
}
