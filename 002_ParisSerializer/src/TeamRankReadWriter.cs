/*
 * Serializes TeamRank objects. After the base reader-writer's part, the stream holds the reward as
 * a 32-bit integer, then the unlocked palette character, the palette ID and the XP requirement.
 * The two ID fields go through the shared BinaryContentManager rather than raw integers, so Read
 * and Write must call it in the same order to stay aligned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Game.Data;

namespace ParisSerializer
{
    public class TeamRankReadWriter : BinaryReadWriter
    {
		
        public override string LinkedClass()
        {
            return typeof(TeamRank).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1539189582;
            }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new TeamRank();
            }
            base.Read(reader, ref obj);
            TeamRank objT = (TeamRank)obj;
            objT.Reward = (TeamRank.TeamRankReward)reader.ReadInt32();
            // Each ID is read back through BinaryContentManager and cast. This read must follow
            // the reward read, because Write saves the character right after the reward.
            objT.UnlockedPaletteCharacter = (CharacterID)BinaryContentManager.Singleton.Read(reader);
            objT.UnlockedPaletteID = (CharacterPaletteID)BinaryContentManager.Singleton.Read(reader);
            objT.XPRequirement = reader.ReadInt32();

        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            TeamRank objT = (TeamRank)obj;
            writer.Write((Int32)objT.Reward);
            BinaryContentManager.Singleton.Save(writer, objT.UnlockedPaletteCharacter, null);
            BinaryContentManager.Singleton.Save(writer, objT.UnlockedPaletteID, null);
            // The XP requirement is written last, which matches the final ReadInt32 in Read.
            writer.Write(objT.XPRequirement);

        }
		
        public override List<string> GetDependencies(object obj)
        {
            TeamRank objT = (TeamRank)obj;
            List<string> depends = base.GetDependencies(obj);
            depends.Add(typeof(TeamRankReadWriter).AssemblyQualifiedName);
            depends.Add(typeof(TeamRank.TeamRankReward).AssemblyQualifiedName);
            return depends;
        }
    }
}
