using Paris.Engine.BinaryContent;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Actor;
using System.IO;

namespace ParisSerializer
{
	/// <summary>
	/// Handles KnullSpire. It adds no fields of its own, so its data is exactly the
	/// BreakableSpawner data.
	/// </summary>
	public class KnullSpireReadWriter : BreakableSpawnerReadWriter
	{
		#region BinaryReadWriter Members

		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.KnullSpire).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				// The version still identifies this handler even though it writes no fields of its
				// own.
				return 1732625178 ;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (null == obj)
			{
				obj = new Paris.Game.Actor.KnullSpire();
			}

			// call the base class on the object. This will read every properties inside the base class
			base.Read(reader,ref obj);

			// Nothing follows the base data, so Read and Write must stay empty here together.
			Paris.Game.Actor.KnullSpire knullspire = (Paris.Game.Actor.KnullSpire)obj;


		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			// call the base class serialization code. This will serialize all properties inside the base class
			// and write the serialized value into the binary writer.
			base.Write(writer, obj,writeType);

			Paris.Game.Actor.KnullSpire knullspire = (Paris.Game.Actor.KnullSpire)obj;
			
		}

		public override System.Collections.Generic.List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.KnullSpire knullspire = (Paris.Game.Actor.KnullSpire)obj;
			System.Collections.Generic.List<string> dependencies = base.GetDependencies(obj);
			// Registering this handler keeps KnullSpire objects resolvable even though it adds no
			// fields.
			dependencies.Add(typeof(KnullSpireReadWriter).AssemblyQualifiedName);
			return dependencies;
		}

		#endregion

	}
}
