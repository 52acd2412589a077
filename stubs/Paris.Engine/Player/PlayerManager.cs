// Stand-in for the game engine: the players of the game.
using System.Collections.Generic;

namespace Paris.Engine.Player
{
    public class PlayerManager : ParisObject
    {
        public static PlayerManager Singleton { get; } = new PlayerManager();

        public List<PlayerInfo> Players { get; } = new List<PlayerInfo>();

        /// <summary>The player who plays on this machine and hosts the game: the first local one.</summary>
        public PlayerInfo LocalHostPlayer { get { return Players.Find(player => player.IsLocalPlayer); } }

        public PlayerInfo GetLocalHost()
        {
            return LocalHostPlayer;
        }

        /// <summary>The player of that ID, or null when there is none.</summary>
        public PlayerInfo GetPlayerByID(int playerID)
        {
            return Players.Find(player => player.PlayerID == playerID);
        }
    }
}
