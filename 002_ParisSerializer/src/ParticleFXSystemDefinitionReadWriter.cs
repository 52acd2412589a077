/*
 * Stores a ParticleFXSystemDefinition as three values after the BinaryReadWriter base part: Delay
 * as a four-byte float, Path as a BinaryWriter length-prefixed string and TimeLimit as a four-byte
 * float. Write and Read handle them in that same order. A null obj passed to Read is replaced with
 * a new instance before the base step.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class ParticleFXSystemDefinitionReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Data.ParticleFXSystemDefinition).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return 1263123577;
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                obj = new Paris.Engine.Data.ParticleFXSystemDefinition();
            }
            base.Read(reader, ref obj);
            Paris.Engine.Data.ParticleFXSystemDefinition realObj = (Paris.Engine.Data.ParticleFXSystemDefinition)obj;
                realObj.Delay = reader.ReadSingle();
                realObj.Path = reader.ReadString();
                realObj.TimeLimit = reader.ReadSingle();
        }
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.Data.ParticleFXSystemDefinition realObj = (Paris.Engine.Data.ParticleFXSystemDefinition)obj;
            writer.Write(realObj.Delay);
            // BinaryWriter.Write(string) throws on null, so a missing Path is saved as an empty
            // string. As a result, it comes back as empty rather than null after a round trip.
            writer.Write(realObj.Path == null ? "" : realObj.Path);
            writer.Write(realObj.TimeLimit);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Data.ParticleFXSystemDefinition realObj = (Paris.Engine.Data.ParticleFXSystemDefinition)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParticleFXSystemDefinitionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
