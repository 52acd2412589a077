/*
 * Reads and writes the fields shared by the challenge types, and is the base that each challenge
 * read-writer shown here calls before handling its own fields. The stream holds, in order: the
 * cube reward via BinaryContentManager, an Int32 count, the Id as a string, and four localisation
 * ID strings.
 */
using Paris.Game;
using Paris.Engine.BinaryContent;
using System.IO;
using System;
using Paris.Game.Data;
using Paris.Engine.Data;
using Paris.Engine.Localisation;
using System.Collections.Generic;
namespace ParisSerializer
{
    public class ChallengeInfoReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.ChallengeInfo).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -352567992; }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // There is no null check here, so callers must pass an existing ChallengeInfo
            // instance; each challenge subclass shown here creates one before calling in.
            base.Read(reader, ref obj);


            var casted = (Paris.Game.ChallengeInfo)obj;
            casted.CosmicCubeReward = (Paris.Game.Data.CosmicCubeID)BinaryContentManager.Singleton.Read(reader);
casted.Count = reader.ReadInt32();
// Id round-trips as text: Write uses Guid.ToString(), the 36-character hyphenated form, and the
// Guid string constructor parses it back.
casted.Id = new Guid(reader.ReadString());
casted.Title = new Paris.Engine.Localisation.LocID(reader.ReadString());
casted.TitleCompleted = new Paris.Engine.Localisation.LocID(reader.ReadString());
casted.TitleFailed = new Paris.Engine.Localisation.LocID(reader.ReadString());
casted.TitleUpdate = new Paris.Engine.Localisation.LocID(reader.ReadString());
        }

        public override void Write (BinaryWriter writer, object obj,bool writeType)
        {
            base.Write(writer, obj, writeType);

            var casted = (Paris.Game.ChallengeInfo)obj;
            BinaryContentManager.Singleton.Save(writer,casted.CosmicCubeReward);
writer.Write(casted.Count);
writer.Write(casted.Id.ToString());
writer.Write(casted.Title.ID);
writer.Write(casted.TitleCompleted.ID);
writer.Write(casted.TitleFailed.ID);
writer.Write(casted.TitleUpdate.ID);
        }

        public override List<string> GetDependencies(object obj)
        {
            var casted = (Paris.Game.ChallengeInfo)obj;
            List<string> temp = base.GetDependencies(obj);
            temp.Add(typeof(ChallengeInfoReadWriter).AssemblyQualifiedName);
            return temp;
        }
    }
}
