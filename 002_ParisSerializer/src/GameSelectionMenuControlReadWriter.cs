/*
 * Serializes GameSelectionMenuControl as the SelectionMenuControlReadWriter base data followed by
 * four Int32 nine-patch paddings in the order Bottom, Left, Right, Top. Read reads them back in
 * the same order, so moving one field in either method shifts the others. GetDependencies appends
 * this read-writer's assembly-qualified name.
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
	public class GameSelectionMenuControlReadWriter : SelectionMenuControlReadWriter
	{
		public override String LinkedClass()
		{
			return typeof(GameSelectionMenuControl).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1903414753;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				// Passing null makes Read create the control; passing an existing control fills it
				// in place.
				obj = new Paris.Game.Menu.Control.GameSelectionMenuControl();
			}

			base.Read(reader, ref obj);
			GameSelectionMenuControl cast_obj = (GameSelectionMenuControl)obj;
			// The four paddings take 16 bytes after the base data, 4 bytes each. Reading Left
			// before Bottom would swap their values without any error.
			cast_obj.NinePatchPaddingBottom = reader.ReadInt32();
			cast_obj.NinePatchPaddingLeft = reader.ReadInt32();
			cast_obj.NinePatchPaddingRight = reader.ReadInt32();
			cast_obj.NinePatchPaddingTop = reader.ReadInt32();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			GameSelectionMenuControl cast_obj = (GameSelectionMenuControl)obj;
			writer.Write(cast_obj.NinePatchPaddingBottom);
			writer.Write(cast_obj.NinePatchPaddingLeft);
			writer.Write(cast_obj.NinePatchPaddingRight);
			writer.Write(cast_obj.NinePatchPaddingTop);
		}

		public override List<String> GetDependencies(object obj)
		{
			GameSelectionMenuControl cast_obj = (GameSelectionMenuControl)obj;
			List<String> dependencies = base.GetDependencies(obj);

			dependencies.Add(typeof(GameSelectionMenuControlReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	} 
}
