/*
 * Converts an AssemblyLineTrap to and from a binary stream, on top of the shadow-animated game
 * object read-writer. Read and Write each call the base class first and then handle this type's
 * own fields in one fixed order, so the two methods must stay in step field for field. Identifier
 * fields for animations, sound and attack go through the shared BinaryContentManager, while plain
 * numbers are written directly with BinaryWriter.
 */
using Paris.Engine.BinaryContent;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Actor;
using System.IO;

namespace ParisSerializer
{
	public class AssemblyLineTrapReadWriter : BasicShadowAnimatedGameObjectReadWriter
	{
		#region BinaryReadWriter Members

		public override string LinkedClass()
		{
			// Returns the assembly-qualified name of the game type this read-writer handles, so
			// the name carries the assembly identity as well as the namespace path.
			return typeof(Paris.Game.Actor.Trap.AssemblyLineTrap).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return 858316976 ;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			// A passed-in object is filled in place rather than replaced; only a null reference
			// causes a new trap to be created before the base class reads into it.
			if (null == obj)
			{
				obj = new Paris.Game.Actor.Trap.AssemblyLineTrap();
			}

			// call the base class on the object. This will read every properties inside the base class
			base.Read(reader,ref obj);

			Paris.Game.Actor.Trap.AssemblyLineTrap assemblylinetrap = (Paris.Game.Actor.Trap.AssemblyLineTrap)obj;

			// Fields are read in exactly the order Write saves them, and swapping any two lines
			// here without doing the same in Write would misalign every later value in the stream.
			assemblylinetrap.Hurt = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			assemblylinetrap.HurtSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
			assemblylinetrap.Idle = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			assemblylinetrap.OddsOfHavingProjectile = reader.ReadSingle();
			assemblylinetrap.ProjectileAttackOnHurt = (Paris.Game.Attacks.AttackID)BinaryContentManager.Singleton.Read(reader);
			assemblylinetrap.Speed = reader.ReadSingle();
			assemblylinetrap.Spread = reader.ReadInt32();
			// VulnerabilityBoxDepth is stored as two floats, the Range's Min first and then its
			// Max, matching the two writes near the end of Write.
			float tmpassemblylinetrap_VulnerabilityBoxDepth1 = reader.ReadSingle();
			float tmpassemblylinetrap_VulnerabilityBoxDepth2 = reader.ReadSingle();
			assemblylinetrap.VulnerabilityBoxDepth = new Paris.Engine.Types.Range(tmpassemblylinetrap_VulnerabilityBoxDepth1, tmpassemblylinetrap_VulnerabilityBoxDepth2);
			assemblylinetrap.Width = reader.ReadInt32();

		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			// call the base class serialization code. This will serialize all properties inside the base class
			// and write the serialized value into the binary writer.
			base.Write(writer, obj,writeType);

			Paris.Game.Actor.Trap.AssemblyLineTrap assemblylinetrap = (Paris.Game.Actor.Trap.AssemblyLineTrap)obj;
			
			BinaryContentManager.Singleton.Save(writer, assemblylinetrap.Hurt);
			BinaryContentManager.Singleton.Save(writer, assemblylinetrap.HurtSound);
			BinaryContentManager.Singleton.Save(writer, assemblylinetrap.Idle);
			writer.Write(assemblylinetrap.OddsOfHavingProjectile);
			BinaryContentManager.Singleton.Save(writer, assemblylinetrap.ProjectileAttackOnHurt);
			writer.Write(assemblylinetrap.Speed);
			writer.Write(assemblylinetrap.Spread);
			writer.Write(assemblylinetrap.VulnerabilityBoxDepth.Min);
			writer.Write(assemblylinetrap.VulnerabilityBoxDepth.Max);
			writer.Write(assemblylinetrap.Width);
		}

		public override System.Collections.Generic.List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.Trap.AssemblyLineTrap assemblylinetrap = (Paris.Game.Actor.Trap.AssemblyLineTrap)obj;
			System.Collections.Generic.List<string> dependencies = base.GetDependencies(obj);
			// Appends this read-writer's own type name after whatever the base chain reported, so
			// the list ends with the most derived writer.
			dependencies.Add(typeof(AssemblyLineTrapReadWriter).AssemblyQualifiedName);
			return dependencies;
		}

		#endregion

	}
}
