using Paris.Engine.BinaryContent;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Actor;
using System.IO;

namespace ParisSerializer
{
	/// <summary>
	/// Handles Magnet: the Breakable fields, then a flip flag and the shockwave attack.
	/// </summary>
	public class MagnetReadWriter : BreakableReadWriter
	{
		#region BinaryReadWriter Members

		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.Magnet).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return 1714942692 ;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (null == obj)
			{
				obj = new Paris.Game.Actor.Magnet();
			}

			// call the base class on the object. This will read every properties inside the base class
			base.Read(reader,ref obj);

			Paris.Game.Actor.Magnet magnet = (Paris.Game.Actor.Magnet)obj;

			// The flag is one boolean byte and comes before the attack ID, as in Write.
			magnet.HorizontallyFlipped = reader.ReadBoolean();
			magnet.ShockwaveAttack = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.MeleeAttackStats>)BinaryContentManager.Singleton.Read(reader);

		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			// call the base class serialization code. This will serialize all properties inside the base class
			// and write the serialized value into the binary writer.
			base.Write(writer, obj,writeType);

			Paris.Game.Actor.Magnet magnet = (Paris.Game.Actor.Magnet)obj;
			
			writer.Write(magnet.HorizontallyFlipped);
			// The attack ID goes through the content manager rather than a raw write. Read must
			// therefore use the content manager's Read at the same position.
			BinaryContentManager.Singleton.Save(writer, magnet.ShockwaveAttack);
		}

		public override System.Collections.Generic.List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.Magnet magnet = (Paris.Game.Actor.Magnet)obj;
			System.Collections.Generic.List<string> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(MagnetReadWriter).AssemblyQualifiedName);
			return dependencies;
		}

		#endregion

	}
}
