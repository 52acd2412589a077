// Stand-in for the game engine: how strongly a controller vibrates.
namespace Paris.Engine.Input
{
    public enum RumbleLevel
    {
        Off,
        Light,
        Normal,
        Level3,
        Medium
    }
}
