/*
 * Serializes an AutoScrollController after the GameObject2d base data. The sequence is
 * CanApplyPassiveSpeed, then InitialAcceleration, InitialMaxSpeed and InitialSpeed as three floats
 * each, then the LayerInfos count and entries, and finally RoomExitSound. Read consumes the same
 * sequence that Write emits. The list entries and the sound are passed to the content manager
 * rather than written inline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Game.Camera;
using Paris.Game;



namespace ParisSerializer
{
	public class AutoScrollControllerReadWriter : GameObject2dReadWriter
	{
		#region BinaryReadWriter Implementation

		public override string LinkedClass()
		{
			return typeof(AutoScrollController).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return 1530173554; }
		}

		/// <summary>
		/// A null obj gets a new controller before the base fields are read into it. A non-null obj
		/// is filled in place.
		/// </summary>
		public override void Read(BinaryReader reader,ref object obj)
		{
			if (obj == null) 
			{
				obj = new AutoScrollController();
			}

			base.Read(reader,ref obj);
			AutoScrollController write_obj = ((AutoScrollController)obj);
			// The fixed part after the base data is a 1-byte flag plus three 12-byte Vector3
			// values, 37 bytes, followed by a 4-byte count.
			write_obj.CanApplyPassiveSpeed = reader.ReadBoolean();
			float initial_acceleration_x = reader.ReadSingle();
				float initial_acceleration_y = reader.ReadSingle();
				float initial_acceleration_z = reader.ReadSingle();
			write_obj.InitialAcceleration = new Microsoft.Xna.Framework.Vector3(initial_acceleration_x,initial_acceleration_y,initial_acceleration_z);
			float initial_max_speed_x = reader.ReadSingle();
				float initial_max_speed_y = reader.ReadSingle();
				float initial_max_speed_z = reader.ReadSingle();
			write_obj.InitialMaxSpeed = new Microsoft.Xna.Framework.Vector3(initial_max_speed_x,initial_max_speed_y,initial_max_speed_z);
			float initial_speed_x = reader.ReadSingle();
				float initial_speed_y = reader.ReadSingle();
				float initial_speed_z = reader.ReadSingle();
			write_obj.InitialSpeed = new Microsoft.Xna.Framework.Vector3(initial_speed_x,initial_speed_y,initial_speed_z);
			// Entries are appended, not replaced. A count of zero leaves LayerInfos as it was.
			int LayerInfos_count = reader.ReadInt32();
			for (int i = 0; i < LayerInfos_count; ++i)
			{
				AutoScrollLayerInfo LayerInfos_item = (AutoScrollLayerInfo)BinaryContentManager.Singleton.Read(reader);
				write_obj.LayerInfos.Add(LayerInfos_item);
			}
			// RoomExitSound is the last item, so any field added after it in Write must be read
			// after this line.
			write_obj.RoomExitSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
			
		}

		public override void Write(BinaryWriter writer,object obj,bool writeType)
		{
			base.Write(writer,obj,writeType);
			AutoScrollController write_obj = ((AutoScrollController)obj);
			writer.Write(write_obj.CanApplyPassiveSpeed);
			writer.Write(write_obj.InitialAcceleration.X);
			writer.Write(write_obj.InitialAcceleration.Y);
			writer.Write(write_obj.InitialAcceleration.Z);
			writer.Write(write_obj.InitialMaxSpeed.X);
			writer.Write(write_obj.InitialMaxSpeed.Y);
			writer.Write(write_obj.InitialMaxSpeed.Z);
			writer.Write(write_obj.InitialSpeed.X);
			writer.Write(write_obj.InitialSpeed.Y);
			writer.Write(write_obj.InitialSpeed.Z);
			// The count goes first so Read knows how many nested objects to pull back before
			// RoomExitSound.
			writer.Write(write_obj.LayerInfos.Count);
			for (int i = 0; i < write_obj.LayerInfos.Count; ++i)
				{
					BinaryContentManager.Singleton.Save(writer,write_obj.LayerInfos[i],null);
				}
			BinaryContentManager.Singleton.Save(writer,write_obj.RoomExitSound,null);
				
			
		}

		public override List<string> GetDependencies(object obj)
		{
			AutoScrollController read_obj = (AutoScrollController)obj;
			List<string> dependencies = base.GetDependencies(obj); // Parent Class Dependencies
			dependencies.Add(typeof(AutoScrollControllerReadWriter).AssemblyQualifiedName);
			
			return dependencies;
		}

		

		#endregion
	}
}
