using Paris.Engine.Messaging;

namespace Paris.Game.Actor
{
    /// <summary>
    /// The message kinds the actors send under their own names, as the int values of the game's
    /// and the engine's message kinds they stand for.
    /// </summary>
    public static class MessageTypes
    {
        /// <summary>A complex spawner's actor came into the scene.</summary>
        public const int ActorSpawned = (int)GameNetworkMessageType.ActorSpawned;

        /// <summary>A complex spawner finished its spawn behaviour.</summary>
        public const int SpawnerFinished = (int)GameNetworkMessageType.ComplexSpawnFinished;

        /// <summary>An actor of a spawn is spawning.</summary>
        public const int Spawning = (int)GameNetworkMessageType.ActorSpawned;

        /// <summary>Thanos makes one of his turrets the diagonal one.</summary>
        public const int MsgSetupDiagonal = (int)GameNetworkMessageType.ThanosTurretDiagonal;

        /// <summary>A diagonal Thanos turret was hit and shoots back.</summary>
        public const int MsgAttackReactionPushback = (int)GameNetworkMessageType.ThanosTurretHurt;

        /// <summary>A space mine was touched and is pushed away before it goes off.</summary>
        public const int MsgBombIsTouched = (int)GameNetworkMessageType.TrapTriggered;

        /// <summary>A player started its special: it joins the team special pool.</summary>
        public const int SpecialRequest = MessageType.PlayerSpecialActivated;

        /// <summary>A player ready for a team-up asks the host to execute the team special.</summary>
        public const int SpecialRequestTeamUpBonus = MessageType.PlayerSpecialExecute;
    }
}
