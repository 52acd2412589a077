// Stand-in for the game engine: the network side of a player (its machine's identity).
namespace Paris.Engine.Networking
{
    public class NetworkPlayerInfo
    {
        public string DisplayName { get; set; } = "";

        public bool IsLocal { get; set; }

        public float LastPlayerUpdate { get; set; }

        public ulong UniqueID { get; set; }

        public ulong GetUniqueID()
        {
            return UniqueID;
        }
    }
}
