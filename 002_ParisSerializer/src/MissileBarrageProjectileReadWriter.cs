/*
 * Reads and writes MissileBarrageProjectile by appending three Single fields after everything
 * ShotProjectileReadWriter handles, so the derived part of each record is a fixed twelve bytes.
 */
using System.IO;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Engine;
using Paris.Engine.Graphics;
using System;
using Paris.Engine.Audio;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Actor;
using Paris.Game.Damage;
using Paris.Game.Attacks;

namespace ParisSerializer
{
	public class MissileBarrageProjectileReadWriter : ShotProjectileReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(MissileBarrageProjectile).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return 626214048; }
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			// A null obj becomes a MissileBarrageProjectile before base.Read, so the inherited
			// layers fill this derived instance.
			if (obj == null) obj = new MissileBarrageProjectile();
			
			base.Read(reader, ref obj);


			var objType = (MissileBarrageProjectile)obj;
			// Must follow Write's order: target width, falling delay, then targeting delay, four
			// bytes each.
			objType.TargetAreaWidth = reader.ReadSingle();
			objType.TimeBeforeFalling = reader.ReadSingle();
			objType.TimeBeforeTargeting = reader.ReadSingle();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);

			var objType = (MissileBarrageProjectile)obj;
			writer.Write(objType.TargetAreaWidth); //Single TargetAreaWidth 
			writer.Write(objType.TimeBeforeFalling); //Single TimeBeforeFalling 
			writer.Write(objType.TimeBeforeTargeting); //Single TimeBeforeTargeting 
		}

		public override List<string> GetDependencies(object obj)
		{
			var objType = (MissileBarrageProjectile)obj;

			List<string> dependencies = base.GetDependencies(obj);
			// No enum or other extra type is stored here, so only this reader-writer's own name is
			// added.
			dependencies.Add(typeof(MissileBarrageProjectileReadWriter).AssemblyQualifiedName);
		
			return dependencies;
		}
	}
}
