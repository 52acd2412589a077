/*
 * Serializes the fields held by the CutsceneCast base type, Id, Name and StartVisible, and serves
 * as the base that the specific cast serializers call before handling their own fields.
 */
using System;
using System.IO;
using Paris.Engine.BinaryContent;
using System.Collections.Generic;

namespace ParisSerializer
{
	public class CutsceneCastReadWriter : BinaryReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Engine.Cutscenes.CutsceneCast).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -1419301616;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			// Unlike the derived readers, this method creates no instance, so obj must already be
			// non-null when the cast runs; the derived readers shown make sure of this before
			// calling down here.
			base.Read(reader, ref obj);
			Paris.Engine.Cutscenes.CutsceneCast _tempCutsceneCast = (Paris.Engine.Cutscenes.CutsceneCast)obj;
			// Id is stored as its Guid text form, 36 characters in the default format, and parsed
			// back with the Guid constructor, which throws FormatException on malformed text.
			_tempCutsceneCast.Id = new System.Guid(reader.ReadString());
			_tempCutsceneCast.Name = reader.ReadString();
			_tempCutsceneCast.StartVisible = reader.ReadBoolean();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			Paris.Engine.Cutscenes.CutsceneCast _tempCutsceneCast = (Paris.Engine.Cutscenes.CutsceneCast)obj;
			writer.Write(_tempCutsceneCast.Id.ToString());
			// A null Name is stored as empty, so it reads back as "" and not null.
			writer.Write(_tempCutsceneCast.Name == null ? "" : _tempCutsceneCast.Name);
			writer.Write(_tempCutsceneCast.StartVisible);
		}

		public override List<string> GetDependencies(object obj)
		{
			Paris.Engine.Cutscenes.CutsceneCast _tempCutsceneCast = (Paris.Engine.Cutscenes.CutsceneCast)obj;
			List<string> _return = base.GetDependencies(obj);
			_return.Add(typeof(CutsceneCastReadWriter).AssemblyQualifiedName);
			return _return;
		}
	}
}
