/*
 * Serializes TemplateColors as four color bytes R, G, B, A followed by the Name string, after the
 * base data. EngineSettings stores its DefinedColors list as these entries through the manager.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Engine.Types;

namespace ParisSerializer
{
    public class TemplateColorsReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(TemplateColors).AssemblyQualifiedName;
        }
        public override int VERSION { get { return -609584402; } }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                obj = new TemplateColors();
            }
            base.Read(reader, ref obj);

            TemplateColors target = (TemplateColors)obj;
            var ColorPart1 = reader.ReadByte();
            var ColorPart2 = reader.ReadByte();
            var ColorPart3 = reader.ReadByte();
            var ColorPart4 = reader.ReadByte();
            // The four locals are rebuilt into a Color in the order written; opaque white is FF FF
            // FF FF.
            target.Color = new Microsoft.Xna.Framework.Color(ColorPart1, ColorPart2, ColorPart3, ColorPart4);
            target.Name = reader.ReadString();

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            TemplateColors source = (TemplateColors)obj;
            // Each channel is a byte, so the color costs exactly four bytes.
            writer.Write(source.Color.R);
            writer.Write(source.Color.G);
            writer.Write(source.Color.B);
            writer.Write(source.Color.A);
            // A null Name becomes "" because BinaryWriter cannot write a null string, so Name is
            // never null after reading.
            writer.Write(source.Name == null ? "" : source.Name);

        }

        public override List<string> GetDependencies(object obj)
        {
            TemplateColors source = (TemplateColors)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(TemplateColorsReadWriter).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
