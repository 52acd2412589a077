/*
 * Serializes a ShieldProjectile, which stores no fields of its own, so its stream layout is
 * exactly the burst projectile's. The work here is creating the right instance on read and naming
 * this class in the dependency list.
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
	public class ShieldProjectileReadWriter : BurstProjectileReadWriter
	{
		#region Overrides
		public override string LinkedClass()
		{
			return typeof(ShieldProjectile).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return -642685345;
			}
		}
		public override void Read(BinaryReader reader, ref object obj)
		{
			// This creation step matters: the burst and shot readers instantiate only when obj is
			// null, so without it a BurstProjectile would come back instead.
			if (obj == null) { obj = new ShieldProjectile(); }
			base.Read(reader, ref obj);
			var o = (ShieldProjectile)obj;
		}
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (ShieldProjectile)obj;
		}
		public override List<string> GetDependencies(object obj)
		{
			var o = (ShieldProjectile)obj;
			var result = new List<string>();
			// Entries are ordered base-first, e.g. the projectile entries, then Shot and
			// ShadowTypes, then Burst, and this class last.
			result.AddRange(base.GetDependencies(obj));
			result.Add(typeof(ShieldProjectileReadWriter).AssemblyQualifiedName);
			return result;
		}
		#endregion
	}
}
