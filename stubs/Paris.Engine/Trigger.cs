// Stand-in for the game engine: a zone of a scene that acts when entered (room exits, sound and dialog triggers).
using Paris.Engine.Gameplay;

namespace Paris.Engine
{
    public class Trigger : Trigger3D
    {
    }
}
