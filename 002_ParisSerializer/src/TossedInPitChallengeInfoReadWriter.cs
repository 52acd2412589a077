/*
 * Reads and writes a TossedInPitChallengeInfo: the shared challenge fields go through
 * ChallengeInfoReadWriter, then one Character record is delegated to the shared
 * BinaryContentManager instance.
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
    public class TossedInPitChallengeInfoReadWriter : ChallengeInfoReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.System.Challenges.TossedInPitChallengeInfo).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -775644247; }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                // The instance is created before base.Read because ChallengeInfoReadWriter.Read
                // sets fields on obj without allocating one.
                obj = new Paris.Game.System.Challenges.TossedInPitChallengeInfo();
            }
            
            base.Read(reader, ref obj);


            var casted = (Paris.Game.System.Challenges.TossedInPitChallengeInfo)obj;
            // The value returned by BinaryContentManager.Read is cast, so a record of another type
            // at this point throws InvalidCastException.
            casted.Character = (Paris.Game.Data.CharacterID)BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write (BinaryWriter writer, object obj,bool writeType)
        {
            base.Write(writer, obj, writeType);

            var casted = (Paris.Game.System.Challenges.TossedInPitChallengeInfo)obj;
            BinaryContentManager.Singleton.Save(writer,casted.Character);
        }

        public override List<string> GetDependencies(object obj)
        {
            var casted = (Paris.Game.System.Challenges.TossedInPitChallengeInfo)obj;
            List<string> temp = base.GetDependencies(obj);
            // The list ends with this read-writer's name, after the entries that
            // ChallengeInfoReadWriter and its base add.
            temp.Add(typeof(TossedInPitChallengeInfoReadWriter).AssemblyQualifiedName);
            return temp;
        }
    }
}
