/*
 * Serializes StageData, a flat record of stage settings, on top of the BinaryReadWriter base. Most
 * fields are strings, booleans, integers or floats written directly. LocationName travels as its
 * ID string and is rebuilt with new LocID, ScenePaths is count-prefixed, and the title-card
 * SoundID goes through BinaryContentManager.Singleton. Read and Write walk the fields in the same
 * fixed order.
 */
using System;
using System.IO;
using System.Collections.Generic;


using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.Stages;
using Paris.Engine.Localisation;
using Paris.Engine.BinaryContent;



namespace ParisSerializer
{
	public class StageDataReadWriter : BinaryReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(StageData).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -2058396526;
			}
		}

		public override void Read(BinaryReader reader, ref Object obj)
		{
		if (obj == null) { obj = new StageData(); }
			base.Read(reader, ref obj);
			var o = (StageData)obj;
			o.GeneralEnding = reader.ReadString();
			o.HasCharacterSpecificEnding = reader.ReadBoolean();
			o.Index = reader.ReadInt32();
			o.Intro = reader.ReadString();
			o.IsLastLevel = reader.ReadBoolean();
			// Only the LocID's ID string is in the stream; reading wraps it in a new LocID.
			o.LocationName = new LocID(reader.ReadString());
			o.Name = reader.ReadString();
			o.NextStages = reader.ReadString();
			o.PostBossResultDelay = reader.ReadSingle();
			o.RecommendedHeroInternamNames = reader.ReadString();
			// ScenePaths is stored as a count followed by that many strings. For two paths the
			// stream holds 2, then each string, and the loop appends both to the list already on
			// the object.
			Int32 len_scenepaths = reader.ReadInt32();
			for (int i = 0; i < len_scenepaths; i++) { String tmp = reader.ReadString();
			o.ScenePaths.Add(tmp);  }
			o.ScoreReward = reader.ReadInt32();
			o.SkipGenericIntroVO = reader.ReadBoolean();
			o.StagePrerequisites = reader.ReadString();
			o.TitleCardVO = (SoundID)BinaryContentManager.Singleton.Read(reader);
		}

		public override void Write(BinaryWriter writer, Object obj, Boolean writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (StageData)obj;
			writer.Write(o.GeneralEnding == null ? "" : o.GeneralEnding);
			writer.Write(o.HasCharacterSpecificEnding);
			writer.Write(o.Index);
			writer.Write(o.Intro == null ? "" : o.Intro);
			writer.Write(o.IsLastLevel);
				writer.Write(o.LocationName.ID);
			writer.Write(o.Name == null ? "" : o.Name);
			writer.Write(o.NextStages == null ? "" : o.NextStages);
			writer.Write(o.PostBossResultDelay);
			writer.Write(o.RecommendedHeroInternamNames == null ? "" : o.RecommendedHeroInternamNames);
			writer.Write(o.ScenePaths.Count);
			// Null entries are written as empty strings, so the count matches the number of
			// strings written and every entry reads back as a string.
			for (int i = 0; i < o.ScenePaths.Count; i++) { writer.Write(o.ScenePaths[i] == null ? "" : o.ScenePaths[i]); }
			writer.Write(o.ScoreReward);
			writer.Write(o.SkipGenericIntroVO);
			writer.Write(o.StagePrerequisites == null ? "" : o.StagePrerequisites);
			BinaryContentManager.Singleton.Save(writer, o.TitleCardVO);
		}

		public override List<String> GetDependencies(Object obj)
		{
			var o = (StageData)obj;
			List<String> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(StageDataReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	}
}
