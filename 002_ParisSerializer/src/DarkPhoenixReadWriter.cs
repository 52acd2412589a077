/*
 * Reads and writes a DarkPhoenix's boss-specific settings as binary, after the data handled by
 * BossReadWriter. Read and Write each call the base first and then handle the same fields in the
 * same order, so any change to one must be mirrored in the other. GetDependencies appends this
 * read-writer's assembly-qualified name to the base list.
 */
using System.IO;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Game.Actor;

namespace ParisSerializer
{
  public class DarkPhoenixReadWriter : BossReadWriter
  {
		public override string LinkedClass()
		{
			return typeof(DarkPhoenix).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get {return 51138066;}
		}

		/// <summary>
		/// When obj is null, a new DarkPhoenix is created and filled. Otherwise the caller's
		/// existing instance is filled in place and handed back through ref.
		/// </summary>
		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new DarkPhoenix();
			}

			base.Read(reader, ref obj);

			DarkPhoenix _darkPhoenix = (DarkPhoenix)obj;

			// ChargeAnticTime is stored as three consecutive singles (Easy, Normal, Hard), 12
			// bytes in all, in the order Write emits them.
			float _chargeAnticTime_Easy = (float) reader.ReadSingle();
			float _chargeAnticTime_Normal = (float) reader.ReadSingle();
			float _chargeAnticTime_Hard = (float) reader.ReadSingle();
			_darkPhoenix.ChargeAnticTime = new Paris.Engine.Data.DifficultyFloat(_chargeAnticTime_Easy, _chargeAnticTime_Normal, _chargeAnticTime_Hard);
			_darkPhoenix.DistanceYBetweenCharge = reader.ReadSingle();
			_darkPhoenix.FlamesFXPath = (string)reader.ReadString();
			_darkPhoenix.MinDistanceYBetweenCharge = reader.ReadSingle();
			_darkPhoenix.PullSpeed = reader.ReadSingle();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);

			DarkPhoenix _darkPhoenix = (DarkPhoenix)obj;

			writer.Write((float)_darkPhoenix.ChargeAnticTime.Easy);
			writer.Write((float)_darkPhoenix.ChargeAnticTime.Normal);
			writer.Write((float)_darkPhoenix.ChargeAnticTime.Hard);
			writer.Write((float)_darkPhoenix.DistanceYBetweenCharge);
			// A null FlamesFXPath is written as an empty string, so after a round trip Read yields
			// an empty string rather than null.
			writer.Write((string)(_darkPhoenix.FlamesFXPath != null ? _darkPhoenix.FlamesFXPath : ""));
			writer.Write((float)_darkPhoenix.MinDistanceYBetweenCharge);
			writer.Write((float)_darkPhoenix.PullSpeed);
		}

		public override List<string> GetDependencies(object obj)
		{
			DarkPhoenix _darkPhoenix = (DarkPhoenix)obj;

			List<string> _dependencies = base.GetDependencies(obj);

			_dependencies.Add(typeof(DarkPhoenixReadWriter).AssemblyQualifiedName);

			return _dependencies;
		}
	}
}
