/*
 * Converts a GameObject2d to and from a binary stream on top of the ParisObjectReadWriter layout.
 * The AddTileObject, AnimatedGameObject and EditorAnnotation read-writers build on this one. A
 * record holds the base data, then the child count and children, then Id, Name, Position,
 * RenderPriority and StartActive. Children and RenderPriority are nested records handled by
 * BinaryContentManager.Singleton.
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
    public class GameObject2dReadWriter : ParisObjectReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.GameObject2d).AssemblyQualifiedName;
        }
        public override int VERSION
        { get { return -304269077; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A new GameObject2d is made only when obj is null. Derived read-writers create their
            // own subtype first, so this line is skipped for them.
            if (obj == null) { obj = new Paris.Engine.GameObject2d(); }
            base.Read(reader, ref obj);
            Paris.Engine.GameObject2d GameObject2dCast = (Paris.Engine.GameObject2d)obj;
            
            // Every child comes before the parent's own scalar fields. A count of zero or less
            // reads no children, and Children.Add keeps any children already on a supplied object.
            int children = reader.ReadInt32();
            for (int i = 0; i < children; ++i)
            {
                // Each child is read through the content manager as a full nested record, and the
                // cast throws if the record read there is not a GameObject2d.
                Paris.Engine.GameObject2d childrenI = (Paris.Engine.GameObject2d)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                GameObject2dCast.Children.Add(childrenI);
            }
            // Id is stored as Guid text and parsed back, so an empty or malformed string makes the
            // constructor throw.
            GameObject2dCast.Id = new System.Guid(reader.ReadString());
            GameObject2dCast.Name = reader.ReadString();
            // Position is three 32-bit floats in X, Y, Z order. For example, (1.5, 2, 0) is stored
            // as those three values, 12 bytes in total.
            float positionX, positionY, positionZ;
            positionX = reader.ReadSingle();
            positionY = reader.ReadSingle();
            positionZ = reader.ReadSingle();
            GameObject2dCast.Position = new Microsoft.Xna.Framework.Vector3(positionX, positionY, positionZ);
            GameObject2dCast.RenderPriority = (Paris.Engine.Data.RenderPriorityID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
            GameObject2dCast.StartActive = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.GameObject2d GameObject2dCast = (Paris.Engine.GameObject2d)obj;
            // The count must be written before the children so that Read can loop over them.
            writer.Write(GameObject2dCast.Children.Count);
            for (int i = 0; i < GameObject2dCast.Children.Count; ++i)
            {
                Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, GameObject2dCast.Children[i]);
            }
            writer.Write(GameObject2dCast.Id.ToString());
            // A null Name is written as "" and reads back as an empty string.
            writer.Write((GameObject2dCast.Name == null) ? "" : GameObject2dCast.Name);
            writer.Write(GameObject2dCast.Position.X);
            writer.Write(GameObject2dCast.Position.Y);
            writer.Write(GameObject2dCast.Position.Z);
            // RenderPriority is saved as a nested record and read back with Singleton.Read at the
            // same position.
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, GameObject2dCast.RenderPriority);
            writer.Write(GameObject2dCast.StartActive);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.GameObject2d GameObject2dCast = (Paris.Engine.GameObject2d)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof (GameObject2dReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
