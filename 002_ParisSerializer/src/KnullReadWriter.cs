/*
 * Stores and restores a Knull object's own fields in a binary stream, after BossReadWriter handles
 * the inherited boss data. Read and Write walk the same field sequence. Three colours become four
 * bytes each, EasingType is stored as an Int32, and TendrilsCount is stored as a Min/Max float
 * pair. The spire group reference goes through BinaryContentManager.Singleton. Because positions
 * are implicit, inserting or reordering a field in one method without the other shifts every later
 * value.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Helper;
using Paris.Engine.Scene;
using Paris.Engine.Types;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Game.System.Attacks;



namespace ParisSerializer
{
	public class KnullReadWriter : BossReadWriter
	{
		override public string LinkedClass()
		{
			return typeof (Knull).AssemblyQualifiedName;
		}
		
		override public int VERSION
		{
			get
			{
				return -1230219184;
			}
		}
		
		/// <summary>
		/// Allocates a Knull only when obj is null; the base call must run first so the stream is
		/// positioned at the Knull-specific block.
		/// </summary>
		override public void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Knull();
			}
			base.Read(reader, ref obj);
			
			Knull t = (Knull)obj;
			
			// The spire group is read back through the content manager and must have been saved as
			// a GroupID for the cast to succeed.
			t.PlayfieldSpires = (GroupID)BinaryContentManager.Singleton.Read(reader);
			t.SpireCountPlayer1Or2 = reader.ReadInt32();
			t.SpireCountPlayer3Or4 = reader.ReadInt32();
			t.SpireRespawnTime = reader.ReadSingle();
			t.StunnedDuration = reader.ReadSingle();
			{
				byte r = reader.ReadByte();
				byte g = reader.ReadByte();
				byte b = reader.ReadByte();
				byte a = reader.ReadByte();
				t.SymbiosisEndFXColor = new Microsoft.Xna.Framework.Color(r, g, b, a);
			}
			t.SymbiosisEndFXDuration = reader.ReadSingle();
			{
				byte r = reader.ReadByte();
				byte g = reader.ReadByte();
				byte b = reader.ReadByte();
				byte a = reader.ReadByte();
				t.SymbiosisFXColor = new Microsoft.Xna.Framework.Color(r, g, b, a);
			}
			t.SymbiosisFXColorMaxScale = reader.ReadSingle();
			t.SymbiosisFXCount = reader.ReadInt32();
			t.SymbiosisFXLoopDuration = reader.ReadSingle();
			// The Int32 is cast straight to EasingType without a range check, so an unknown number
			// becomes an unnamed enum value.
			t.SymbiosisFXTrailFadeEasing = (EasingType)reader.ReadInt32();
			{
				byte r = reader.ReadByte();
				byte g = reader.ReadByte();
				byte b = reader.ReadByte();
				byte a = reader.ReadByte();
				t.SymbiosisStartFXColor = new Microsoft.Xna.Framework.Color(r, g, b, a);
			}
			t.SymbiosisStartFXDuration = reader.ReadSingle();
			t.SymbioteWaveOffsetPosX = reader.ReadSingle();
			t.SymbioteWaveTimeDelay = reader.ReadSingle();
			{
				// The Range is rebuilt from Min then Max, as Write emits them.
				float min = reader.ReadSingle();
				float max = reader.ReadSingle();
				t.TendrilsCount = new Range(min, max);
			}
			t.UnvulnerabilityBackDuration = reader.ReadSingle();
		}
		
		override public void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			
			Knull t = (Knull)obj;
			
			// Writes the base data first, then Knull fields in Read's order. For example, the
			// three colours together contribute 12 bytes.
			BinaryContentManager.Singleton.Save(writer, (GroupID)t.PlayfieldSpires, null);
			writer.Write(t.SpireCountPlayer1Or2);
			writer.Write(t.SpireCountPlayer3Or4);
			writer.Write(t.SpireRespawnTime);
			writer.Write(t.StunnedDuration);
			writer.Write(t.SymbiosisEndFXColor.R);
			writer.Write(t.SymbiosisEndFXColor.G);
			writer.Write(t.SymbiosisEndFXColor.B);
			writer.Write(t.SymbiosisEndFXColor.A);
			writer.Write(t.SymbiosisEndFXDuration);
			writer.Write(t.SymbiosisFXColor.R);
			writer.Write(t.SymbiosisFXColor.G);
			writer.Write(t.SymbiosisFXColor.B);
			writer.Write(t.SymbiosisFXColor.A);
			writer.Write(t.SymbiosisFXColorMaxScale);
			writer.Write(t.SymbiosisFXCount);
			writer.Write(t.SymbiosisFXLoopDuration);
			// The enum is stored by its underlying integer value, so renumbering EasingType
			// members changes how existing data reads.
			writer.Write((int)t.SymbiosisFXTrailFadeEasing);
			writer.Write(t.SymbiosisStartFXColor.R);
			writer.Write(t.SymbiosisStartFXColor.G);
			writer.Write(t.SymbiosisStartFXColor.B);
			writer.Write(t.SymbiosisStartFXColor.A);
			writer.Write(t.SymbiosisStartFXDuration);
			writer.Write(t.SymbioteWaveOffsetPosX);
			writer.Write(t.SymbioteWaveTimeDelay);
			writer.Write(t.TendrilsCount.Min);
			writer.Write(t.TendrilsCount.Max);
			writer.Write(t.UnvulnerabilityBackDuration);
		}
		
		/// <summary>
		/// Adds this read-writer and EasingType to the base list, since Knull's data stores an
		/// EasingType value as a raw integer.
		/// </summary>
		override public List<string> GetDependencies(object obj)
		{
			Knull t = (Knull)obj;
			List<string> deps;
			deps = base.GetDependencies(obj);
			deps.Add(typeof (KnullReadWriter).AssemblyQualifiedName);
			deps.Add(typeof (EasingType).AssemblyQualifiedName);
			return deps;
		}
	}
}
