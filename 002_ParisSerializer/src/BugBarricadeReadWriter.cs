/*
 * Serializes a BugBarricade by first letting the breakable-spawner read-writer handle inherited
 * data, then storing two Vector2 axis points and a width. Read and Write share one fixed layout of
 * five floats, 20 bytes after the base data, so both must change together.
 */
using Paris.Engine.BinaryContent;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Actor;
using System.IO;

namespace ParisSerializer
{
	public class BugBarricadeReadWriter : BreakableSpawnerReadWriter
	{
		#region BinaryReadWriter Members

		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.BugBarricade).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return 392113999 ;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (null == obj)
			{
				// Only a null reference triggers construction; an existing object is filled in
				// place.
				obj = new Paris.Game.Actor.BugBarricade();
			}

			// call the base class on the object. This will read every properties inside the base class
			base.Read(reader,ref obj);

			Paris.Game.Actor.BugBarricade bugbarricade = (Paris.Game.Actor.BugBarricade)obj;

			// The layout is Bottom and then Top, each as X then Y, followed by the width,
			// mirroring the write order exactly.
			float tmpbugbarricade_SpawnableAxisBottom1 = reader.ReadSingle();
			float tmpbugbarricade_SpawnableAxisBottom2 = reader.ReadSingle();
			bugbarricade.SpawnableAxisBottom = new Microsoft.Xna.Framework.Vector2(tmpbugbarricade_SpawnableAxisBottom1, tmpbugbarricade_SpawnableAxisBottom2);
			float tmpbugbarricade_SpawnableAxisTop1 = reader.ReadSingle();
			float tmpbugbarricade_SpawnableAxisTop2 = reader.ReadSingle();
			bugbarricade.SpawnableAxisTop = new Microsoft.Xna.Framework.Vector2(tmpbugbarricade_SpawnableAxisTop1, tmpbugbarricade_SpawnableAxisTop2);
			bugbarricade.SpawnableAxisWidth = reader.ReadSingle();

		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			// call the base class serialization code. This will serialize all properties inside the base class
			// and write the serialized value into the binary writer.
			base.Write(writer, obj,writeType);

			Paris.Game.Actor.BugBarricade bugbarricade = (Paris.Game.Actor.BugBarricade)obj;
			
			writer.Write(bugbarricade.SpawnableAxisBottom.X);
			writer.Write(bugbarricade.SpawnableAxisBottom.Y);
			writer.Write(bugbarricade.SpawnableAxisTop.X);
			writer.Write(bugbarricade.SpawnableAxisTop.Y);
			writer.Write(bugbarricade.SpawnableAxisWidth);
		}

		public override System.Collections.Generic.List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.BugBarricade bugbarricade = (Paris.Game.Actor.BugBarricade)obj;
			System.Collections.Generic.List<string> dependencies = base.GetDependencies(obj);
			// Adds this read-writer's type name after the entries from the base chain.
			dependencies.Add(typeof(BugBarricadeReadWriter).AssemblyQualifiedName);
			return dependencies;
		}

		#endregion

	}
}
