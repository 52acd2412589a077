/*
 * Stores EnemyAttackGroupSettings as the BinaryReadWriter base data followed by ID as Guid text
 * and Name as a string, and reads them back in the same order. GetDependencies extends the base
 * list with this read-writer's assembly-qualified name.
 */
using System;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Engine.Types;
using Paris.Engine.Data;
using System.IO;
using Paris.Game.Data;
using Microsoft.Xna.Framework;
using Paris.Engine;
using static Paris.Engine.Graphics.Renderer;
using static Paris.Game.Actor.Player;
using Paris.Game.Actor;
using Paris.Game.Menu.Control;
using Paris.Game.HUD;

namespace ParisSerializer
{
	public class EnemyAttackGroupSettingsReadWriter : BinaryReadWriter
	{
		public override String LinkedClass()
		{
			return typeof(EnemyAttackGroupSettings).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -1761985381;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Paris.Game.Data.EnemyAttackGroupSettings();
			}

			base.Read(reader, ref obj);
			EnemyAttackGroupSettings cast_obj = (EnemyAttackGroupSettings)obj;
			// ID must be read before Name because Write emits them in that order. Both are
			// length-prefixed strings, so swapping the reads would load the Guid text into Name
			// and then throw FormatException when parsing the name as a Guid.
			cast_obj.ID = new Guid(reader.ReadString());
			cast_obj.Name = reader.ReadString();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			EnemyAttackGroupSettings cast_obj = (EnemyAttackGroupSettings)obj;
			writer.Write(cast_obj.ID.ToString());
			// A null Name is saved as "", so it loads back as an empty string.
			writer.Write(cast_obj.Name == null ? "" : cast_obj.Name);
		}

		public override List<String> GetDependencies(object obj)
		{
			EnemyAttackGroupSettings cast_obj = (EnemyAttackGroupSettings)obj;
			List<String> dependencies = base.GetDependencies(obj);

			dependencies.Add(typeof(EnemyAttackGroupSettingsReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	} 
}
