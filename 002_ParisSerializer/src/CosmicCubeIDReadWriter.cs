/*
 * Maps CosmicCubeID values to and from binary by relying entirely on
 * CollectionIDStringIndexedReadWriter. Read and Write add no fields of their own after the base
 * call, and GetDependencies only appends this read-writer's assembly-qualified name.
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
	public class CosmicCubeIDReadWriter : CollectionIDStringIndexedReadWriter
	{
		public override String LinkedClass()
		{
			return typeof(CosmicCubeID).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 723678429;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				// When the caller passes null, a new CosmicCubeID is created here so the base
				// class has a target to fill; otherwise the given object is reused.
				obj = new Paris.Game.Data.CosmicCubeID();
			}

			base.Read(reader, ref obj);
			// The cast adds no data, but it throws InvalidCastException if a non-null obj of
			// another type was passed in.
			CosmicCubeID cast_obj = (CosmicCubeID)obj;
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			CosmicCubeID cast_obj = (CosmicCubeID)obj;
		}

		public override List<String> GetDependencies(object obj)
		{
			CosmicCubeID cast_obj = (CosmicCubeID)obj;
			List<String> dependencies = base.GetDependencies(obj);

			dependencies.Add(typeof(CosmicCubeIDReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	} 
}
