/*
 * Serializes EnemyAttackGroupID: CollectionIDGuidIndexedReadWriter handles its part first, then
 * the ID Guid is written as text and parsed back at the same point in Read. GetDependencies adds
 * only this read-writer's assembly-qualified name to the base list.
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
	public class EnemyAttackGroupIDReadWriter : CollectionIDGuidIndexedReadWriter
	{
		public override String LinkedClass()
		{
			return typeof(EnemyAttackGroupID).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1369571371;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Paris.Game.Data.EnemyAttackGroupID();
			}

			base.Read(reader, ref obj);
			EnemyAttackGroupID cast_obj = (EnemyAttackGroupID)obj;
			// The string is the 36-character hyphenated text written by Guid.ToString(). A string
			// that is not a valid Guid makes new Guid throw FormatException.
			cast_obj.ID = new Guid(reader.ReadString());
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			EnemyAttackGroupID cast_obj = (EnemyAttackGroupID)obj;
			writer.Write(cast_obj.ID.ToString());
		}

		public override List<String> GetDependencies(object obj)
		{
			EnemyAttackGroupID cast_obj = (EnemyAttackGroupID)obj;
			List<String> dependencies = base.GetDependencies(obj);

			dependencies.Add(typeof(EnemyAttackGroupIDReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	} 
}
