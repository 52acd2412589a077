// Stand-in for the game engine: the network manager. There is no network here: this machine hosts
// the game alone, is connected to no one, and packets written go nowhere.
namespace Paris.Engine.Networking
{
    public class NetworkManagerBase
    {
        public static NetworkManagerBase Singleton { get; } = new NetworkManagerBase();

        /// <summary>This machine runs the game (it is its own host).</summary>
        public bool IsHost { get { return true; } }

        public bool IsConnected { get { return false; } }

        /// <summary>The hosting machine's player: this one.</summary>
        public NetworkPlayerInfo Host { get; } = new NetworkPlayerInfo { IsLocal = true };

        public PacketManager PacketMan { get; } = new PacketManager();
    }
}
