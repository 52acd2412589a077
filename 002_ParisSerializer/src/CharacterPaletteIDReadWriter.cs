/*
 * Binds CharacterPaletteID to the binary content system. It adds no fields of its own, so the
 * stream holds only what CollectionIDStringIndexedReadWriter reads and writes.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Game.Data;



namespace ParisSerializer
{
	public class CharacterPaletteIDReadWriter : CollectionIDStringIndexedReadWriter
	{
		#region BinaryReadWriter Implementation

		public override string LinkedClass()
		{
			return typeof(CharacterPaletteID).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return 936648578; }
		}

		/// <summary>
		/// Supplies a CharacterPaletteID when obj is null, so base.Read fills that concrete type.
		/// </summary>
		public override void Read(BinaryReader reader,ref object obj)
		{
			if (obj == null) 
			{
				obj = new CharacterPaletteID();
			}

			base.Read(reader,ref obj);
			CharacterPaletteID write_obj = ((CharacterPaletteID)obj);
			
		}

		/// <summary>
		/// No fields follow the base data. Adding one here requires the matching read in Read at
		/// the same position.
		/// </summary>
		public override void Write(BinaryWriter writer,object obj,bool writeType)
		{
			base.Write(writer,obj,writeType);
			CharacterPaletteID write_obj = ((CharacterPaletteID)obj);
			
		}

		/// <summary>
		/// Returns the base dependencies plus this read-writer's name.
		/// </summary>
		public override List<string> GetDependencies(object obj)
		{
			CharacterPaletteID read_obj = (CharacterPaletteID)obj;
			List<string> dependencies = base.GetDependencies(obj); // Parent Class Dependencies
			dependencies.Add(typeof(CharacterPaletteIDReadWriter).AssemblyQualifiedName);
			
			return dependencies;
		}

		

		#endregion
	}
}
