// Stand-in for the game engine: one player of the game, local or remote, with its save.
using Paris.Engine.Menu.Control;
using Paris.Engine.Networking;
using Paris.Engine.Save;

namespace Paris.Engine.Player
{
    public class PlayerInfo : ParisObject
    {
        public bool IsLocalPlayer { get; set; }

        public PlayerSave Save { get; set; }

        /// <summary>The controller the player plays with (null for none).</summary>
        public BaseController Controller { get; set; }

        /// <summary>The player's machine on the network (null for none).</summary>
        public NetworkPlayerInfo NetInfo { get; set; }

        /// <summary>Whether the player plays on another machine.</summary>
        public bool IsNetworkPlayer { get { return NetInfo != null && !NetInfo.IsLocal; } }

        /// <summary>The player's number, from 0.</summary>
        public byte PlayerID { get; set; }

        /// <summary>Whether the player's game was started; then each stage only starts a level.</summary>
        public bool StartedGame { get; protected set; }

        public virtual void StartGame()
        {
            StartedGame = true;
        }

        public virtual void StartLevel()
        {
        }
    }
}
