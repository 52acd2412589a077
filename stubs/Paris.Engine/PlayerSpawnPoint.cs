// Stand-in for the game engine: player spawn point, as its read-writer (PlayerSpawnPointReadWriter.cs) stores it.
namespace Paris.Engine
{
    public class PlayerSpawnPoint : Paris.Engine.GameObject2d
    {
    }
}
