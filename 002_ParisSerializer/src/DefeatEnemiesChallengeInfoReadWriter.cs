/*
 * Reads and writes a DefeatEnemiesChallengeInfo after the shared challenge fields from
 * ChallengeInfoReadWriter. Its own section is, in order: AttackName as a localisation ID string,
 * an Int32 count and that many attack records, the Character record, then an Int32 count and that
 * many target strings. Attack and character records are delegated to the shared
 * BinaryContentManager instance, while targets are written directly, so Read and Write must keep
 * this exact sequence for the stream to line up.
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
    public class DefeatEnemiesChallengeInfoReadWriter : ChallengeInfoReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.System.Challenges.DefeatEnemiesChallengeInfo).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 1878798635; }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                obj = new Paris.Game.System.Challenges.DefeatEnemiesChallengeInfo();
            }
            
            base.Read(reader, ref obj);


            var casted = (Paris.Game.System.Challenges.DefeatEnemiesChallengeInfo)obj;
            casted.AttackName = new Paris.Engine.Localisation.LocID(reader.ReadString());
int checkAttacks = reader.ReadInt32();
			// Each record is read by BinaryContentManager and cast, then appended to Attacks; a
			// count of 0 reads nothing before Character.
			for (int i = 0; i < checkAttacks; i++)
			{
            Paris.Game.Data.CharacterAttackInfo AttacksTmp  = (Paris.Game.Data.CharacterAttackInfo)BinaryContentManager.Singleton.Read(reader);
            casted.Attacks.Add(AttacksTmp); } 
casted.Character = (Paris.Game.Data.CharacterID)BinaryContentManager.Singleton.Read(reader);
int checkIncludedTargets = reader.ReadInt32();
			for (int i = 0; i < checkIncludedTargets; i++)
			{
            string IncludedTargetsTmp  = reader.ReadString();
            casted.IncludedTargets.Add(IncludedTargetsTmp); } 
        }

        public override void Write (BinaryWriter writer, object obj,bool writeType)
        {
            base.Write(writer, obj, writeType);

            var casted = (Paris.Game.System.Challenges.DefeatEnemiesChallengeInfo)obj;
            writer.Write(casted.AttackName.ID);
writer.Write(casted.Attacks.Count);
for (int i = 0; i < casted.Attacks.Count; i++)
			{
            BinaryContentManager.Singleton.Save(writer,casted.Attacks[i]);
}
            BinaryContentManager.Singleton.Save(writer,casted.Character);
            writer.Write(casted.IncludedTargets.Count);
for (int i = 0; i < casted.IncludedTargets.Count; i++)
			{
            // Null targets become empty strings because BinaryWriter.Write(string) rejects null.
            // For example, two targets with the second null write count 2, the first string, then
            // "".
            writer.Write(casted.IncludedTargets[i] == null ? "" : casted.IncludedTargets[i]);
}
        }

        public override List<string> GetDependencies(object obj)
        {
            var casted = (Paris.Game.System.Challenges.DefeatEnemiesChallengeInfo)obj;
            List<string> temp = base.GetDependencies(obj);
            temp.Add(typeof(DefeatEnemiesChallengeInfoReadWriter).AssemblyQualifiedName);
            return temp;
        }
    }
}
