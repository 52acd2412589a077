/*
 * Reads and writes a BreakableDeathChallengeInfo, adding one list of target strings after the
 * fields ChallengeInfoReadWriter handles. The list is stored as an Int32 count followed by that
 * many length-prefixed strings, and Read consumes them in the order Write produced them.
 */
using Paris.Game.System.Challenges;
using Paris.Engine.BinaryContent;
using System.IO;
using System;
using Paris.Engine.Data;
using Paris.Engine.Localisation;
using System.Collections.Generic;
using Paris.Game.Data;
namespace ParisSerializer
{
    public class BreakableDeathChallengeInfoReadWriter : ChallengeInfoReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.System.Challenges.BreakableDeathChallengeInfo).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1416844500; }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                // Allocating when obj is null lets a caller ask for a new instance to be filled
                // from the stream.
                obj = new Paris.Game.System.Challenges.BreakableDeathChallengeInfo();
            }
            
            base.Read(reader, ref obj);


            var casted = (Paris.Game.System.Challenges.BreakableDeathChallengeInfo)obj;
            int checkIncludedTargets = reader.ReadInt32();
			for (int i = 0; i < checkIncludedTargets; i++)
			{
            string IncludedTargetsTmp  = reader.ReadString();
            casted.IncludedTargets.Add(IncludedTargetsTmp); } 
        }

        public override void Write (BinaryWriter writer, object obj,bool writeType)
        {
            base.Write(writer, obj, writeType);

            var casted = (Paris.Game.System.Challenges.BreakableDeathChallengeInfo)obj;
            writer.Write(casted.IncludedTargets.Count);
for (int i = 0; i < casted.IncludedTargets.Count; i++)
			{
            // BinaryWriter.Write(string) rejects null, so null entries are stored as empty strings
            // and come back as "" on Read, not null. For example, ["a", null] writes count 2, then
            // "a" and "".
            writer.Write(casted.IncludedTargets[i] == null ? "" : casted.IncludedTargets[i]);
}
        }

        public override List<string> GetDependencies(object obj)
        {
            var casted = (Paris.Game.System.Challenges.BreakableDeathChallengeInfo)obj;
            List<string> temp = base.GetDependencies(obj);
            temp.Add(typeof(BreakableDeathChallengeInfoReadWriter).AssemblyQualifiedName);
            return temp;
        }
    }
}
