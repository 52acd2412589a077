/*
 * Adds five localised text IDs to the CorpsFileInfo layout for CharacterCorpsFileInfo. Each is
 * stored as its ID string and rebuilt as a LocID on load.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Game.Data;



namespace ParisSerializer
{
	public class CharacterCorpsFileInfoReadWriter : CorpsFileInfoReadWriter
	{
		#region BinaryReadWriter Implementation

		public override string LinkedClass()
		{
			return typeof(CharacterCorpsFileInfo).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return 1546227505; }
		}

		/// <summary>
		/// Creating the CharacterCorpsFileInfo before base.Read is required.
		/// CorpsFileInfoReadWriter.Read never creates an instance and casts obj straight away, so
		/// this is where the loaded object comes from.
		/// </summary>
		public override void Read(BinaryReader reader,ref object obj)
		{
			if (obj == null) 
			{
				obj = new CharacterCorpsFileInfo();
			}

			base.Read(reader,ref obj);
			CharacterCorpsFileInfo write_obj = ((CharacterCorpsFileInfo)obj);
			// Each LocID is rebuilt from the string Write stored, in the order Affiliation,
			// Biography, FirstAppearance, Powers, RealName.
			write_obj.Affiliation = new Paris.Engine.Localisation.LocID(reader.ReadString());
			write_obj.Biography = new Paris.Engine.Localisation.LocID(reader.ReadString());
			write_obj.FirstAppearance = new Paris.Engine.Localisation.LocID(reader.ReadString());
			write_obj.Powers = new Paris.Engine.Localisation.LocID(reader.ReadString());
			write_obj.RealName = new Paris.Engine.Localisation.LocID(reader.ReadString());
			
		}

		public override void Write(BinaryWriter writer,object obj,bool writeType)
		{
			base.Write(writer,obj,writeType);
			CharacterCorpsFileInfo write_obj = ((CharacterCorpsFileInfo)obj);
			// IDs are written as is, without the null-to-empty substitution used for plain
			// strings. Each LocID therefore needs a non-null ID when saved, since
			// BinaryWriter.Write(string) throws on null.
			writer.Write(write_obj.Affiliation.ID);
			writer.Write(write_obj.Biography.ID);
			writer.Write(write_obj.FirstAppearance.ID);
			writer.Write(write_obj.Powers.ID);
			writer.Write(write_obj.RealName.ID);
				
			
		}

		public override List<string> GetDependencies(object obj)
		{
			CharacterCorpsFileInfo read_obj = (CharacterCorpsFileInfo)obj;
			List<string> dependencies = base.GetDependencies(obj); // Parent Class Dependencies
			dependencies.Add(typeof(CharacterCorpsFileInfoReadWriter).AssemblyQualifiedName);
			
			return dependencies;
		}

		

		#endregion
	}
}
