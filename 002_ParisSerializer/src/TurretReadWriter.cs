using Paris.Engine.BinaryContent;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Actor;
using System.IO;

namespace ParisSerializer
{
	/// <summary>
	/// Handles Turret: the Breakable fields followed by one attack ID. Subclass handlers read their
	/// own fields after this one.
	/// </summary>
	public class TurretReadWriter : BreakableReadWriter
	{
		#region BinaryReadWriter Members

		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.Turret).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				// Turret data is nested inside the data of every turret subclass, so changing it
				// also shifts their layout.
				return -1085240072 ;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (null == obj)
			{
				obj = new Paris.Game.Actor.Turret();
			}

			// call the base class on the object. This will read every properties inside the base class
			base.Read(reader,ref obj);

			Paris.Game.Actor.Turret turret = (Paris.Game.Actor.Turret)obj;

			// This is the only Turret field, so subclass data starts right after it.
			turret.ActiveAttack = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.MeleeAttackStats>)BinaryContentManager.Singleton.Read(reader);

		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			// call the base class serialization code. This will serialize all properties inside the base class
			// and write the serialized value into the binary writer.
			base.Write(writer, obj,writeType);

			Paris.Game.Actor.Turret turret = (Paris.Game.Actor.Turret)obj;
			
			BinaryContentManager.Singleton.Save(writer, turret.ActiveAttack);
		}

		public override System.Collections.Generic.List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.Turret turret = (Paris.Game.Actor.Turret)obj;
			System.Collections.Generic.List<string> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(TurretReadWriter).AssemblyQualifiedName);
			return dependencies;
		}

		#endregion

	}
}
