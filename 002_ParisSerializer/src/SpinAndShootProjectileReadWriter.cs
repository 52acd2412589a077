/*
 * Serializes SpinAndShootProjectile by appending its spin-and-shoot settings after the fields
 * ShotProjectileReadWriter handles. These are two animation IDs, two Booleans, an end-spin sound
 * ID, a Single and two Vector3 directions. Read and Write list them in the same order.
 * GetDependencies adds only this reader-writer, since no enum is stored.
 */
using System.IO;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Engine;
using Paris.Engine.Graphics;
using System;
using Paris.Engine.Audio;
using Paris.Game.Actor;
using Paris.Engine.Graphics.Animations;

namespace ParisSerializer
{
	public class SpinAndShootProjectileReadWriter : ShotProjectileReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(SpinAndShootProjectile).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return 356151452; }
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			// A null obj is replaced by a SpinAndShootProjectile before base.Read, so the
			// inherited layers fill this derived instance.
			if (obj == null) obj = new SpinAndShootProjectile();
			
			base.Read(reader, ref obj);


			var objType = (SpinAndShootProjectile)obj;
			// The two animation IDs and the sound ID are read back through the
			// BinaryContentManager singleton at the same positions where Write saved them.
			objType.AnimationShoot = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			objType.AnimationSpin = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			objType.CanDieDuringSpin = reader.ReadBoolean();
			objType.CanHurtDuringSpin = reader.ReadBoolean();
			objType.EndSpinSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
			objType.MinimumSpinTime = reader.ReadSingle();
			// Each Vector3 is three Singles, X, Y, Z, twelve bytes in all. For example, a
			// direction of (1, 0, 0) is stored as 1.0, 0.0, 0.0 and rebuilt by the constructor.
			float ShootAtDirectionX = reader.ReadSingle(); float ShootAtDirectionY = reader.ReadSingle(); float ShootAtDirectionZ = reader.ReadSingle();
			objType.ShootAtDirection = new Vector3(ShootAtDirectionX, ShootAtDirectionY, ShootAtDirectionZ);
			float StartBlinkAtDirectionX = reader.ReadSingle(); float StartBlinkAtDirectionY = reader.ReadSingle(); float StartBlinkAtDirectionZ = reader.ReadSingle();
			objType.StartBlinkAtDirection = new Vector3(StartBlinkAtDirectionX, StartBlinkAtDirectionY, StartBlinkAtDirectionZ);
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);

			var objType = (SpinAndShootProjectile)obj;
			BinaryContentManager.Singleton.Save(writer, objType.AnimationShoot); //Paris.Engine.Graphics.Animations.AnimationID AnimationShoot 
			BinaryContentManager.Singleton.Save(writer, objType.AnimationSpin); //Paris.Engine.Graphics.Animations.AnimationID AnimationSpin 
			writer.Write(objType.CanDieDuringSpin); //Boolean CanDieDuringSpin 
			writer.Write(objType.CanHurtDuringSpin); //Boolean CanHurtDuringSpin 
			BinaryContentManager.Singleton.Save(writer, objType.EndSpinSound); // Paris.Engine.Audio.SoundID EndSpinSound 
			writer.Write(objType.MinimumSpinTime); //Single MinimumSpinTime 
				// The vectors are split into components in the same X, Y, Z order that Read uses
				// to rebuild them.
				writer.Write(objType.ShootAtDirection.X); //Microsoft.Xna.Framework.Vector3 ShootAtDirection
				writer.Write(objType.ShootAtDirection.Y); //Microsoft.Xna.Framework.Vector3 ShootAtDirection
				writer.Write(objType.ShootAtDirection.Z); //Microsoft.Xna.Framework.Vector3 ShootAtDirection
				writer.Write(objType.StartBlinkAtDirection.X); //Microsoft.Xna.Framework.Vector3 StartBlinkAtDirection
				writer.Write(objType.StartBlinkAtDirection.Y); //Microsoft.Xna.Framework.Vector3 StartBlinkAtDirection
				writer.Write(objType.StartBlinkAtDirection.Z); //Microsoft.Xna.Framework.Vector3 StartBlinkAtDirection
		}

		public override List<string> GetDependencies(object obj)
		{
			var objType = (SpinAndShootProjectile)obj;

			List<string> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(SpinAndShootProjectileReadWriter).AssemblyQualifiedName);
		
			return dependencies;
		}
	}
}
