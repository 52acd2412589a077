/*
 * Serializes a DropAttackAnticSpawnAction after the spawn-action base data: two float durations, a
 * ground-effect name string and a two-float target area, read back in the order they are written.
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


namespace ParisSerializer
{
	public class DropAttackAnticSpawnActionReadWriter : SpawnActionReadWriter
	{
        public override string LinkedClass()
        {
            return (typeof(DropAttackAnticSpawnAction).AssemblyQualifiedName);
        }
        public override Int32 VERSION
        {
            get
            {
                return (280216855);
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new DropAttackAnticSpawnAction();
            }
            base.Read(reader, ref obj);
            DropAttackAnticSpawnAction objCast = (DropAttackAnticSpawnAction)obj;
                
                objCast.Duration = reader.ReadSingle();
                objCast.FXDuration = reader.ReadSingle();
                // BinaryReader.ReadString expects a length prefix followed by the characters,
                // which Write supplies through BinaryWriter.Write(string).
                objCast.GroundFX = reader.ReadString();
                float targetArea_X = reader.ReadSingle();
                float targetArea_Y = reader.ReadSingle();
                objCast.TargetArea = new Vector2(targetArea_X, targetArea_Y);
        

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            DropAttackAnticSpawnAction objCast = (DropAttackAnticSpawnAction)obj;
                
                writer.Write(objCast.Duration);
                writer.Write(objCast.FXDuration);
                // Null is written as the empty string because BinaryWriter.Write(string) throws on
                // null. A null GroundFX therefore comes back as "" rather than null.
                writer.Write(objCast.GroundFX == null ? "" : objCast.GroundFX);
                // TargetArea follows as X then Y, 8 bytes that Read reassembles into a Vector2.
                writer.Write(objCast.TargetArea.X);
                writer.Write(objCast.TargetArea.Y);
        

		}
		public override List<string> GetDependencies(Object obj)
		{
			DropAttackAnticSpawnAction objCast = (DropAttackAnticSpawnAction)obj;
			List<string> ret = base.GetDependencies(obj);
			// Appends this reader-writer's assembly-qualified name to the base dependency list.
			ret.Add(typeof(DropAttackAnticSpawnActionReadWriter).AssemblyQualifiedName);
			return (ret);
		}
	}
}
