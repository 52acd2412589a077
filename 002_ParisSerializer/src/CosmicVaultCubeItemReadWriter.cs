/*
 * Serializes CosmicVaultCubeItem, a menu control, entirely through
 * AnimatedObjectControlReadWriter. Both Read and Write call the base first and add no fields of
 * their own, so the byte layout is whatever the base writes. GetDependencies extends the base list
 * with this read-writer's assembly-qualified name.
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
	public class CosmicVaultCubeItemReadWriter : AnimatedObjectControlReadWriter
	{
		public override String LinkedClass()
		{
			return typeof(CosmicVaultCubeItem).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -1382721711;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				// A null obj is replaced with a new CosmicVaultCubeItem, and the caller sees it
				// through the ref parameter.
				obj = new Paris.Game.Menu.Control.CosmicVaultCubeItem();
			}

			base.Read(reader, ref obj);
			CosmicVaultCubeItem cast_obj = (CosmicVaultCubeItem)obj;
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			CosmicVaultCubeItem cast_obj = (CosmicVaultCubeItem)obj;
		}

		public override List<String> GetDependencies(object obj)
		{
			CosmicVaultCubeItem cast_obj = (CosmicVaultCubeItem)obj;
			List<String> dependencies = base.GetDependencies(obj);

			// The base list comes first; this call only appends this read-writer's own type name.
			dependencies.Add(typeof(CosmicVaultCubeItemReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	} 
}
