// Stand-in for the game engine: an object that has a physics body.
using Paris.Engine.Physic;

namespace Paris.Engine
{
    public interface IObjectWithBodyComponent
    {
        PhysicsBodyComponent BodyComponent { get; }
    }
}
