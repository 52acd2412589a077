/*
 * Serializes MainHUD solely through GameHUDReadWriter. Read and Write call the base and add no
 * fields, so the stored bytes are exactly the base class's. GetDependencies adds this
 * read-writer's assembly-qualified name to the base list.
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
	public class MainHUDReadWriter : GameHUDReadWriter
	{
		public override String LinkedClass()
		{
			return typeof(MainHUD).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1036954165;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				// A null obj is replaced with a new MainHUD, which is returned to the caller
				// through ref.
				obj = new Paris.Game.HUD.MainHUD();
			}

			base.Read(reader, ref obj);
			// The cast confirms obj is a MainHUD and throws InvalidCastException otherwise.
			MainHUD cast_obj = (MainHUD)obj;
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			MainHUD cast_obj = (MainHUD)obj;
		}

		public override List<String> GetDependencies(object obj)
		{
			MainHUD cast_obj = (MainHUD)obj;
			List<String> dependencies = base.GetDependencies(obj);

			dependencies.Add(typeof(MainHUDReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	} 
}
