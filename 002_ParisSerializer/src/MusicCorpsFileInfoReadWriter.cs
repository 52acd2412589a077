/*
 * Converts MusicCorpsFileInfo objects to and from a binary stream, extending the base corps
 * read-writer. The base class handles its own fields first, then this class handles a level
 * description and a music ID. Read must take fields in the same order that Write puts them.
 */
using System.IO;
using System.Collections.Generic;
using Paris.Game.Data;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class MusicCorpsFileInfoReadWriter : CorpsFileInfoReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(MusicCorpsFileInfo).AssemblyQualifiedName;
		}
		public override int VERSION { get { return -1390806638; } }
		
		public override void Read(System.IO.BinaryReader reader, ref object obj)
		{
			// Creating the object before base.Read lets the base fill in a MusicCorpsFileInfo
			// instead of its own type.
			if (obj == null) obj = new MusicCorpsFileInfo();
			
			base.Read(reader, ref obj);
			MusicCorpsFileInfo m_MusicCorpsFileInfo = (MusicCorpsFileInfo)obj;

			// The description is stored as its ID string and rebuilt as a LocID here.
			m_MusicCorpsFileInfo.LevelDescription = new Paris.Engine.Localisation.LocID(reader.ReadString());
			m_MusicCorpsFileInfo.MusicID = (Paris.Engine.Audio.MusicID) BinaryContentManager.Singleton.Read(reader);
		}
		
		public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			MusicCorpsFileInfo m_MusicCorpsFileInfo = (MusicCorpsFileInfo)obj;

			writer.Write(((Paris.Engine.CollectionID<string>)m_MusicCorpsFileInfo.LevelDescription).ID);
			// MusicID goes through the shared content manager, which Read uses to restore it.
			BinaryContentManager.Singleton.Save(writer, m_MusicCorpsFileInfo.MusicID, null);
		}
		
		public override List<string> GetDependencies(object obj)
		{
			MusicCorpsFileInfo m_MusicCorpsFileInfo = (MusicCorpsFileInfo)obj;
            
			List<string> dependencies = base.GetDependencies(obj);
			// Adds this read-writer's own type name to the dependency list that the base returns.
			dependencies.Add(typeof(MusicCorpsFileInfoReadWriter).AssemblyQualifiedName);
			
			return dependencies;
		}
	}
}
