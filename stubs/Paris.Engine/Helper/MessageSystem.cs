// Stand-in for the game engine: delivers messages to the context manager, which hands them to the running context.
using Paris.Engine.Context;
using Paris.Engine.Messaging;

namespace Paris.Engine.Helper
{
    public class MessageSystem
    {
        public static MessageSystem Singleton { get; } = new MessageSystem();

        public void SendMessage(ParisObject sender, int messageType, MessageExtraInfo param = null)
        {
            ContextManager.Singleton?.ProcessMessage(sender, messageType, param);
        }
    }
}
