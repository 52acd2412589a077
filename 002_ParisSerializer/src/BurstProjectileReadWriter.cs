/*
 * Serializes a BurstProjectile by adding five trail and hitbox settings after the fields that the
 * shot projectile reader-writer handles. Read and Write both call the base first, so the stream
 * holds the inherited block and then these values in a fixed order. GetDependencies extends the
 * base list with this class's own name.
 */
using System.Collections.Generic;
using System.IO;

using Paris;
using Paris.Game;
using Paris.Engine;
using Paris.Game.Actor;
using Paris.Engine.Graphics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class BurstProjectileReadWriter : ShotProjectileReadWriter
	{
		#region Overrides
		public override string LinkedClass()
		{
			return typeof(BurstProjectile).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return -432484529;
			}
		}
		public override void Read(BinaryReader reader, ref object obj)
		{
			// A null obj is replaced with a BurstProjectile before the base runs. The shot reader
			// then sees a non-null object and keeps this derived type.
			if (obj == null) { obj = new BurstProjectile(); }
			base.Read(reader, ref obj);
			var o = (BurstProjectile)obj;
			// These five values follow the inherited block and take 14 bytes (1+1+4+4+4). Their
			// order must mirror Write exactly.
			o.ExtendHitbox = reader.ReadBoolean();
			o.HasTrail = reader.ReadBoolean();
			o.TrailInterpolationLevel = reader.ReadInt32();
			o.TrailInterval = reader.ReadSingle();
			o.TrailSize = reader.ReadInt32();
		}
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (BurstProjectile)obj;
			writer.Write(o.ExtendHitbox);
			writer.Write(o.HasTrail);
			writer.Write(o.TrailInterpolationLevel);
			writer.Write(o.TrailInterval);
			writer.Write(o.TrailSize);
		}
		public override List<string> GetDependencies(object obj)
		{
			var o = (BurstProjectile)obj;
			var result = new List<string>();
			result.AddRange(base.GetDependencies(obj));
			result.Add(typeof(BurstProjectileReadWriter).AssemblyQualifiedName);
			return result;
		}
		#endregion
	}
}
