// Stand-in for the game engine: the filters the screen can be shown through.
namespace Paris.Engine.Graphics.Shaders
{
    public enum DisplayFilter
    {
        None,
        CRT,
        CRTWarp
    }
}
