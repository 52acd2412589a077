/*
 * Serializes a JumpToPositionSpawnAction after the spawn-action base data as three floats and one
 * bool, 13 bytes in all, in the order AngleHorizontal, AngleVertical, EndAtPeak, Speed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.BinaryContent;

using Paris.Game.Actor;


namespace ParisSerializer
{
	public class JumpToPositionSpawnActionReadWriter : SpawnActionReadWriter
	{
        public override string LinkedClass()
        {
            return (typeof(JumpToPositionSpawnAction).AssemblyQualifiedName);
        }
        public override Int32 VERSION
        {
            get
            {
                return (2062264414);
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new JumpToPositionSpawnAction();
            }
            // The base class reads its part first, and the fields below follow it directly in the
            // stream.
            base.Read(reader, ref obj);
            JumpToPositionSpawnAction objCast = (JumpToPositionSpawnAction)obj;
                
                objCast.AngleHorizontal = reader.ReadSingle();
                objCast.AngleVertical = reader.ReadSingle();
                // EndAtPeak is a single byte sitting between floats, so Read and Write must both
                // place it third.
                objCast.EndAtPeak = reader.ReadBoolean();
                objCast.Speed = reader.ReadSingle();
        

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            JumpToPositionSpawnAction objCast = (JumpToPositionSpawnAction)obj;
                
                writer.Write(objCast.AngleHorizontal);
                writer.Write(objCast.AngleVertical);
                // Written third to match Read; moving it would make Speed read from misaligned
                // bytes.
                writer.Write(objCast.EndAtPeak);
                writer.Write(objCast.Speed);
        

		}
		public override List<string> GetDependencies(Object obj)
		{
			JumpToPositionSpawnAction objCast = (JumpToPositionSpawnAction)obj;
			List<string> ret = base.GetDependencies(obj);
			// Adds this reader-writer's assembly-qualified name to the list from the base class.
			ret.Add(typeof(JumpToPositionSpawnActionReadWriter).AssemblyQualifiedName);
			return (ret);
		}
	}
}
