// Stand-in for the game engine: message kinds common to spawning objects (sent and switched on as
// ints), kept clear of the other kinds (see Paris.Engine.Messaging.MessageType and Messages).
namespace Paris.Engine.Data
{
    public enum CommonMessages
    {
        Spawn = 151,
        PreSpawnSetup = 152,
        GameObjectGroupSetup = 153,
        DroneAlert = 154,
        PlayWarningSFX = 155
    }
}
