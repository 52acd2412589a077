/*
 * Binds CharacterID to the binary content system. It adds no fields, so its stream layout is
 * exactly what CollectionIDStringIndexedReadWriter reads and writes.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Game.Data;



namespace ParisSerializer
{
	public class CharacterIDReadWriter : CollectionIDStringIndexedReadWriter
	{
		#region BinaryReadWriter Implementation

		public override string LinkedClass()
		{
			return typeof(CharacterID).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return 404876084; }
		}

		/// <summary>
		/// Supplies a CharacterID when obj is null, so the base read fills that concrete type
		/// rather than its own.
		/// </summary>
		public override void Read(BinaryReader reader,ref object obj)
		{
			if (obj == null) 
			{
				obj = new CharacterID();
			}

			base.Read(reader,ref obj);
			CharacterID write_obj = ((CharacterID)obj);
			
		}

		/// <summary>
		/// Writes nothing beyond the base data, so Read must consume nothing further.
		/// </summary>
		public override void Write(BinaryWriter writer,object obj,bool writeType)
		{
			base.Write(writer,obj,writeType);
			CharacterID write_obj = ((CharacterID)obj);
			
		}

		/// <summary>
		/// Returns the base dependencies plus this read-writer's name.
		/// </summary>
		public override List<string> GetDependencies(object obj)
		{
			CharacterID read_obj = (CharacterID)obj;
			List<string> dependencies = base.GetDependencies(obj); // Parent Class Dependencies
			dependencies.Add(typeof(CharacterIDReadWriter).AssemblyQualifiedName);
			
			return dependencies;
		}

		

		#endregion
	}
}
