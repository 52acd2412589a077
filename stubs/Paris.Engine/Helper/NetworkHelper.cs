// Stand-in for the game engine: reads and writes the values of network packets. A game object is
// written as its ID and read back as the object of that ID in the active scene (null when none).
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine.Scene;

namespace Paris.Engine.Helper
{
    public static class NetworkHelper
    {
        public static void Write(this BinaryWriter writer, Guid value)
        {
            writer.Write(value.ToByteArray());
        }

        public static void Write(BinaryWriter writer, Vector2 value)
        {
            writer.Write(value.X);
            writer.Write(value.Y);
        }

        public static void Write(BinaryWriter writer, Vector3 value)
        {
            writer.Write(value.X);
            writer.Write(value.Y);
            writer.Write(value.Z);
        }

        public static Guid ReadGuid(this BinaryReader reader)
        {
            return new Guid(reader.ReadBytes(16));
        }

        public static Vector2 ReadVector2(this BinaryReader reader)
        {
            return new Vector2(reader.ReadSingle(), reader.ReadSingle());
        }

        public static Vector3 ReadVector3(this BinaryReader reader)
        {
            return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        }

        public static void WriteGORef(BinaryWriter writer, GameObject2d gameObject)
        {
            Write(writer, gameObject != null ? gameObject.Id : Guid.Empty);
        }

        public static GameObject2d ReadGORef(this BinaryReader reader)
        {
            Guid id = ReadGuid(reader);
            return id == Guid.Empty || Scene2d.Active == null ? null : Scene2d.Active.GetGameObject2dByID(id);
        }
    }
}
