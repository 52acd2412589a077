/*
 * Serializes RoomExit after the TriggerReadWriter base fields: two floats, a count-prefixed list
 * of exit steps, a stop flag and two target strings. Each step is flattened into six inline values
 * rather than going through the content manager. The step layout here and in Write must therefore
 * change together.
 */
using System;
using System.IO;
using System.Collections.Generic;


using Paris.Engine;
using Paris.Engine.Stages;
using Paris.Engine.BinaryContent;



namespace ParisSerializer
{
	public class RoomExitReadWriter : TriggerReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(RoomExit).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 193870729;
			}
		}

		public override void Read(BinaryReader reader, ref Object obj)
		{
		if (obj == null) { obj = new RoomExit(); }
			base.Read(reader, ref obj);
			var o = (RoomExit)obj;
			o.DecelerateAutoScroll = reader.ReadSingle();
			o.RoomExitDelay = reader.ReadSingle();
			// The Int32 count tells the loop how many six-value steps follow. A count of 0 skips
			// the loop and moves straight on to StopAutoScroll. Steps are appended to the list
			// already on the object.
			Int32 len_roomexitsteps = reader.ReadInt32();
			for (int i = 0; i < len_roomexitsteps; i++) { RoomExit.RoomExitStep tmp = new RoomExit.RoomExitStep();
				// ExitAction is stored as its Int32 value and cast back, so changing the enum's
				// numeric values would change how saved data loads.
				tmp.Action = (RoomExit.ExitAction)reader.ReadInt32();
				tmp.Height = reader.ReadInt32();
				tmp.KeepPreviousY = reader.ReadBoolean();
				tmp.Width = reader.ReadInt32();
				tmp.X = reader.ReadInt32();
				tmp.Y = reader.ReadInt32();
			o.RoomExitSteps.Add(tmp);  }
			o.StopAutoScroll = reader.ReadBoolean();
			o.TargetEntrance = reader.ReadString();
			o.TargetScenePath = reader.ReadString();
		}

		public override void Write(BinaryWriter writer, Object obj, Boolean writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (RoomExit)obj;
			writer.Write(o.DecelerateAutoScroll);
			writer.Write(o.RoomExitDelay);
			writer.Write(o.RoomExitSteps.Count);
			for (int i = 0; i < o.RoomExitSteps.Count; i++) { writer.Write((Int32)o.RoomExitSteps[i].Action);
				writer.Write(o.RoomExitSteps[i].Height);
				writer.Write(o.RoomExitSteps[i].KeepPreviousY);
				writer.Write(o.RoomExitSteps[i].Width);
				writer.Write(o.RoomExitSteps[i].X);
				writer.Write(o.RoomExitSteps[i].Y);
				}
			writer.Write(o.StopAutoScroll);
			writer.Write(o.TargetEntrance == null ? "" : o.TargetEntrance);
			writer.Write(o.TargetScenePath == null ? "" : o.TargetScenePath);
		}

		public override List<String> GetDependencies(Object obj)
		{
			var o = (RoomExit)obj;
			List<String> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(RoomExitReadWriter).AssemblyQualifiedName);
			// The ExitAction enum's name is recorded alongside this read-writer's own name.
			dependencies.Add(typeof(RoomExit.ExitAction).AssemblyQualifiedName);
			return dependencies;
		}
	}
}
