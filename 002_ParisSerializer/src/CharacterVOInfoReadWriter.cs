/*
 * Maps CharacterVOInfo objects to and from a binary stream by extending BinaryReadWriter. Read and
 * Write first let the base class handle its part of the record, then handle Character followed by
 * Sound, each delegated to BinaryContentManager.Singleton. GetDependencies adds this class's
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
	public class CharacterVOInfoReadWriter : BinaryReadWriter
	{
		public override String LinkedClass()
		{
			return typeof(CharacterVOInfo).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 633690946;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				// A null obj means the caller wants a fresh instance, which it gets back through
				// the ref parameter; an existing one is filled in place.
				obj = new Paris.Game.Data.CharacterVOInfo();
			}

			base.Read(reader, ref obj);
			CharacterVOInfo cast_obj = (CharacterVOInfo)obj;
			// Character must be read before Sound because Write saves them in that order. Each
			// value read back is cast, so a stream holding another type throws
			// InvalidCastException.
			cast_obj.Character = (Paris.Game.Data.CharacterID)BinaryContentManager.Singleton.Read(reader);
			cast_obj.Sound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			CharacterVOInfo cast_obj = (CharacterVOInfo)obj;
			BinaryContentManager.Singleton.Save(writer, cast_obj.Character, null);
			BinaryContentManager.Singleton.Save(writer, cast_obj.Sound, null);
		}

		public override List<String> GetDependencies(object obj)
		{
			CharacterVOInfo cast_obj = (CharacterVOInfo)obj;
			List<String> dependencies = base.GetDependencies(obj);

			dependencies.Add(typeof(CharacterVOInfoReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	} 
}
