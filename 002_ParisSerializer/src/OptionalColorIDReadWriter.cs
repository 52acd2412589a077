/*
 * Serializes OptionalColorID as its fallback color followed by a named color: four bytes R, G, B,
 * A for ColorWhenEmpty, then NamedColor handed to BinaryContentManager. It derives directly from
 * BinaryReadWriter, so the base part is whatever that class emits. EngineSettings stores four of
 * these values through the manager.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Engine.Types;

namespace ParisSerializer
{
    public class OptionalColorIDReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(OptionalColorID).AssemblyQualifiedName;
        }
        public override int VERSION { get { return -928830633; } }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                obj = new OptionalColorID();
            }
            base.Read(reader, ref obj);

            OptionalColorID target = (OptionalColorID)obj;
            // The four bytes come back in the write order R, G, B, A; a ColorWhenEmpty of (0, 0,
            // 0, 128) is bytes 00 00 00 80.
            var ColorWhenEmptyPart1 = reader.ReadByte();
            var ColorWhenEmptyPart2 = reader.ReadByte();
            var ColorWhenEmptyPart3 = reader.ReadByte();
            var ColorWhenEmptyPart4 = reader.ReadByte();
            target.ColorWhenEmpty = new Microsoft.Xna.Framework.Color(ColorWhenEmptyPart1, ColorWhenEmptyPart2, ColorWhenEmptyPart3, ColorWhenEmptyPart4);
            // NamedColor is not inline; it is read through the manager and cast to ColorID,
            // matching the Save call at the end of Write.
            target.NamedColor = (ColorID)BinaryContentManager.Singleton.Read(reader);

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            OptionalColorID source = (OptionalColorID)obj;
            writer.Write(source.ColorWhenEmpty.R);
            writer.Write(source.ColorWhenEmpty.G);
            writer.Write(source.ColorWhenEmpty.B);
            writer.Write(source.ColorWhenEmpty.A);
            BinaryContentManager.Singleton.Save(writer, source.NamedColor);

        }

        public override List<string> GetDependencies(object obj)
        {
            OptionalColorID source = (OptionalColorID)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(OptionalColorIDReadWriter).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
