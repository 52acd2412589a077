/*
 * Extends the GameCamera2d binary layout for BeatEmUpCamera by two fields. After the base data
 * come a one-byte PermitCameraBoundCollisions flag and a four-byte
 * ScreenYNavigatableEstateFromBottom float, 5 bytes in all.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Game.Camera;
using Paris.Game;



namespace ParisSerializer
{
	public class BeatEmUpCameraReadWriter : GameCamera2dReadWriter
	{
		#region BinaryReadWriter Implementation

		public override string LinkedClass()
		{
			return typeof(BeatEmUpCamera).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return -1483955266; }
		}

		/// <summary>
		/// A null obj gets a new camera. base.Read must run first because the base bytes come
		/// before these two fields in the stream.
		/// </summary>
		public override void Read(BinaryReader reader,ref object obj)
		{
			if (obj == null) 
			{
				obj = new BeatEmUpCamera();
			}

			base.Read(reader,ref obj);
			BeatEmUpCamera write_obj = ((BeatEmUpCamera)obj);
			write_obj.PermitCameraBoundCollisions = reader.ReadBoolean();
			write_obj.ScreenYNavigatableEstateFromBottom = reader.ReadSingle();
			
		}

		/// <summary>
		/// Writes the two fields after base.Write, in the same order Read expects.
		/// </summary>
		public override void Write(BinaryWriter writer,object obj,bool writeType)
		{
			base.Write(writer,obj,writeType);
			BeatEmUpCamera write_obj = ((BeatEmUpCamera)obj);
			writer.Write(write_obj.PermitCameraBoundCollisions);
			writer.Write(write_obj.ScreenYNavigatableEstateFromBottom);
			
		}

		/// <summary>
		/// Returns the GameCamera2d dependencies plus this read-writer's own assembly-qualified
		/// name.
		/// </summary>
		public override List<string> GetDependencies(object obj)
		{
			BeatEmUpCamera read_obj = (BeatEmUpCamera)obj;
			List<string> dependencies = base.GetDependencies(obj); // Parent Class Dependencies
			dependencies.Add(typeof(BeatEmUpCameraReadWriter).AssemblyQualifiedName);
			
			return dependencies;
		}

		

		#endregion
	}
}
