/*
 * Serializes HeroRank objects to and from a binary stream. After the base reader-writer handles
 * its part, the reward is stored as a 32-bit integer, followed by the XP requirement. Read and
 * Write must keep the same field order, because the stream carries no field names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Game.Data;

namespace ParisSerializer
{
    public class HeroRankReadWriter : BinaryReadWriter
    {
		
        public override string LinkedClass()
        {
            return typeof(HeroRank).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -642755277;
            }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            // When no existing instance is passed in, a fresh HeroRank is created so the fields
            // can be filled in place and handed back through the ref parameter.
            if (obj == null)
            {
                obj = new HeroRank();
            }
            base.Read(reader, ref obj);
            HeroRank objT = (HeroRank)obj;
            // The enum is cast straight from its stored integer, so a stored value with no named
            // member still casts without an error.
            objT.Reward = (HeroRank.RankReward)reader.ReadInt32();
            objT.XPRequirement = reader.ReadInt32();

        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            HeroRank objT = (HeroRank)obj;
            writer.Write((Int32)objT.Reward);
            writer.Write(objT.XPRequirement);

        }
		
        public override List<string> GetDependencies(object obj)
        {
            HeroRank objT = (HeroRank)obj;
            List<string> depends = base.GetDependencies(obj);
            // Besides whatever the base reports, this adds the reader-writer's own type name and
            // the reward enum's type name.
            depends.Add(typeof(HeroRankReadWriter).AssemblyQualifiedName);
            depends.Add(typeof(HeroRank.RankReward).AssemblyQualifiedName);
            return depends;
        }
    }
}
