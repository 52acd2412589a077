/*
 * Serializes a Wolverine as the player fields plus grab and block tuning: a stab count, two lunge
 * force vectors for ground and air, and two timing values. Read creates the Wolverine when none is
 * given, lets the player reader fill the inherited block, then reads the extra fields in the order
 * Write emits them. GetDependencies adds this class's name after the player list.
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
	public class WolverineReadWriter : PlayerReadWriter
	{
		#region Overrides
		public override string LinkedClass()
		{
			return typeof(Wolverine).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return -2100763703;
			}
		}
		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null) { obj = new Wolverine(); }
			base.Read(reader, ref obj);
			var o = (Wolverine)obj;
			// After the base data this adds 36 bytes: a 4-byte int, two vectors of three 4-byte
			// floats (24 bytes), and two 4-byte floats.
			o.FeralGrabMaxStabs = reader.ReadInt32();
			{ float x = reader.ReadSingle(); float y = reader.ReadSingle(); float z = reader.ReadSingle(); o.GrabLungeForce = new Vector3(x, y, z); }
			{ float x = reader.ReadSingle(); float y = reader.ReadSingle(); float z = reader.ReadSingle(); o.GrabLungeForceAir = new Vector3(x, y, z); }
			o.HoldBlockReleaseTime = reader.ReadSingle();
			o.HoldGrabMaxIdleTime = reader.ReadSingle();
		}
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (Wolverine)obj;
			// Each vector below is written component by component as X, Y, Z, matching the three
			// ReadSingle calls per vector in Read.
			writer.Write(o.FeralGrabMaxStabs);
			{ writer.Write(o.GrabLungeForce.X); writer.Write(o.GrabLungeForce.Y); writer.Write(o.GrabLungeForce.Z); }
			{ writer.Write(o.GrabLungeForceAir.X); writer.Write(o.GrabLungeForceAir.Y); writer.Write(o.GrabLungeForceAir.Z); }
			writer.Write(o.HoldBlockReleaseTime);
			writer.Write(o.HoldGrabMaxIdleTime);
		}
		public override List<string> GetDependencies(object obj)
		{
			var o = (Wolverine)obj;
			var result = new List<string>();
			result.AddRange(base.GetDependencies(obj));
			result.Add(typeof(WolverineReadWriter).AssemblyQualifiedName);
			return result;
		}
		#endregion
	}
}
