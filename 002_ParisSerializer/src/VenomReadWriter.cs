/*
 * Serializes a Venom as the web-using player fields plus one 32-bit combo requirement. Read
 * creates the Venom before the base runs, because the web-using player reader does not instantiate
 * one, and then reads the extra int. Write appends that int after the base block.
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
	public class VenomReadWriter : WebUsingPlayerReadWriter
	{
		#region Overrides
		public override string LinkedClass()
		{
			return typeof(Venom).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return -1343422258;
			}
		}
		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null) { obj = new Venom(); }
			base.Read(reader, ref obj);
			var o = (Venom)obj;
			// This is the last 4 bytes of the record, matched by the single extra Write call
			// below.
			o.AchievementComboRequirement = reader.ReadInt32();
		}
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (Venom)obj;
			writer.Write(o.AchievementComboRequirement);
		}
		public override List<string> GetDependencies(object obj)
		{
			var o = (Venom)obj;
			var result = new List<string>();
			result.AddRange(base.GetDependencies(obj));
			result.Add(typeof(VenomReadWriter).AssemblyQualifiedName);
			return result;
		}
		#endregion
	}
}
