// Stand-in for the game engine: room entrance, as its read-writer (RoomEntranceReadWriter.cs) stores it.
namespace Paris.Engine
{
    public class RoomEntrance : Paris.Engine.GameObject2d
    {
    }
}
