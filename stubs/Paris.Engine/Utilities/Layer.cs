// Stand-in for the game engine: a layer of objects (the game names it CombatLayer).
namespace Paris.Engine.Utilities
{
    public class Layer
    {
    }
}
