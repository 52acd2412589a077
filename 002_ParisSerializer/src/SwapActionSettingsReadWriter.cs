/*
 * Reads and writes SwapActionSettings after the BinaryReadWriter base data, and Read takes each
 * field in exactly the order Write stores it. ActionStartSpeed is delegated to
 * BinaryContentManager.Singleton, three enums are kept as Int32 values, and Offset is broken into
 * three floats. GetDependencies returns the base list plus this read-writer and the GrabAction,
 * SpawnRelative and PlayerState enums.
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
	public class SwapActionSettingsReadWriter : BinaryReadWriter
	{
		public override String LinkedClass()
		{
			return typeof(SwapActionSettings).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -833545128;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Paris.Game.Data.SwapActionSettings();
			}

			base.Read(reader, ref obj);
			SwapActionSettings cast_obj = (SwapActionSettings)obj;
			// ActionStartSpeed is read through the content manager and cast to SpeedOnAxis; a
			// different stored type throws InvalidCastException.
			cast_obj.ActionStartSpeed = (Paris.Engine.Data.SpeedOnAxis)BinaryContentManager.Singleton.Read(reader);
			cast_obj.Delay = reader.ReadSingle();
			cast_obj.EnergyCost = reader.ReadInt32();
			// GrabFollowUpAction, RelativeTo and State are stored as 4-byte integers and cast back
			// without any range check.
			cast_obj.GrabFollowUpAction = (Paris.Game.Data.SwapActionSettings.GrabAction)reader.ReadInt32();
			cast_obj.GrabFollowUpDelay = reader.ReadSingle();
			cast_obj.InFlight = reader.ReadBoolean();
			// Offset is read as X, Y, Z, 12 bytes in total, and rebuilt as a Vector3; the order
			// matches Write.
			float _x = reader.ReadSingle();
			float _y = reader.ReadSingle();
			float _z = reader.ReadSingle();
			cast_obj.Offset = new Vector3(_x, _y, _z);
			cast_obj.RelativeTo = (Paris.Game.Data.SwapActionSettings.SpawnRelative)reader.ReadInt32();
			cast_obj.RequiresTarget = reader.ReadBoolean();
			cast_obj.State = (Paris.Game.Actor.Player.PlayerState)reader.ReadInt32();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			SwapActionSettings cast_obj = (SwapActionSettings)obj;
			BinaryContentManager.Singleton.Save(writer, cast_obj.ActionStartSpeed, null);
			writer.Write(cast_obj.Delay);
			writer.Write(cast_obj.EnergyCost);
			// Enums are cast to int so that BinaryWriter writes them as Int32.
			writer.Write((int)cast_obj.GrabFollowUpAction);
			writer.Write(cast_obj.GrabFollowUpDelay);
			writer.Write(cast_obj.InFlight);
			writer.Write(cast_obj.Offset.X);
			writer.Write(cast_obj.Offset.Y);
			writer.Write(cast_obj.Offset.Z);
			writer.Write((int)cast_obj.RelativeTo);
			writer.Write(cast_obj.RequiresTarget);
			writer.Write((int)cast_obj.State);
		}

		public override List<String> GetDependencies(object obj)
		{
			SwapActionSettings cast_obj = (SwapActionSettings)obj;
			List<String> dependencies = base.GetDependencies(obj);

			dependencies.Add(typeof(SwapActionSettingsReadWriter).AssemblyQualifiedName);
			dependencies.Add(typeof(SwapActionSettings.GrabAction).AssemblyQualifiedName);
			dependencies.Add(typeof(SwapActionSettings.SpawnRelative).AssemblyQualifiedName);
			// PlayerState is the nested Player enum, named here through the using static import of
			// Player.
			dependencies.Add(typeof(PlayerState).AssemblyQualifiedName);
			return dependencies;
		}
	} 
}
