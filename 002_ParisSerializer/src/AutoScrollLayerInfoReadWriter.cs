/*
 * Round-trips an AutoScrollLayerInfo after the base BinaryReadWriter data. Strings use
 * BinaryWriter's length-prefixed form, vectors two floats each, and TransitionAxis a raw Int32.
 * Priority goes through the content manager. No field names are stored, so Read must consume
 * fields in exactly the order Write emits them.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Game.Camera;
using Paris.Game;



namespace ParisSerializer
{
	public class AutoScrollLayerInfoReadWriter : BinaryReadWriter
	{
		#region BinaryReadWriter Implementation

		public override string LinkedClass()
		{
			return typeof(AutoScrollLayerInfo).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return 273659718; }
		}

		/// <summary>
		/// Creates the instance only when obj is null. It then reads the base fields, then this
		/// type's fields in Write's order.
		/// </summary>
		public override void Read(BinaryReader reader,ref object obj)
		{
			if (obj == null) 
			{
				obj = new AutoScrollLayerInfo();
			}

			base.Read(reader,ref obj);
			AutoScrollLayerInfo write_obj = ((AutoScrollLayerInfo)obj);
			// A string saved as null comes back as an empty string, because Write substitutes ""
			// for null. The difference between null and empty is lost after a round trip.
			write_obj.Animation = reader.ReadString();
			write_obj.AnimationSetPath = reader.ReadString();
			write_obj.Name = reader.ReadString();
			float offset_x = reader.ReadSingle();
				float offset_y = reader.ReadSingle();
			write_obj.Offset = new Microsoft.Xna.Framework.Vector2(offset_x,offset_y);
			float parallax_factor_x = reader.ReadSingle();
				float parallax_factor_y = reader.ReadSingle();
			write_obj.ParallaxFactor = new Microsoft.Xna.Framework.Vector2(parallax_factor_x,parallax_factor_y);
			// Priority is decoded by the content manager and cast. If the returned object is not a
			// RenderPriorityID, the cast throws.
			write_obj.Priority = (Paris.Engine.Data.RenderPriorityID)BinaryContentManager.Singleton.Read(reader);
			float repeat_direction_x = reader.ReadSingle();
				float repeat_direction_y = reader.ReadSingle();
			write_obj.RepeatDirection = new Microsoft.Xna.Framework.Vector2(repeat_direction_x,repeat_direction_y);
			write_obj.RepeatEnabled = reader.ReadBoolean();
			float repeat_spacing_x = reader.ReadSingle();
				float repeat_spacing_y = reader.ReadSingle();
			write_obj.RepeatSpacing = new Microsoft.Xna.Framework.Vector2(repeat_spacing_x,repeat_spacing_y);
			write_obj.TransitionAnimation = reader.ReadString();
			// The axis is stored as its underlying integer. Any Int32 casts without error, even
			// one with no named member, and renumbering the enum's members changes what saved data
			// means.
			write_obj.TransitionAxis = (AutoScrollTransitionAxis)reader.ReadInt32();
			write_obj.Visible = reader.ReadBoolean();
			
		}

		public override void Write(BinaryWriter writer,object obj,bool writeType)
		{
			base.Write(writer,obj,writeType);
			AutoScrollLayerInfo write_obj = ((AutoScrollLayerInfo)obj);
			// Null strings are written as empty because BinaryWriter.Write(string) throws on null.
			writer.Write(write_obj.Animation == null ? "" : write_obj.Animation);
			writer.Write(write_obj.AnimationSetPath == null ? "" : write_obj.AnimationSetPath);
			writer.Write(write_obj.Name == null ? "" : write_obj.Name);
			writer.Write(write_obj.Offset.X);
			writer.Write(write_obj.Offset.Y);
			writer.Write(write_obj.ParallaxFactor.X);
			writer.Write(write_obj.ParallaxFactor.Y);
			BinaryContentManager.Singleton.Save(writer, write_obj.Priority,null);
			writer.Write(write_obj.RepeatDirection.X);
			writer.Write(write_obj.RepeatDirection.Y);
			writer.Write(write_obj.RepeatEnabled);
			writer.Write(write_obj.RepeatSpacing.X);
			writer.Write(write_obj.RepeatSpacing.Y);
			writer.Write(write_obj.TransitionAnimation == null ? "" : write_obj.TransitionAnimation);
			writer.Write((int)write_obj.TransitionAxis);
			writer.Write(write_obj.Visible);
			
		}

		/// <summary>
		/// Besides this read-writer, the list names AutoScrollTransitionAxis, the one field here
		/// written as a raw integer rather than through the content manager.
		/// </summary>
		public override List<string> GetDependencies(object obj)
		{
			AutoScrollLayerInfo read_obj = (AutoScrollLayerInfo)obj;
			List<string> dependencies = base.GetDependencies(obj); // Parent Class Dependencies
			dependencies.Add(typeof(AutoScrollLayerInfoReadWriter).AssemblyQualifiedName);
			dependencies.Add(typeof(AutoScrollTransitionAxis).AssemblyQualifiedName);
			
			return dependencies;
		}

		

		#endregion
	}
}
