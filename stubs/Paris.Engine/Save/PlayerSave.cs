// Stand-in for the game engine: the base of a player's save; the game derives its own.
using System.IO;

namespace Paris.Engine.Save
{
    public class PlayerSave
    {
        /// <summary>The version of the save's layout, written before it in its file.</summary>
        public virtual int Version { get { return 0; } }

        /// <summary>Writes the save's state to the log (for debugging).</summary>
        public virtual void LogDump()
        {
        }

        /// <summary>Writes the save's state; Read reads it back in the same order.</summary>
        public virtual void Write(BinaryWriter writer)
        {
        }

        /// <summary>Reads the save's state, written with the given layout version.</summary>
        public virtual void Read(BinaryReader reader, int version)
        {
        }
    }
}
