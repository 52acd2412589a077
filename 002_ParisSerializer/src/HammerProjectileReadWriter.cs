/*
 * Serializes a HammerProjectile as the shot projectile fields followed by two single-precision
 * limits. Read creates the instance when none is supplied, lets the base fill the inherited data,
 * then reads the two floats. Write emits them in the same order, and GetDependencies appends this
 * class's name to the base list.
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
	public class HammerProjectileReadWriter : ShotProjectileReadWriter
	{
		#region Overrides
		public override string LinkedClass()
		{
			return typeof(HammerProjectile).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return 499008697;
			}
		}
		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null) { obj = new HammerProjectile(); }
			base.Read(reader, ref obj);
			var o = (HammerProjectile)obj;
			// Two 4-byte floats, 8 bytes in total, come right after the inherited block, in the
			// order Write emits them.
			o.MaxFlyDistance = reader.ReadSingle();
			o.MaxIdleTime = reader.ReadSingle();
		}
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (HammerProjectile)obj;
			writer.Write(o.MaxFlyDistance);
			writer.Write(o.MaxIdleTime);
		}
		public override List<string> GetDependencies(object obj)
		{
			var o = (HammerProjectile)obj;
			var result = new List<string>();
			result.AddRange(base.GetDependencies(obj));
			result.Add(typeof(HammerProjectileReadWriter).AssemblyQualifiedName);
			return result;
		}
		#endregion
	}
}
