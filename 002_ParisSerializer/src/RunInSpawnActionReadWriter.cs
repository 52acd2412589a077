/*
 * Serializes a RunInSpawnAction after the spawn-action base data: an animation override string,
 * two flags, two gravity floats, three more flags and two distances. Read mirrors Write field for
 * field, so the two methods must always be changed together.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.BinaryContent;

using Paris.Game.Actor;


namespace ParisSerializer
{
	public class RunInSpawnActionReadWriter : SpawnActionReadWriter
	{
        public override string LinkedClass()
        {
            return (typeof(RunInSpawnAction).AssemblyQualifiedName);
        }
        public override Int32 VERSION
        {
            get
            {
                return (-192404019);
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new RunInSpawnAction();
            }
            base.Read(reader, ref obj);
            RunInSpawnAction objCast = (RunInSpawnAction)obj;
                
                // The string comes first and is length-prefixed, so every field after it starts at
                // an offset that depends on its length.
                objCast.AnimOverride = reader.ReadString();
                objCast.FlyInFromTop = reader.ReadBoolean();
                objCast.ForceWalkSpeed = reader.ReadBoolean();
                objCast.GravityAcceleration = reader.ReadSingle();
                objCast.GravityMaxSpeed = reader.ReadSingle();
                // IsFlyIn, IsLanding and IsWalk are three separate one-byte flags. They are stored
                // independently, and nothing here requires exactly one of them to be set.
                objCast.IsFlyIn = reader.ReadBoolean();
                objCast.IsLanding = reader.ReadBoolean();
                objCast.IsWalk = reader.ReadBoolean();
                objCast.OffscreenDistance = reader.ReadSingle();
                objCast.RunInDistance = reader.ReadSingle();
        

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            RunInSpawnAction objCast = (RunInSpawnAction)obj;
                
                // A null AnimOverride is written as "", so it reads back as an empty string.
                writer.Write(objCast.AnimOverride == null ? "" : objCast.AnimOverride);
                writer.Write(objCast.FlyInFromTop);
                writer.Write(objCast.ForceWalkSpeed);
                writer.Write(objCast.GravityAcceleration);
                writer.Write(objCast.GravityMaxSpeed);
                writer.Write(objCast.IsFlyIn);
                writer.Write(objCast.IsLanding);
                writer.Write(objCast.IsWalk);
                writer.Write(objCast.OffscreenDistance);
                writer.Write(objCast.RunInDistance);
        

		}
		public override List<string> GetDependencies(Object obj)
		{
			RunInSpawnAction objCast = (RunInSpawnAction)obj;
			List<string> ret = base.GetDependencies(obj);
			// Appends this reader-writer's assembly-qualified name to the base list.
			ret.Add(typeof(RunInSpawnActionReadWriter).AssemblyQualifiedName);
			return (ret);
		}
	}
}
