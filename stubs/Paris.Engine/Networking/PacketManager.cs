// Stand-in for the game engine: writes packets to the other machines. There are none: nothing is sent.
namespace Paris.Engine.Networking
{
    public class PacketManager
    {
        public void Write(byte packetType, object payload, bool reliable = false, object target = null)
        {
        }
    }
}
