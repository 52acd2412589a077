/*
 * Reads and writes a MultiHitChallengeInfo after the shared challenge fields from
 * ChallengeInfoReadWriter. Its section is AttackName as a localisation ID string, an Int32 count
 * followed by that many attack records, then one Character record. Attack and character records go
 * through the shared BinaryContentManager instance, and Read consumes these in the same order
 * Write emits them.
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
    public class MultiHitChallengeInfoReadWriter : ChallengeInfoReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.System.Challenges.MultiHitChallengeInfo).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -2105589972; }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                // The instance is created before the base call because
                // ChallengeInfoReadWriter.Read fills fields on obj without allocating it.
                obj = new Paris.Game.System.Challenges.MultiHitChallengeInfo();
            }
            
            base.Read(reader, ref obj);


            var casted = (Paris.Game.System.Challenges.MultiHitChallengeInfo)obj;
            casted.AttackName = new Paris.Engine.Localisation.LocID(reader.ReadString());
int checkAttacks = reader.ReadInt32();
			// Items are appended to Attacks; for a count of 3 the loop reads three records, and
			// the next record read is Character.
			for (int i = 0; i < checkAttacks; i++)
			{
            Paris.Game.Data.CharacterAttackInfo AttacksTmp  = (Paris.Game.Data.CharacterAttackInfo)BinaryContentManager.Singleton.Read(reader);
            casted.Attacks.Add(AttacksTmp); } 
casted.Character = (Paris.Game.Data.CharacterID)BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write (BinaryWriter writer, object obj,bool writeType)
        {
            base.Write(writer, obj, writeType);

            var casted = (Paris.Game.System.Challenges.MultiHitChallengeInfo)obj;
            writer.Write(casted.AttackName.ID);
writer.Write(casted.Attacks.Count);
for (int i = 0; i < casted.Attacks.Count; i++)
			{
            BinaryContentManager.Singleton.Save(writer,casted.Attacks[i]);
}
            // Character is written after the attack loop to match Read, which takes Character only
            // once all counted attacks are consumed.
            BinaryContentManager.Singleton.Save(writer,casted.Character);
        }

        public override List<string> GetDependencies(object obj)
        {
            var casted = (Paris.Game.System.Challenges.MultiHitChallengeInfo)obj;
            List<string> temp = base.GetDependencies(obj);
            temp.Add(typeof(MultiHitChallengeInfoReadWriter).AssemblyQualifiedName);
            return temp;
        }
    }
}
