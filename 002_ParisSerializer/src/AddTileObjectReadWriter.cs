/*
 * Converts an AddTileObject to and from a binary stream by adding its own fields after the
 * GameObject2dReadWriter layout. Read and Write each call the base first, so the inherited fields
 * always come before the tile fields. Read then fills the tile type and zone, and Write emits them
 * in the same order. GetDependencies adds the type names this layout relies on to the base list.
 */
using System;
using System.Dynamic;
using System.CodeDom;
using System.IO;
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

using Paris;

namespace ParisSerializer
{
    public class AddTileObjectReadWriter : GameObject2dReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.GameObject.AddTileObject).AssemblyQualifiedName;
        }
        public override int VERSION
        { get { return 1254111466; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null obj means no instance was supplied, so one is created here before base.Read
            // fills in the inherited fields.
            if (obj == null) { obj = new Paris.Engine.GameObject.AddTileObject(); }
            base.Read(reader, ref obj);
            Paris.Engine.GameObject.AddTileObject AddTileObjectCast = (Paris.Engine.GameObject.AddTileObject)obj;
            // The tile type is stored as its underlying Int32, and any stored integer is cast back
            // to TileIds without a range check.
            AddTileObjectCast.TileType = (Paris.Engine.Physic.TileIds)reader.ReadInt32();
            int ZoneX, ZoneY, ZoneWidth, ZoneHeight;
            // The zone is four Int32 values in X, Y, Width, Height order, which is 16 bytes. For
            // example, a zone at (8, 16) sized 32 by 32 is read back as 8, 16, 32, 32 and rebuilt
            // into the same Rectangle.
            ZoneX = reader.ReadInt32();
            ZoneY = reader.ReadInt32();
            ZoneWidth = reader.ReadInt32();
            ZoneHeight = reader.ReadInt32();
            AddTileObjectCast.Zone = new Microsoft.Xna.Framework.Rectangle(ZoneX, ZoneY, ZoneWidth, ZoneHeight);
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.GameObject.AddTileObject AddTileObjectCast = (Paris.Engine.GameObject.AddTileObject)obj;
            // The field order here must match Read exactly, because the stream has no field tags
            // and a swapped pair would load into the wrong members.
            writer.Write((int)AddTileObjectCast.TileType);
            writer.Write(AddTileObjectCast.Zone.X);
            writer.Write(AddTileObjectCast.Zone.Y);
            writer.Write(AddTileObjectCast.Zone.Width);
            writer.Write(AddTileObjectCast.Zone.Height);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.GameObject.AddTileObject AddTileObjectCast = (Paris.Engine.GameObject.AddTileObject)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof (AddTileObjectReadWriter).AssemblyQualifiedName);
            // The enum type is listed too, because TileType is written as a raw integer of that
            // type.
            dependencies.Add(typeof (Paris.Engine.Physic.TileIds).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
