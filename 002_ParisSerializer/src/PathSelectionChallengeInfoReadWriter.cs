/*
 * Reads and writes a PathSelectionChallengeInfo: the shared challenge fields go through
 * ChallengeInfoReadWriter first, then TargetScenePath is stored as one length-prefixed string.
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
    public class PathSelectionChallengeInfoReadWriter : ChallengeInfoReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.System.Challenges.PathSelectionChallengeInfo).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 1822596541; }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                // A new instance is made only when none is passed, so the base Read, which does
                // not allocate, has an object to fill.
                obj = new Paris.Game.System.Challenges.PathSelectionChallengeInfo();
            }
            
            base.Read(reader, ref obj);


            var casted = (Paris.Game.System.Challenges.PathSelectionChallengeInfo)obj;
            // The string is read straight into the field with no conversion, so a path saved from
            // null comes back as an empty string.
            casted.TargetScenePath = reader.ReadString();
        }

        public override void Write (BinaryWriter writer, object obj,bool writeType)
        {
            base.Write(writer, obj, writeType);

            var casted = (Paris.Game.System.Challenges.PathSelectionChallengeInfo)obj;
            // BinaryWriter.Write(string) throws on null, hence the substitution with "".
            writer.Write(casted.TargetScenePath == null ? "" : casted.TargetScenePath);
        }

        public override List<string> GetDependencies(object obj)
        {
            var casted = (Paris.Game.System.Challenges.PathSelectionChallengeInfo)obj;
            List<string> temp = base.GetDependencies(obj);
            temp.Add(typeof(PathSelectionChallengeInfoReadWriter).AssemblyQualifiedName);
            return temp;
        }
    }
}
