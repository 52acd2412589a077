/*
 * Converts a Boulder to and from a binary stream, on top of the hazard fields that
 * HazardReadWriter handles. Read creates a Boulder when none is given, lets the base class consume
 * its part of the stream, then reads this type's fields. Write emits the base part, then the same
 * fields in the same order. The two field sequences must stay in lockstep, because nothing in the
 * stream marks where one field ends except its fixed size or its prefix.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Paris.Game.Actor;
using Paris.Engine.Audio;


namespace ParisSerializer
{
	public class BoulderReadWriter : HazardReadWriter
	{
        public override string LinkedClass()
        {
            // The assembly-qualified name ties this reader-writer to the Boulder type, including
            // the assembly that holds it.
            return (typeof(Boulder).AssemblyQualifiedName);
        }
        public override Int32 VERSION
        {
            get
            {
                return (-946102225);
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Boulder();
            }
            // Base fields come first in the stream, as Write places them, so this call must run
            // before the reads below.
            base.Read(reader, ref obj);
            Boulder objCast = (Boulder)obj;
                
                objCast.IgnorePlayfieldCollisions = reader.ReadBoolean();
                objCast.MovementAcceleration = reader.ReadSingle();
                // MovementDir is stored as two consecutive 4-byte floats, X then Y, and is rebuilt
                // here as a Vector2.
                float movementDir_X = reader.ReadSingle();
                float movementDir_Y = reader.ReadSingle();
                objCast.MovementDir = new Vector2(movementDir_X, movementDir_Y);
                objCast.MovementSpeed = reader.ReadSingle();
                // Sound IDs are not laid out inline but decoded by BinaryContentManager.Singleton,
                // so the matching Save in Write must sit at the same position.
                objCast.RollSoundLoop = (SoundID)BinaryContentManager.Singleton.Read(reader);
                objCast.RollSoundRequireOnGround = reader.ReadBoolean();
                objCast.SpawnSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
                objCast.UseGravity = reader.ReadBoolean();
        

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            Boulder objCast = (Boulder)obj;
                
                writer.Write(objCast.IgnorePlayfieldCollisions);
                writer.Write(objCast.MovementAcceleration);
                writer.Write(objCast.MovementDir.X);
                writer.Write(objCast.MovementDir.Y);
                writer.Write(objCast.MovementSpeed);
                BinaryContentManager.Singleton.Save(writer, objCast.RollSoundLoop, null);
                writer.Write(objCast.RollSoundRequireOnGround);
                BinaryContentManager.Singleton.Save(writer, objCast.SpawnSound, null);
                writer.Write(objCast.UseGravity);
        

		}
		public override List<string> GetDependencies(Object obj)
		{
			Boulder objCast = (Boulder)obj;
			List<string> ret = base.GetDependencies(obj);
			// Adds this reader-writer's own assembly-qualified name to whatever the base class
			// contributed.
			ret.Add(typeof(BoulderReadWriter).AssemblyQualifiedName);
			return (ret);
		}
	}
}
