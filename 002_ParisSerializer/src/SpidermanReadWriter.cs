/*
 * Serializes a Spiderman as the web-using player block followed by a combo requirement count, a
 * flag for converting dodged projectiles and an attack ID for the web pull. The attack ID goes
 * through the BinaryContentManager singleton like the base class's web pull attacks. The other two
 * values use BinaryReader and BinaryWriter directly, in the same order on both sides.
 */
using System.Collections.Generic;
using System.IO;

using Paris;
using Paris.Game;
using Paris.Engine;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Engine.Graphics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class SpidermanReadWriter : WebUsingPlayerReadWriter
	{
		#region Overrides
		public override string LinkedClass()
		{
			return typeof(Spiderman).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return -736525445;
			}
		}
		public override void Read(BinaryReader reader, ref object obj)
		{
			// Spiderman must be created here because the web-using player reader does not create
			// an instance itself.
			if (obj == null) { obj = new Spiderman(); }
			base.Read(reader, ref obj);
			var o = (Spiderman)obj;
			o.AchievementComboRequirement = reader.ReadInt32();
			o.ConvertDodgedProjectilesToPassive = reader.ReadBoolean();
			// This attack ID is cast from the object that the content manager returns and pairs
			// with the Save at the end of Write.
			o.WebPullDeliveredAttack = (AttackID)BinaryContentManager.Singleton.Read(reader);
		}
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (Spiderman)obj;
			writer.Write(o.AchievementComboRequirement);
			writer.Write(o.ConvertDodgedProjectilesToPassive);
			BinaryContentManager.Singleton.Save(writer, o.WebPullDeliveredAttack);
		}
		public override List<string> GetDependencies(object obj)
		{
			var o = (Spiderman)obj;
			var result = new List<string>();
			result.AddRange(base.GetDependencies(obj));
			result.Add(typeof(SpidermanReadWriter).AssemblyQualifiedName);
			return result;
		}
		#endregion
	}
}
