// Stand-in for the game engine: the kind of an input action (stored as its number; no caller names a value).
namespace Paris.Engine.Input
{
    public enum ActionType
    {
    }
}
