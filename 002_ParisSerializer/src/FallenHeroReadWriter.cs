/*
 * Serializes the FallenHero actor by appending a single Int32, ShaderPaletteIndex, to the record
 * that Actor2dReadWriter produces. Unlike most read-writers in this set, it derives from
 * Actor2dReadWriter rather than PlayerReadWriter, so its inherited data comes from that class.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class FallenHeroReadWriter : Actor2dReadWriter 
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.FallenHero).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -340838299;
			}
		}
		
		public override void Read(BinaryReader reader, ref object obj)
		{
		    if (obj == null) 
		    {
		        obj = new Paris.Game.Actor.FallenHero();
		    }
		    // The base fields are read before ShaderPaletteIndex because Write emits them first.
		    base.Read(reader, ref obj);
			Paris.Game.Actor.FallenHero t = (Paris.Game.Actor.FallenHero)obj;
			t.ShaderPaletteIndex = reader.ReadInt32();
		}
		
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			 base.Write(writer, obj, writeType);
			Paris.Game.Actor.FallenHero t = (Paris.Game.Actor.FallenHero)obj;
			writer.Write(t.ShaderPaletteIndex);
		}
		
		public override List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.FallenHero t = (Paris.Game.Actor.FallenHero)obj;
		    List<string> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(FallenHeroReadWriter).AssemblyQualifiedName);
		    return dependencies;
		}
	}
}
