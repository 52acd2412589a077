/*
 * Serializes an AvoidAttackChallengeInfo to a binary stream and back, with its own fields
 * following those handled by ChallengeInfoReadWriter. Read and Write each call the base first.
 * They then handle AttackName as a localisation ID string, followed by an Int32 count and that
 * many attack records, so both methods must keep the same field order. Attack records go through
 * the shared BinaryContentManager instance rather than being written inline.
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
    public class AvoidAttackChallengeInfoReadWriter : ChallengeInfoReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.System.Challenges.AvoidAttackChallengeInfo).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 1823053137; }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null obj asks for a fresh instance, so the base read can fill the inherited fields
            // of the right subtype.
            if(obj == null)
            {
                obj = new Paris.Game.System.Challenges.AvoidAttackChallengeInfo();
            }
            
            base.Read(reader, ref obj);


            var casted = (Paris.Game.System.Challenges.AvoidAttackChallengeInfo)obj;
            casted.AttackName = new Paris.Engine.Localisation.LocID(reader.ReadString());
int checkAttacks = reader.ReadInt32();
			// Items are appended to Attacks, and a count of 0 leaves the list untouched.
			for (int i = 0; i < checkAttacks; i++)
			{
            Paris.Game.Data.CharacterAttackInfo AttacksTmp  = (Paris.Game.Data.CharacterAttackInfo)BinaryContentManager.Singleton.Read(reader);
            casted.Attacks.Add(AttacksTmp); } 
        }

        public override void Write (BinaryWriter writer, object obj,bool writeType)
        {
            base.Write(writer, obj, writeType);

            var casted = (Paris.Game.System.Challenges.AvoidAttackChallengeInfo)obj;
            writer.Write(casted.AttackName.ID);
writer.Write(casted.Attacks.Count);
for (int i = 0; i < casted.Attacks.Count; i++)
			{
            BinaryContentManager.Singleton.Save(writer,casted.Attacks[i]);
}
        }

        public override List<string> GetDependencies(object obj)
        {
            var casted = (Paris.Game.System.Challenges.AvoidAttackChallengeInfo)obj;
            List<string> temp = base.GetDependencies(obj);
            temp.Add(typeof(AvoidAttackChallengeInfoReadWriter).AssemblyQualifiedName);
            return temp;
        }
    }
}
