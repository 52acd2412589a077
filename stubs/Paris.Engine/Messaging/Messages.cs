// Stand-in for the game engine: message kinds of the engine's spawning actors (linked, sent and
// switched on as ints), kept clear of the other kinds (see MessageType).
namespace Paris.Engine.Messaging
{
    public static class Messages
    {
        public const int SpawnActor = 148;
        public const int SpawnActorFalling = 149;
        public const int EnemyDefeated = 150;
        // A character's grab and throw (Player sends them; kept clear of CommonMessages' 151..155).
        public const int CharacterThrown = 156;
        public const int GrabReactionEnd = 157;
    }
}
