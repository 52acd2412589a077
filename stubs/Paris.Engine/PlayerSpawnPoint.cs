// Stand-in for the game engine: where a player appears in a scene (only the fields its read-writer stores).
namespace Paris.Engine
{
    public class PlayerSpawnPoint : GameObject2d
    {
    }
}
