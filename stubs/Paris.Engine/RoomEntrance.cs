// Stand-in for the game engine: where players enter a scene (only the fields its read-writer stores).
namespace Paris.Engine
{
    public class RoomEntrance : GameObject2d
    {
    }
}
