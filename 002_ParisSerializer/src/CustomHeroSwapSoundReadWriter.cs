/*
 * Serializes CustomHeroSwapSound on top of BinaryReadWriter. After the base data, Read and Write
 * handle Sound and then SwapTo, each through BinaryContentManager.Singleton rather than as raw
 * bytes. GetDependencies returns the base list plus this read-writer's assembly-qualified name.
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
	public class CustomHeroSwapSoundReadWriter : BinaryReadWriter
	{
		public override String LinkedClass()
		{
			return typeof(CustomHeroSwapSound).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -389330509;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				// With a null obj a new CustomHeroSwapSound is created; with a non-null one, the
				// existing object's fields are overwritten.
				obj = new Paris.Game.Data.CustomHeroSwapSound();
			}

			base.Read(reader, ref obj);
			CustomHeroSwapSound cast_obj = (CustomHeroSwapSound)obj;
			// Sound is read before SwapTo to mirror Write. Each result is cast, so a stream entry
			// of another type throws InvalidCastException.
			cast_obj.Sound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
			cast_obj.SwapTo = (Paris.Game.Data.CharacterID)BinaryContentManager.Singleton.Read(reader);
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			CustomHeroSwapSound cast_obj = (CustomHeroSwapSound)obj;
			BinaryContentManager.Singleton.Save(writer, cast_obj.Sound, null);
			BinaryContentManager.Singleton.Save(writer, cast_obj.SwapTo, null);
		}

		public override List<String> GetDependencies(object obj)
		{
			CustomHeroSwapSound cast_obj = (CustomHeroSwapSound)obj;
			List<String> dependencies = base.GetDependencies(obj);

			dependencies.Add(typeof(CustomHeroSwapSoundReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	} 
}
