// Stand-in for the game engine: the device an input comes from (stored as its number; no caller names a value).
namespace Paris.Engine.Input
{
    public enum InputSource
    {
    }
}
