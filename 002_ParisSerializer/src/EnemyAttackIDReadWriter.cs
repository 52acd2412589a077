/*
 * Serializes EnemyAttackID using only CollectionIDGuidIndexedReadWriter. Read and Write store
 * nothing beyond the base data, and GetDependencies just appends this read-writer's
 * assembly-qualified name to the base list.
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
	public class EnemyAttackIDReadWriter : CollectionIDGuidIndexedReadWriter
	{
		public override String LinkedClass()
		{
			return typeof(EnemyAttackID).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1344662167;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				// A null obj gets a new EnemyAttackID so the base Read has an object to populate;
				// the ref parameter hands it back to the caller.
				obj = new Paris.Game.Data.EnemyAttackID();
			}

			base.Read(reader, ref obj);
			// This cast only checks that obj is an EnemyAttackID; no fields are read here.
			EnemyAttackID cast_obj = (EnemyAttackID)obj;
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			EnemyAttackID cast_obj = (EnemyAttackID)obj;
		}

		public override List<String> GetDependencies(object obj)
		{
			EnemyAttackID cast_obj = (EnemyAttackID)obj;
			List<String> dependencies = base.GetDependencies(obj);

			dependencies.Add(typeof(EnemyAttackIDReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	} 
}
