/*
 * Serializes a ThanosTurret after the turret read-writer has handled inherited data, then stores
 * six animation and attack identifiers through the shared BinaryContentManager. Two of them,
 * DeathAnimation and SpawnAnim, are reached through a cast to Breakable. Read and Write list the
 * six identifiers in the same order and must stay aligned.
 */
using Paris.Engine.BinaryContent;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Actor;
using System.IO;

namespace ParisSerializer
{
	public class ThanosTurretReadWriter : TurretReadWriter
	{
		#region BinaryReadWriter Members

		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.ThanosTurret).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return -1832193947 ;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (null == obj)
			{
				obj = new Paris.Game.Actor.ThanosTurret();
			}

			// call the base class on the object. This will read every properties inside the base class
			base.Read(reader,ref obj);

			// Casting to Breakable makes DeathAnimation and SpawnAnim bind to the members declared
			// on that class, which matters if ThanosTurret declares members of the same name that
			// hide them.
			Paris.Game.Actor.ThanosTurret thanosturret = (Paris.Game.Actor.ThanosTurret)obj;

			((Paris.Game.Actor.Breakable)thanosturret).DeathAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			// The diagonal attack and animations sit between the two Breakable fields in the
			// stream, so the reading order here must match Write exactly.
			thanosturret.DiagonalAttack = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.MeleeAttackStats>)BinaryContentManager.Singleton.Read(reader);
			thanosturret.DiagonalDeathAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			thanosturret.DiagonalIdleAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			thanosturret.DiagonalSpawnAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			((Paris.Game.Actor.Breakable)thanosturret).SpawnAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);

		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			// call the base class serialization code. This will serialize all properties inside the base class
			// and write the serialized value into the binary writer.
			base.Write(writer, obj,writeType);

			Paris.Game.Actor.ThanosTurret thanosturret = (Paris.Game.Actor.ThanosTurret)obj;
			
			// This uses the same cast as Read, so the value saved is the one Read later assigns
			// back to the Breakable member.
			BinaryContentManager.Singleton.Save(writer, ((Paris.Game.Actor.Breakable)thanosturret).DeathAnimation);
			BinaryContentManager.Singleton.Save(writer, thanosturret.DiagonalAttack);
			BinaryContentManager.Singleton.Save(writer, thanosturret.DiagonalDeathAnim);
			BinaryContentManager.Singleton.Save(writer, thanosturret.DiagonalIdleAnim);
			BinaryContentManager.Singleton.Save(writer, thanosturret.DiagonalSpawnAnim);
			BinaryContentManager.Singleton.Save(writer, ((Paris.Game.Actor.Breakable)thanosturret).SpawnAnim);
		}

		public override System.Collections.Generic.List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.ThanosTurret thanosturret = (Paris.Game.Actor.ThanosTurret)obj;
			System.Collections.Generic.List<string> dependencies = base.GetDependencies(obj);
			// Adds this writer's type name after those reported by the base chain.
			dependencies.Add(typeof(ThanosTurretReadWriter).AssemblyQualifiedName);
			return dependencies;
		}

		#endregion

	}
}
