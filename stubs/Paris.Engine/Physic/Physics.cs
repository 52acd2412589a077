// Stand-in for the game engine: the physics settings (the game names it through an alias).
namespace Paris.Engine.Physic
{
    public class Physics
    {
    }
}
