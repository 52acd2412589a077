/*
 * Serializes a FadePlayfieldAmbientColorsAction after the base cut-scene action fields. It stores
 * start and end colors for both background and foreground, one flag for each layer, and a
 * duration, and writes each color as four raw bytes. Read and Write walk the fields in the same
 * interleaved order, so both must change together.
 */
using System.IO;
using Paris.Engine.BinaryContent;
using System.Collections.Generic;

namespace ParisSerializer
{
	public class FadePlayfieldAmbientColorsActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Engine.Cutscenes.FadePlayfieldAmbientColorsAction).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1911459737;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			// A missing object is created here and returned through ref before base.Read fills the
			// shared action fields.
			if (obj == null)
			{
				obj = new Paris.Engine.Cutscenes.FadePlayfieldAmbientColorsAction();
			}
			base.Read(reader, ref obj);
			Paris.Engine.Cutscenes.FadePlayfieldAmbientColorsAction _tempFadePlayfieldAmbientColorsAction = (Paris.Engine.Cutscenes.FadePlayfieldAmbientColorsAction)obj;
			// Each Color is read as R, G, B, A bytes and rebuilt with the byte constructor, so
			// every channel keeps its exact 0 to 255 value.
			byte _objectbackgroundColorEndR = reader.ReadByte();
			byte _objectbackgroundColorEndG = reader.ReadByte();
			byte _objectbackgroundColorEndB = reader.ReadByte();
			byte _objectbackgroundColorEndA = reader.ReadByte();
			_tempFadePlayfieldAmbientColorsAction.BackgroundColorEnd = new Microsoft.Xna.Framework.Color(_objectbackgroundColorEndR, _objectbackgroundColorEndG, _objectbackgroundColorEndB, _objectbackgroundColorEndA);
			// The FromCurrent flag is a one-byte bool that sits between the End and Start colors
			// of its layer.
			_tempFadePlayfieldAmbientColorsAction.BackgroundColorFromCurrent = reader.ReadBoolean();
			byte _objectbackgroundColorStartR = reader.ReadByte();
			byte _objectbackgroundColorStartG = reader.ReadByte();
			byte _objectbackgroundColorStartB = reader.ReadByte();
			byte _objectbackgroundColorStartA = reader.ReadByte();
			_tempFadePlayfieldAmbientColorsAction.BackgroundColorStart = new Microsoft.Xna.Framework.Color(_objectbackgroundColorStartR, _objectbackgroundColorStartG, _objectbackgroundColorStartB, _objectbackgroundColorStartA);
			// Duration is a 4-byte float between the background and foreground groups. This
			// class's own payload is 22 bytes: 4+1+4 for background, 4 for duration and 4+1+4 for
			// foreground.
			_tempFadePlayfieldAmbientColorsAction.Duration = reader.ReadSingle();
			byte _objectforegroundColorEndR = reader.ReadByte();
			byte _objectforegroundColorEndG = reader.ReadByte();
			byte _objectforegroundColorEndB = reader.ReadByte();
			byte _objectforegroundColorEndA = reader.ReadByte();
			_tempFadePlayfieldAmbientColorsAction.ForegroundColorEnd = new Microsoft.Xna.Framework.Color(_objectforegroundColorEndR, _objectforegroundColorEndG, _objectforegroundColorEndB, _objectforegroundColorEndA);
			_tempFadePlayfieldAmbientColorsAction.ForegroundColorFromCurrent = reader.ReadBoolean();
			byte _objectforegroundColorStartR = reader.ReadByte();
			byte _objectforegroundColorStartG = reader.ReadByte();
			byte _objectforegroundColorStartB = reader.ReadByte();
			byte _objectforegroundColorStartA = reader.ReadByte();
			_tempFadePlayfieldAmbientColorsAction.ForegroundColorStart = new Microsoft.Xna.Framework.Color(_objectforegroundColorStartR, _objectforegroundColorStartG, _objectforegroundColorStartB, _objectforegroundColorStartA);
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			Paris.Engine.Cutscenes.FadePlayfieldAmbientColorsAction _tempFadePlayfieldAmbientColorsAction = (Paris.Engine.Cutscenes.FadePlayfieldAmbientColorsAction)obj;
			// Channels are written in R, G, B, A order to match the Color constructor arguments in
			// Read; any other order would scramble the channels after a round trip.
			writer.Write(_tempFadePlayfieldAmbientColorsAction.BackgroundColorEnd.R);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.BackgroundColorEnd.G);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.BackgroundColorEnd.B);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.BackgroundColorEnd.A);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.BackgroundColorFromCurrent);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.BackgroundColorStart.R);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.BackgroundColorStart.G);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.BackgroundColorStart.B);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.BackgroundColorStart.A);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.Duration);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.ForegroundColorEnd.R);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.ForegroundColorEnd.G);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.ForegroundColorEnd.B);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.ForegroundColorEnd.A);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.ForegroundColorFromCurrent);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.ForegroundColorStart.R);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.ForegroundColorStart.G);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.ForegroundColorStart.B);
			writer.Write(_tempFadePlayfieldAmbientColorsAction.ForegroundColorStart.A);
		}

		public override List<string> GetDependencies(object obj)
		{
			Paris.Engine.Cutscenes.FadePlayfieldAmbientColorsAction _tempFadePlayfieldAmbientColorsAction = (Paris.Engine.Cutscenes.FadePlayfieldAmbientColorsAction)obj;
			List<string> _return = base.GetDependencies(obj);
			// Only this serializer's name is added on top of the base list; the colors add no
			// entry.
			_return.Add(typeof(FadePlayfieldAmbientColorsActionReadWriter).AssemblyQualifiedName);
			return _return;
		}
	}
}
