// Stand-in for the game engine: the base of engine objects that send and receive messages.
using System;
using System.IO;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;

namespace Paris.Engine
{
    public class ParisObject
    {
        /// <summary>Per-instance properties set in the editor, as text.</summary>
        public string InstanceProperties { get; set; } = "";

        public virtual void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
        }

        /// <summary>
        /// Sends a message from this object to the receiver (its ProcessMessage); with no receiver,
        /// to everything linked to the kind and to the running context. There is no network here,
        /// so a message also meant for the other machines is only delivered on this one.
        /// </summary>
        public void SendMessage(ParisObject receiver, int messageType, MessageExtraInfo param = null, bool remote = false, bool reliable = false)
        {
            if (receiver == null)
                MessageSystem.Singleton.SendMessage(this, messageType, param, remote, reliable);
            else
                MessageSystem.Singleton.SendMessageTo(this, receiver, messageType, param, remote);
        }

        public void SendMessage(ParisObject receiver, uint messageType, MessageExtraInfo param = null, bool remote = false, bool reliable = false)
        {
            SendMessage(receiver, (int)messageType, param, remote, reliable);
        }

        public void SendMessage(ParisObject receiver, Enum messageType, MessageExtraInfo param = null, bool remote = false, bool reliable = false)
        {
            SendMessage(receiver, Convert.ToInt32(messageType), param, remote, reliable);
        }

        /// <summary>Sends a message from this object to everything linked to its kind and to the running context.</summary>
        public void SendMessageAll(int messageType, MessageExtraInfo param = null, bool remote = false, bool reliable = false)
        {
            MessageSystem.Singleton.SendMessage(this, messageType, param, remote, reliable);
        }

        public void SendMessageAll(uint messageType, MessageExtraInfo param = null, bool remote = false, bool reliable = false)
        {
            SendMessageAll((int)messageType, param, remote, reliable);
        }

        public void SendMessageAll(Enum messageType, MessageExtraInfo param = null, bool remote = false, bool reliable = false)
        {
            SendMessageAll(Convert.ToInt32(messageType), param, remote, reliable);
        }

        /// <summary>Makes this object receive every message of the kind.</summary>
        public void LinkMessage(int messageType)
        {
            MessageSystem.Singleton.LinkMessage(this, messageType);
        }

        public void LinkMessage(uint messageType)
        {
            LinkMessage((int)messageType);
        }

        public void LinkMessage(Enum messageType)
        {
            LinkMessage(Convert.ToInt32(messageType));
        }

        public void UnlinkMessage(int messageType)
        {
            MessageSystem.Singleton.UnlinkMessage(this, messageType);
        }

        public void UnlinkAllMessages()
        {
            MessageSystem.Singleton.UnlinkAll(this);
        }

        /// <summary>Writes the object's state to the log (for debugging).</summary>
        public virtual void LogDump()
        {
        }

        public virtual void BeginRead(BinaryReader reader)
        {
        }

        public virtual void EndRead(BinaryReader reader)
        {
        }

        public virtual void BeginWrite(BinaryWriter writer)
        {
        }

        public virtual void EndWrite(BinaryWriter writer)
        {
        }
    }
}
