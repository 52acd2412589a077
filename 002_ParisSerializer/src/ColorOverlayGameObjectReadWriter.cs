/*
 * Stores a ColorOverlayGameObject as the GameObject2d data written by its base reader, followed by
 * four bytes for InitialAmbientColor. Write and Read must keep the same field order, because
 * nothing in the stream marks where one field ends and the next begins.
 */
namespace ParisSerializer
{
    using Microsoft.Xna.Framework;
    using Paris.Engine;
    using Paris.Engine.BinaryContent;
    using Paris.Engine.GameObject;
    using System.Collections.Generic;
    using System.IO;

    public class ColorOverlayGameObjectReadWriter: GameObject2dReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(ColorOverlayGameObject).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1285553373;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new ColorOverlayGameObject();

            base.Read(reader, ref obj);
            ColorOverlayGameObject colorOverlayGameObject = (ColorOverlayGameObject)obj;
            // Channels are read in R, G, B, A order to match Write, and each byte (0–255) is
            // widened to int for the Color constructor. For example, the bytes 255, 128, 0, 255
            // give an opaque orange.
            byte r = reader.ReadByte();
            byte g = reader.ReadByte();
            byte b = reader.ReadByte();
            byte a = reader.ReadByte();
            colorOverlayGameObject.InitialAmbientColor = new Color((int)r, (int)g, (int)b, (int)a);
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            ColorOverlayGameObject colorOverlayGameObject = (ColorOverlayGameObject)obj;
            // Each channel is a byte, so this color always takes exactly four bytes after the base
            // data.
            writer.Write(colorOverlayGameObject.InitialAmbientColor.R);
            writer.Write(colorOverlayGameObject.InitialAmbientColor.G);
            writer.Write(colorOverlayGameObject.InitialAmbientColor.B);
            writer.Write(colorOverlayGameObject.InitialAmbientColor.A);
        }

        public override List<string> GetDependencies(object obj)
        {
            ColorOverlayGameObject colorOverlayGameObject = (ColorOverlayGameObject)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ColorOverlayGameObjectReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

       
    }

}
