// Stand-in for the game engine: whether a saved item is locked, unlocked, or as the game data sets it.
namespace Paris.Engine.Save
{
    public enum LockState : byte
    {
        Default,
        Locked,
        Unlocked
    }
}
