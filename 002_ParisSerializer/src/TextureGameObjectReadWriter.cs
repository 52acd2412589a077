/*
 * Serializes a TextureGameObject. After the GameObject2d base data it stores the crop area, the
 * flip flags, origin, parallax speed, rotation, two colors, the texture path and translucency, in
 * alphabetical order of property name. All of these are fixed-size floats, bools and bytes except
 * the texture path, which is a single length-prefixed string. Read mirrors Write field for field,
 * and the stream carries no tags or lengths for these values, so any mismatch in order shifts
 * every later value.
 */
namespace ParisSerializer
{
    using Microsoft.Xna.Framework;
    using Paris.Engine;
    using Paris.Engine.BinaryContent;
    using Paris.Engine.GameObject;
    using System.Collections.Generic;
    using System.IO;

    public class TextureGameObjectReadWriter: GameObject2dReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(TextureGameObject).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 1808653001;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new TextureGameObject();

            base.Read(reader, ref obj);
            TextureGameObject textureGameObject = (TextureGameObject)obj;
            // Each Vector2 is two floats, X before Y, so CropPos and CropSize together take 16
            // bytes.
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            textureGameObject.CropPos = new Vector2(x, y);
            float x1 = reader.ReadSingle();
            float y1 = reader.ReadSingle();
            textureGameObject.CropSize = new Vector2(x1, y1);
            // Booleans use BinaryWriter's one-byte encoding, so each flip flag takes a single
            // byte.
            textureGameObject.HorizontalFlip = reader.ReadBoolean();
            float x2 = reader.ReadSingle();
            float y2 = reader.ReadSingle();
            textureGameObject.Origin = new Vector2(x2, y2);
            float x3 = reader.ReadSingle();
            float y3 = reader.ReadSingle();
            textureGameObject.ParallaxSpeed = new Vector2(x3, y3);
            // Rotation is a single float, stored as is with no conversion.
            textureGameObject.Rotation = reader.ReadSingle();
            // TextureColor is four bytes in R, G, B, A order, each widened to int for the Color
            // constructor.
            byte r = reader.ReadByte();
            byte g = reader.ReadByte();
            byte b = reader.ReadByte();
            byte a = reader.ReadByte();
            textureGameObject.TextureColor = new Color((int)r, (int)g, (int)b, (int)a);
            // TexturePath is the only variable-length field here, so its length prefix decides
            // where Translucent starts. It comes after 41 fixed bytes (8+8+1+8+8+4+4) and is
            // followed by 6 more (1+4+1).
            textureGameObject.TexturePath = reader.ReadString();
            textureGameObject.Translucent = reader.ReadBoolean();
            // TriggeredColor uses the same layout as TextureColor; the suffixed local names only
            // keep the two sets apart.
            byte r1 = reader.ReadByte();
            byte g1 = reader.ReadByte();
            byte b1 = reader.ReadByte();
            byte a1 = reader.ReadByte();
            textureGameObject.TriggeredColor = new Color((int)r1, (int)g1, (int)b1, (int)a1);
            textureGameObject.VerticalFlip = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            TextureGameObject textureGameObject = (TextureGameObject)obj;
            writer.Write(textureGameObject.CropPos.X);
            writer.Write(textureGameObject.CropPos.Y);
            writer.Write(textureGameObject.CropSize.X);
            writer.Write(textureGameObject.CropSize.Y);
            writer.Write(textureGameObject.HorizontalFlip);
            writer.Write(textureGameObject.Origin.X);
            writer.Write(textureGameObject.Origin.Y);
            writer.Write(textureGameObject.ParallaxSpeed.X);
            writer.Write(textureGameObject.ParallaxSpeed.Y);
            writer.Write(textureGameObject.Rotation);
            writer.Write(textureGameObject.TextureColor.R);
            writer.Write(textureGameObject.TextureColor.G);
            writer.Write(textureGameObject.TextureColor.B);
            writer.Write(textureGameObject.TextureColor.A);
            // A null path is written as an empty string because BinaryWriter rejects a null
            // string; it reads back as "".
            writer.Write((textureGameObject.TexturePath == null)?string.Empty:textureGameObject.TexturePath);
            writer.Write(textureGameObject.Translucent);
            writer.Write(textureGameObject.TriggeredColor.R);
            writer.Write(textureGameObject.TriggeredColor.G);
            writer.Write(textureGameObject.TriggeredColor.B);
            writer.Write(textureGameObject.TriggeredColor.A);
            writer.Write(textureGameObject.VerticalFlip);
        }

        public override List<string> GetDependencies(object obj)
        {
            TextureGameObject textureGameObject = (TextureGameObject)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(TextureGameObjectReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

       
    }

}
