/*
 * Serializes a SpaceMine on top of the hazard read-writer. Attack, sound and animation identifiers
 * go through the shared BinaryContentManager, while durations and factors are written as raw
 * floats. Read mirrors Write one field at a time after the base class has handled inherited data,
 * so inserting a field in one method without the other shifts every later field. The closing
 * VulnerabilityBoxDepth range is stored as its Min and Max floats.
 */
using Paris.Engine.BinaryContent;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Actor;
using System.IO;

namespace ParisSerializer
{
	public class SpaceMineReadWriter : HazardReadWriter
	{
		#region BinaryReadWriter Members

		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.SpaceMine).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return 1765257423 ;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (null == obj)
			{
				// Construction happens only when obj is null; otherwise the given mine is filled
				// in place.
				obj = new Paris.Game.Actor.SpaceMine();
			}

			// call the base class on the object. This will read every properties inside the base class
			base.Read(reader,ref obj);

			Paris.Game.Actor.SpaceMine spacemine = (Paris.Game.Actor.SpaceMine)obj;

			// The object returned by the content manager is cast to the exact field type, so a
			// stream holding a different kind of entry at this position makes the cast throw an
			// InvalidCastException.
			spacemine.BodyAttack = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.MeleeAttackStats>)BinaryContentManager.Singleton.Read(reader);
			// Raw floats like this one take 4 bytes each and are read with no check on their
			// range.
			spacemine.BounceReflectFactor = reader.ReadSingle();
			spacemine.BounceSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
			spacemine.CooldownDuration = reader.ReadSingle();
			spacemine.CountdownAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			spacemine.CountdownDuration = reader.ReadSingle();
			spacemine.ExplodingAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			spacemine.ExplosionSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
			spacemine.IdleAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			spacemine.SpawningAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			spacemine.SpawningSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
			spacemine.TriggeredImpulseDecelerationFactor = reader.ReadSingle();
			spacemine.TriggeredImpulseSpeedFactor = reader.ReadSingle();
			spacemine.TriggeredSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
			// Min is read before Max, matching the two writes at the end of Write.
			float tmpspacemine_VulnerabilityBoxDepth1 = reader.ReadSingle();
			float tmpspacemine_VulnerabilityBoxDepth2 = reader.ReadSingle();
			spacemine.VulnerabilityBoxDepth = new Paris.Engine.Types.Range(tmpspacemine_VulnerabilityBoxDepth1, tmpspacemine_VulnerabilityBoxDepth2);

		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			// call the base class serialization code. This will serialize all properties inside the base class
			// and write the serialized value into the binary writer.
			base.Write(writer, obj,writeType);

			Paris.Game.Actor.SpaceMine spacemine = (Paris.Game.Actor.SpaceMine)obj;
			
			// Identifier fields are handed to BinaryContentManager.Save, which writes them in its
			// own format, and they must come back through its Read at the same position.
			BinaryContentManager.Singleton.Save(writer, spacemine.BodyAttack);
			writer.Write(spacemine.BounceReflectFactor);
			BinaryContentManager.Singleton.Save(writer, spacemine.BounceSound);
			writer.Write(spacemine.CooldownDuration);
			BinaryContentManager.Singleton.Save(writer, spacemine.CountdownAnim);
			writer.Write(spacemine.CountdownDuration);
			BinaryContentManager.Singleton.Save(writer, spacemine.ExplodingAnim);
			BinaryContentManager.Singleton.Save(writer, spacemine.ExplosionSound);
			BinaryContentManager.Singleton.Save(writer, spacemine.IdleAnim);
			BinaryContentManager.Singleton.Save(writer, spacemine.SpawningAnim);
			BinaryContentManager.Singleton.Save(writer, spacemine.SpawningSound);
			writer.Write(spacemine.TriggeredImpulseDecelerationFactor);
			writer.Write(spacemine.TriggeredImpulseSpeedFactor);
			BinaryContentManager.Singleton.Save(writer, spacemine.TriggeredSound);
			writer.Write(spacemine.VulnerabilityBoxDepth.Min);
			writer.Write(spacemine.VulnerabilityBoxDepth.Max);
		}

		public override System.Collections.Generic.List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.SpaceMine spacemine = (Paris.Game.Actor.SpaceMine)obj;
			System.Collections.Generic.List<string> dependencies = base.GetDependencies(obj);
			// Adds this writer's name after the entries from the base chain.
			dependencies.Add(typeof(SpaceMineReadWriter).AssemblyQualifiedName);
			return dependencies;
		}

		#endregion

	}
}
