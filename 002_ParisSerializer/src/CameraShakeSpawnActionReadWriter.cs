/*
 * Serializes a CameraShakeSpawnAction after the common spawn-action data from
 * SpawnActionReadWriter: one bool, four floats and a two-float intensity vector. Read fills a new
 * or supplied instance in exactly the order Write emits them, so reordering either side shifts
 * every later field.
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
	public class CameraShakeSpawnActionReadWriter : SpawnActionReadWriter
	{
        public override string LinkedClass()
        {
            return (typeof(CameraShakeSpawnAction).AssemblyQualifiedName);
        }
        public override Int32 VERSION
        {
            get
            {
                return (1580335886);
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new CameraShakeSpawnAction();
            }
            // Reads the SpawnActionReadWriter portion first, because Write placed it ahead of the
            // fields below.
            base.Read(reader, ref obj);
            CameraShakeSpawnAction objCast = (CameraShakeSpawnAction)obj;
                
                // After the base data, CanRumble takes 1 byte, followed by four 4-byte floats, 17
                // bytes in all before the intensity.
                objCast.CanRumble = reader.ReadBoolean();
                objCast.PlaybackDuration = reader.ReadSingle();
                objCast.ShakeDelayInitial = reader.ReadSingle();
                objCast.ShakeDelayRepeat = reader.ReadSingle();
                objCast.ShakeDuration = reader.ReadSingle();
                // ShakeIntensity takes 8 more bytes, X then Y, which makes 25 bytes of fields
                // specific to this type.
                float shakeIntensity_X = reader.ReadSingle();
                float shakeIntensity_Y = reader.ReadSingle();
                objCast.ShakeIntensity = new Vector2(shakeIntensity_X, shakeIntensity_Y);
        

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            CameraShakeSpawnAction objCast = (CameraShakeSpawnAction)obj;
                
                writer.Write(objCast.CanRumble);
                writer.Write(objCast.PlaybackDuration);
                writer.Write(objCast.ShakeDelayInitial);
                writer.Write(objCast.ShakeDelayRepeat);
                writer.Write(objCast.ShakeDuration);
                writer.Write(objCast.ShakeIntensity.X);
                writer.Write(objCast.ShakeIntensity.Y);
        

		}
		public override List<string> GetDependencies(Object obj)
		{
			CameraShakeSpawnAction objCast = (CameraShakeSpawnAction)obj;
			List<string> ret = base.GetDependencies(obj);
			// Returns the base dependencies with this reader-writer's assembly-qualified name
			// appended.
			ret.Add(typeof(CameraShakeSpawnActionReadWriter).AssemblyQualifiedName);
			return (ret);
		}
	}
}
