/*
 * Reads and writes a DroneDetectChallengeInfo: the shared challenge fields go through
 * ChallengeInfoReadWriter first, then SpecificToSection is stored as one length-prefixed string.
 */
using Paris.Game.System.Challenges;
using Paris.Engine.BinaryContent;
using System.IO;
using Paris.Engine.Data;
using Paris.Engine.Localisation;
using System.Collections.Generic;
using Paris.Game.Data;
namespace ParisSerializer
{
    public class DroneDetectChallengeInfoReadWriter : ChallengeInfoReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.System.Challenges.DroneDetectChallengeInfo).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 1813991624; }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                // The instance is allocated before the base call, since
                // ChallengeInfoReadWriter.Read sets fields on obj without creating it.
                obj = new Paris.Game.System.Challenges.DroneDetectChallengeInfo();
            }
            
            base.Read(reader, ref obj);


            var casted = (Paris.Game.System.Challenges.DroneDetectChallengeInfo)obj;
            casted.SpecificToSection = reader.ReadString();
        }

        public override void Write (BinaryWriter writer, object obj,bool writeType)
        {
            base.Write(writer, obj, writeType);

            var casted = (Paris.Game.System.Challenges.DroneDetectChallengeInfo)obj;
            // A null SpecificToSection is stored as an empty string, since
            // BinaryWriter.Write(string) throws on null. After a round trip it is "" rather than
            // null, and an empty string takes a single zero length byte.
            writer.Write(casted.SpecificToSection == null ? "" : casted.SpecificToSection);
        }

        public override List<string> GetDependencies(object obj)
        {
            var casted = (Paris.Game.System.Challenges.DroneDetectChallengeInfo)obj;
            List<string> temp = base.GetDependencies(obj);
            temp.Add(typeof(DroneDetectChallengeInfoReadWriter).AssemblyQualifiedName);
            return temp;
        }
    }
}
