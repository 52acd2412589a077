/*
 * Stores the fields CorpsFileInfo adds after the base BinaryReadWriter data. BackgroundImage and
 * UnlockedByCube go through the content manager. FileName is stored as its LocID string, the Guid
 * ID as text, and InternalName as a plain string. CharacterCorpsFileInfoReadWriter extends this
 * layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Game.Data;



namespace ParisSerializer
{
	public class CorpsFileInfoReadWriter : BinaryReadWriter
	{
		#region BinaryReadWriter Implementation

		public override string LinkedClass()
		{
			return typeof(CorpsFileInfo).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return -691160450; }
		}

		/// <summary>
		/// Unlike the other read-writers here, Read never creates an instance. obj must already be
		/// a CorpsFileInfo, as when CharacterCorpsFileInfoReadWriter.Read creates one first.
		/// </summary>
		public override void Read(BinaryReader reader,ref object obj)
		{
			base.Read(reader,ref obj);
			CorpsFileInfo write_obj = ((CorpsFileInfo)obj);
			write_obj.BackgroundImage = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
			write_obj.FileName = new Paris.Engine.Localisation.LocID(reader.ReadString());
			// The Guid is stored in the default hyphenated form that Guid.ToString produces and
			// parsed back here. A string not in a Guid format throws FormatException.
			write_obj.ID = new System.Guid(reader.ReadString());
			write_obj.InternalName = reader.ReadString();
			write_obj.UnlockedByCube = (Paris.Game.Data.CosmicVaultItemID)BinaryContentManager.Singleton.Read(reader);
			
		}

		public override void Write(BinaryWriter writer,object obj,bool writeType)
		{
			base.Write(writer,obj,writeType);
			CorpsFileInfo write_obj = ((CorpsFileInfo)obj);
			BinaryContentManager.Singleton.Save(writer, write_obj.BackgroundImage,null);
			writer.Write(write_obj.FileName.ID);
			writer.Write(write_obj.ID.ToString());
			// InternalName falls back to an empty string for null. FileName.ID is written as is
			// and needs a non-null value.
			writer.Write(write_obj.InternalName == null ? "" : write_obj.InternalName);
			BinaryContentManager.Singleton.Save(writer, write_obj.UnlockedByCube,null);
				
			
		}

		public override List<string> GetDependencies(object obj)
		{
			CorpsFileInfo read_obj = (CorpsFileInfo)obj;
			List<string> dependencies = base.GetDependencies(obj); // Parent Class Dependencies
			dependencies.Add(typeof(CorpsFileInfoReadWriter).AssemblyQualifiedName);
			
			return dependencies;
		}

		

		#endregion
	}
}
