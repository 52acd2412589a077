/*
 * Serializes a keyframed curve together with its Y bounds and loop modes. After the base data come
 * a key count, then for each key its continuity as an Int32 and four Singles (position, tangent
 * in, tangent out, value), then MaxY, MinY, PostLoop and PreLoop. Read and Write must keep this
 * exact order. Continuity and the loop modes use XNA framework enums, which GetDependencies lists
 * beside this writer.
 */
using System;

namespace ParisSerializer
{
    public class ParisCurveReadWriter : Paris.Engine.BinaryContent.BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return (typeof(Paris.Engine.Types.ParisCurve)).AssemblyQualifiedName;
        }

        public override System.Int32 VERSION { get { return -1058372710; } }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            { obj = new Paris.Engine.Types.ParisCurve(); }
            base.Read(reader, ref obj);
            Paris.Engine.Types.ParisCurve elem = (Paris.Engine.Types.ParisCurve)obj;
            // The count written first tells Read how many keys follow, and a count of zero skips
            // the loop and goes straight to the bounds.
            Int32 KeyCollectionLength = reader.ReadInt32();
            for (Int32 a2 = 0; a2 < KeyCollectionLength; a2++)
            {
                Paris.Engine.Types.ParisCurveKey key = new Paris.Engine.Types.ParisCurveKey();
                key.Continuity = (Microsoft.Xna.Framework.CurveContinuity)reader.ReadInt32();
                key.Position = reader.ReadSingle();
                key.TangentIn = reader.ReadSingle();
                key.TangentOut = reader.ReadSingle();
                key.Value = reader.ReadSingle();

                // Keys are appended to the existing KeyCollection, so a curve passed in that
                // already holds keys keeps them and gains the decoded ones after them.
                elem.KeyCollection.Add(key);
            }
            // MaxY comes before MinY and PostLoop before PreLoop, matching Write. The two members
            // of each pair share a type, so swapping a pair on one side only exchanges their
            // values with no error.
            elem.MaxY = reader.ReadSingle();
            elem.MinY = reader.ReadSingle();
            elem.PostLoop = (Microsoft.Xna.Framework.CurveLoopType)reader.ReadInt32();
            elem.PreLoop = (Microsoft.Xna.Framework.CurveLoopType)reader.ReadInt32();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, System.Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.Types.ParisCurve elem = (Paris.Engine.Types.ParisCurve)obj;
            // Each key takes 4 + 4 × 4 = 20 bytes. A curve of 3 keys therefore writes a 4-byte
            // count, 60 bytes of keys and 16 bytes of trailing fields after the base data.
            writer.Write(elem.KeyCollection.Count);
            for (Int32 a1 = 0; a1 < elem.KeyCollection.Count; a1++)
            {
                writer.Write((Int32)elem.KeyCollection[a1].Continuity);
                writer.Write(elem.KeyCollection[a1].Position);
                writer.Write(elem.KeyCollection[a1].TangentIn);
                writer.Write(elem.KeyCollection[a1].TangentOut);
                writer.Write(elem.KeyCollection[a1].Value);
            }
            writer.Write(elem.MaxY);
            writer.Write(elem.MinY);
            writer.Write((Int32)elem.PostLoop);
            writer.Write((Int32)elem.PreLoop);
        }

        public override System.Collections.Generic.List<System.String> GetDependencies(System.Object obj)
        {
            Paris.Engine.Types.ParisCurve elem = (Paris.Engine.Types.ParisCurve)obj;
            System.Collections.Generic.List<System.String> deps = base.GetDependencies(obj);
            deps.Add(typeof(ParisSerializer.ParisCurveReadWriter).AssemblyQualifiedName);
            deps.Add((typeof(Microsoft.Xna.Framework.CurveContinuity)).AssemblyQualifiedName);
            deps.Add((typeof(Microsoft.Xna.Framework.CurveLoopType)).AssemblyQualifiedName);
            return deps;
        }
    }
}
