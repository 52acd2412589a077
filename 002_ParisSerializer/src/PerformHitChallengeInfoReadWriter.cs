/*
 * Reads and writes a PerformHitChallengeInfo, appending its own section after the shared challenge
 * fields that ChallengeInfoReadWriter handles. That section holds AttackName as a localisation ID
 * string, an Int32-counted run of attack records and a single Character record, with the records
 * delegated to the shared BinaryContentManager instance. Write and Read walk these fields in the
 * same order.
 */
using Paris.Game.System.Challenges;
using Paris.Engine.BinaryContent;
using System.IO;
using System;
using Paris.Game.Data;
using Paris.Engine.Data;
using Paris.Engine.Localisation;
using System.Collections.Generic;
namespace ParisSerializer
{
    public class PerformHitChallengeInfoReadWriter : ChallengeInfoReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.System.Challenges.PerformHitChallengeInfo).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -2105589972; }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                // The instance is allocated here because the base Read sets fields on obj and has
                // no null check of its own.
                obj = new Paris.Game.System.Challenges.PerformHitChallengeInfo();
            }
            
            base.Read(reader, ref obj);


            var casted = (Paris.Game.System.Challenges.PerformHitChallengeInfo)obj;
            casted.AttackName = new Paris.Engine.Localisation.LocID(reader.ReadString());
int checkAttacks = reader.ReadInt32();
			// Each iteration reads one record through BinaryContentManager and casts it, so a
			// record of another type in the stream throws InvalidCastException; items are appended
			// to Attacks.
			for (int i = 0; i < checkAttacks; i++)
			{
            Paris.Game.Data.CharacterAttackInfo AttacksTmp  = (Paris.Game.Data.CharacterAttackInfo)BinaryContentManager.Singleton.Read(reader);
            casted.Attacks.Add(AttacksTmp); } 
casted.Character = (Paris.Game.Data.CharacterID)BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write (BinaryWriter writer, object obj,bool writeType)
        {
            base.Write(writer, obj, writeType);

            var casted = (Paris.Game.System.Challenges.PerformHitChallengeInfo)obj;
            writer.Write(casted.AttackName.ID);
writer.Write(casted.Attacks.Count);
for (int i = 0; i < casted.Attacks.Count; i++)
			{
            BinaryContentManager.Singleton.Save(writer,casted.Attacks[i]);
}
            BinaryContentManager.Singleton.Save(writer,casted.Character);
        }

        public override List<string> GetDependencies(object obj)
        {
            var casted = (Paris.Game.System.Challenges.PerformHitChallengeInfo)obj;
            List<string> temp = base.GetDependencies(obj);
            temp.Add(typeof(PerformHitChallengeInfoReadWriter).AssemblyQualifiedName);
            return temp;
        }
    }
}
