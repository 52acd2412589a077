/*
 * Serializes CurveObject: the GameObject2d base read-writer handles the inherited part, then three
 * fields follow in a fixed order. They are the curve via BinaryContentManager, a 4-byte float
 * EndOffset and a 1-byte PathInZ flag. Read must consume exactly what Write emits, in the same
 * order, or every later value in the stream shifts.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Engine.GameObject;

namespace ParisSerializer
{
    public class CurveObjectReadWriter : GameObject2dReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(CurveObject).AssemblyQualifiedName;
        }
        public override int VERSION { get { return 1240770272; } }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                obj = new CurveObject();
            }
            base.Read(reader, ref obj);

            CurveObject target = (CurveObject)obj;
            // The curve is read through the shared manager, mirroring the Save call in Write, and
            // cast back to ParisCurve.
            target.Curve = (Paris.Engine.Types.ParisCurve)BinaryContentManager.Singleton.Read(reader);
            target.EndOffset = reader.ReadSingle();
            target.PathInZ = reader.ReadBoolean();

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            CurveObject source = (CurveObject)obj;
            BinaryContentManager.Singleton.Save(writer, source.Curve);
            writer.Write(source.EndOffset);
            writer.Write(source.PathInZ);

        }

        public override List<string> GetDependencies(object obj)
        {
            CurveObject source = (CurveObject)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(CurveObjectReadWriter).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
