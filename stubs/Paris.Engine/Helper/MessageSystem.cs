// Stand-in for the game engine: delivers messages. A message goes at once to every object linked to
// its kind (LinkMessage) and to the context manager, which hands it to the running context;
// SendMessageTo hands it to one receiver only. There is no network here: what is also meant for the
// other players' machines is only delivered on this one.
// Feed used by the engine's own objects (not called by the game): LinkMessage/UnlinkMessage/UnlinkAll
// register a receiver for a kind of message (ParisObject.LinkMessage goes through them); UnlinkEverything,
// at the engine's start, leaves none.
// A kind may be given as an int, a uint or an enum value (its number).
using System;
using System.Collections.Generic;
using Paris.Engine.Context;
using Paris.Engine.Messaging;

namespace Paris.Engine.Helper
{
    public class MessageSystem
    {
        private readonly Dictionary<int, List<ParisObject>> _receivers = new Dictionary<int, List<ParisObject>>();

        public static MessageSystem Singleton { get; } = new MessageSystem();

        public void SendMessage(ParisObject sender, int messageType, MessageExtraInfo param = null, bool sendOverNetwork = false, bool reliable = false)
        {
            List<ParisObject> receivers;
            if (_receivers.TryGetValue(messageType, out receivers))
            {
                foreach (ParisObject receiver in receivers.ToArray())
                    receiver.ProcessMessage(sender, messageType, param);
            }

            ContextManager.Singleton?.ProcessMessage(sender, messageType, param);
        }

        public void SendMessage(ParisObject sender, uint messageType, MessageExtraInfo param = null, bool sendOverNetwork = false, bool reliable = false)
        {
            SendMessage(sender, (int)messageType, param, sendOverNetwork, reliable);
        }

        public void SendMessage(ParisObject sender, Enum messageType, MessageExtraInfo param = null, bool sendOverNetwork = false, bool reliable = false)
        {
            SendMessage(sender, Convert.ToInt32(messageType), param, sendOverNetwork, reliable);
        }

        public void SendMessageTo(ParisObject sender, ParisObject receiver, int messageType, MessageExtraInfo param = null, bool sendOverNetwork = false)
        {
            receiver?.ProcessMessage(sender, messageType, param);
        }

        public void LinkMessage(ParisObject receiver, int messageType)
        {
            List<ParisObject> receivers;
            if (!_receivers.TryGetValue(messageType, out receivers))
                _receivers[messageType] = receivers = new List<ParisObject>();
            if (!receivers.Contains(receiver))
                receivers.Add(receiver);
        }

        public void UnlinkMessage(ParisObject receiver, int messageType)
        {
            List<ParisObject> receivers;
            if (_receivers.TryGetValue(messageType, out receivers))
                receivers.Remove(receiver);
        }

        public void UnlinkAll(ParisObject receiver)
        {
            foreach (List<ParisObject> receivers in _receivers.Values)
                receivers.Remove(receiver);
        }

        /// <summary>No object receives any kind of message any more (the engine starts so).</summary>
        public void UnlinkEverything()
        {
            _receivers.Clear();
        }
    }
}
