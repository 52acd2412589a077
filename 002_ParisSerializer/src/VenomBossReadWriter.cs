/*
 * Reads and writes the two VenomBoss-specific settings after the data handled by
 * WebUsingBossReadWriter. GetDependencies adds this read-writer's assembly-qualified name to the
 * inherited dependency list.
 */
using System.IO;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Game.Actor;

namespace ParisSerializer
{
  public class VenomBossReadWriter : WebUsingBossReadWriter
  {
		public override string LinkedClass()
		{
			return typeof(VenomBoss).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get {return 1096133430;}
		}

		/// <summary>
		/// A null obj becomes a new VenomBoss before base.Read fills the inherited part.
		/// </summary>
		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new VenomBoss();
			}

			base.Read(reader, ref obj);

			VenomBoss _venomBoss = (VenomBoss)obj;

			// The parry attack ID comes through the content manager first, then a single-byte
			// bool, in the same order as in Write.
			_venomBoss.ParryAttack = (Paris.Game.Data.EnemyAttackID) BinaryContentManager.Singleton.Read(reader);
			_venomBoss.RepositionAfterMeleeAttack = reader.ReadBoolean();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);

			VenomBoss _venomBoss = (VenomBoss)obj;

			BinaryContentManager.Singleton.Save(writer, _venomBoss.ParryAttack, null);
			writer.Write((bool)_venomBoss.RepositionAfterMeleeAttack);
		}

		public override List<string> GetDependencies(object obj)
		{
			VenomBoss _venomBoss = (VenomBoss)obj;

			List<string> _dependencies = base.GetDependencies(obj);

			_dependencies.Add(typeof(VenomBossReadWriter).AssemblyQualifiedName);

			return _dependencies;
		}
	}
}
