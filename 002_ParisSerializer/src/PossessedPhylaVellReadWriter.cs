/*
 * Converts a PossessedPhylaVell's boss-specific settings to and from binary, after the
 * BossReadWriter data. Write emits plain floats directly but routes the attack and animation IDs
 * through BinaryContentManager.Singleton. Read consumes the values in exactly the same sequence,
 * casting each content-manager result back to its ID type. GetDependencies extends the base list
 * with this read-writer's own assembly-qualified name.
 */
using System.IO;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Game.Actor;

namespace ParisSerializer
{
  public class PossessedPhylaVellReadWriter : BossReadWriter
  {
		public override string LinkedClass()
		{
			return typeof(PossessedPhylaVell).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get {return 1599014552;}
		}

		/// <summary>
		/// base.Read must run before any field here, since the base data comes first in the stream.
		/// A null obj is first replaced with a new PossessedPhylaVell.
		/// </summary>
		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new PossessedPhylaVell();
			}

			base.Read(reader, ref obj);

			PossessedPhylaVell _possessedPhylaVell = (PossessedPhylaVell)obj;

			// Each content-manager read is cast to the type Write saved at the same position, so
			// these reads must stay in the same order as the Save calls in Write.
			_possessedPhylaVell.CosmicSlashFollowUpIn = (Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader);
			_possessedPhylaVell.CosmicSlashFollowUpOut = (Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader);
			_possessedPhylaVell.DodgeAnim = (Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader);
			_possessedPhylaVell.FollowUpCosmicSlashTriggerDelay = reader.ReadSingle();
			_possessedPhylaVell.FollowUpSwordThrowTriggerDelay = reader.ReadSingle();
			_possessedPhylaVell.ParryAttack = (Paris.Game.Data.EnemyAttackID) BinaryContentManager.Singleton.Read(reader);
			_possessedPhylaVell.RoamDodgeTimer = reader.ReadSingle();
			_possessedPhylaVell.SwordThrowFollowUp = (Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader);
			// TeleportOffsetToPlayer is rebuilt from three singles in X, Y, Z order, 12 bytes in
			// all.
			float _teleportOffsetToPlayer_X = (float) reader.ReadSingle();
			float _teleportOffsetToPlayer_Y = (float) reader.ReadSingle();
			float _teleportOffsetToPlayer_Z = (float) reader.ReadSingle();
			_possessedPhylaVell.TeleportOffsetToPlayer = new Microsoft.Xna.Framework.Vector3(_teleportOffsetToPlayer_X, _teleportOffsetToPlayer_Y, _teleportOffsetToPlayer_Z);
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);

			PossessedPhylaVell _possessedPhylaVell = (PossessedPhylaVell)obj;

			// IDs are saved through the shared content manager rather than written as primitives.
			// Their encoding is therefore decided there, and this class only fixes their position
			// in the stream.
			BinaryContentManager.Singleton.Save(writer, _possessedPhylaVell.CosmicSlashFollowUpIn, null);
			BinaryContentManager.Singleton.Save(writer, _possessedPhylaVell.CosmicSlashFollowUpOut, null);
			BinaryContentManager.Singleton.Save(writer, _possessedPhylaVell.DodgeAnim, null);
			writer.Write((float)_possessedPhylaVell.FollowUpCosmicSlashTriggerDelay);
			writer.Write((float)_possessedPhylaVell.FollowUpSwordThrowTriggerDelay);
			BinaryContentManager.Singleton.Save(writer, _possessedPhylaVell.ParryAttack, null);
			writer.Write((float)_possessedPhylaVell.RoamDodgeTimer);
			BinaryContentManager.Singleton.Save(writer, _possessedPhylaVell.SwordThrowFollowUp, null);
			writer.Write((float)_possessedPhylaVell.TeleportOffsetToPlayer.X);
			writer.Write((float)_possessedPhylaVell.TeleportOffsetToPlayer.Y);
			writer.Write((float)_possessedPhylaVell.TeleportOffsetToPlayer.Z);
		}

		public override List<string> GetDependencies(object obj)
		{
			PossessedPhylaVell _possessedPhylaVell = (PossessedPhylaVell)obj;

			List<string> _dependencies = base.GetDependencies(obj);

			_dependencies.Add(typeof(PossessedPhylaVellReadWriter).AssemblyQualifiedName);

			return _dependencies;
		}
	}
}
