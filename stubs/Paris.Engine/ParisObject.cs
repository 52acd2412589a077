// Stand-in for the game engine: the base of engine objects that send and receive messages.
using Paris.Engine.Helper;
using Paris.Engine.Messaging;

namespace Paris.Engine
{
    public class ParisObject
    {
        public virtual void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
        }

        public void SendMessage(ParisObject sender, int messageType, MessageExtraInfo param = null)
        {
            MessageSystem.Singleton.SendMessage(sender, messageType, param);
        }
    }
}
