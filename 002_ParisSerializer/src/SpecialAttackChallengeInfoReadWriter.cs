/*
 * Reads and writes a SpecialAttackChallengeInfo on top of the shared challenge fields from
 * ChallengeInfoReadWriter. Next come AttackName as a localisation ID string, an Int32 count with
 * that many attack records, and one Character record, with records handled by the shared
 * BinaryContentManager instance. Any change to Write's order has to be mirrored in Read, or later
 * fields are read from the wrong bytes.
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
    public class SpecialAttackChallengeInfoReadWriter : ChallengeInfoReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.System.Challenges.SpecialAttackChallengeInfo).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -2105589972; }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                // When no object is passed a new one is created, so the inherited fields read by
                // the base land on the concrete type.
                obj = new Paris.Game.System.Challenges.SpecialAttackChallengeInfo();
            }
            
            base.Read(reader, ref obj);


            var casted = (Paris.Game.System.Challenges.SpecialAttackChallengeInfo)obj;
            casted.AttackName = new Paris.Engine.Localisation.LocID(reader.ReadString());
int checkAttacks = reader.ReadInt32();
			for (int i = 0; i < checkAttacks; i++)
			{
            Paris.Game.Data.CharacterAttackInfo AttacksTmp  = (Paris.Game.Data.CharacterAttackInfo)BinaryContentManager.Singleton.Read(reader);
            casted.Attacks.Add(AttacksTmp); } 
casted.Character = (Paris.Game.Data.CharacterID)BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write (BinaryWriter writer, object obj,bool writeType)
        {
            base.Write(writer, obj, writeType);

            var casted = (Paris.Game.System.Challenges.SpecialAttackChallengeInfo)obj;
            // AttackName is written as its ID string, which Read wraps back into a new LocID.
            writer.Write(casted.AttackName.ID);
writer.Write(casted.Attacks.Count);
for (int i = 0; i < casted.Attacks.Count; i++)
			{
            BinaryContentManager.Singleton.Save(writer,casted.Attacks[i]);
}
            // Character follows the attack loop, so with a count of 0 it comes right after the
            // count.
            BinaryContentManager.Singleton.Save(writer,casted.Character);
        }

        public override List<string> GetDependencies(object obj)
        {
            var casted = (Paris.Game.System.Challenges.SpecialAttackChallengeInfo)obj;
            List<string> temp = base.GetDependencies(obj);
            temp.Add(typeof(SpecialAttackChallengeInfoReadWriter).AssemblyQualifiedName);
            return temp;
        }
    }
}
