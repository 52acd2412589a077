/*
 * Serializes a PlayVoiceOverOnCharacterFromList cutscene action. After the CutsceneAction base
 * data come the NeedsToBeAlive flag, an Int32 count, and each CharacterVOInfo in VOs saved through
 * the content manager. Read rebuilds that sequence and appends each voice-over info in stream
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Game;



namespace ParisSerializer
{
	public class PlayVoiceOverOnCharacterFromListReadWriter : CutsceneActionReadWriter
	{
		#region BinaryReadWriter Implementation

		public override string LinkedClass()
		{
			return typeof(PlayVoiceOverOnCharacterFromList).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return 547874760; }
		}

		/// <summary>
		/// Creates the action when obj is null, so base.Read fills a
		/// PlayVoiceOverOnCharacterFromList rather than a bare action.
		/// </summary>
		public override void Read(BinaryReader reader,ref object obj)
		{
			if (obj == null) 
			{
				obj = new PlayVoiceOverOnCharacterFromList();
			}

			base.Read(reader,ref obj);
			PlayVoiceOverOnCharacterFromList write_obj = ((PlayVoiceOverOnCharacterFromList)obj);
			// NeedsToBeAlive is read before the count because Write emits it first. Swapping them
			// would treat the flag byte as part of the count.
			write_obj.NeedsToBeAlive = reader.ReadBoolean();
			int VOs_count = reader.ReadInt32();
			// A count of zero leaves VOs unchanged. Each entry read is appended after any already
			// present.
			for (int i = 0; i < VOs_count; ++i)
			{
				Paris.Game.Data.CharacterVOInfo VOs_item = (Paris.Game.Data.CharacterVOInfo)BinaryContentManager.Singleton.Read(reader);
				write_obj.VOs.Add(VOs_item);
			}
			
		}

		public override void Write(BinaryWriter writer,object obj,bool writeType)
		{
			base.Write(writer,obj,writeType);
			PlayVoiceOverOnCharacterFromList write_obj = ((PlayVoiceOverOnCharacterFromList)obj);
			writer.Write(write_obj.NeedsToBeAlive);
			// The count precedes the entries so Read knows when the list ends.
			writer.Write(write_obj.VOs.Count);
			for (int i = 0; i < write_obj.VOs.Count; ++i)
				{
					BinaryContentManager.Singleton.Save(writer,write_obj.VOs[i],null);
				}
			
		}

		/// <summary>
		/// Returns the CutsceneAction dependencies plus this read-writer's assembly-qualified name.
		/// </summary>
		public override List<string> GetDependencies(object obj)
		{
			PlayVoiceOverOnCharacterFromList read_obj = (PlayVoiceOverOnCharacterFromList)obj;
			List<string> dependencies = base.GetDependencies(obj); // Parent Class Dependencies
			dependencies.Add(typeof(PlayVoiceOverOnCharacterFromListReadWriter).AssemblyQualifiedName);
			
			return dependencies;
		}

		

		#endregion
	}
}
