/*
 * Converts an AutoScrollArrangement to and from a flat binary stream. Read and Write both let
 * GameObject2dReadWriter handle the inherited fields first. They then walk the arrangement's own
 * fields in one fixed order, so the two methods together define a single layout and must be
 * changed together. Colours are stored as four bytes, vectors as pairs of floats, and LayerChanges
 * as an Int32 count followed by each entry saved through the content manager.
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
	/// <summary>
	/// Handles only the fields AutoScrollArrangement adds. Inherited data goes through
	/// GameObject2dReadWriter, and its bytes come first in the stream.
	/// </summary>
	public class AutoScrollArrangementReadWriter : GameObject2dReadWriter
	{
		#region BinaryReadWriter Implementation

		/// <summary>
		/// The returned string is the type's assembly-qualified name, so it changes if
		/// AutoScrollArrangement is renamed, moved to another namespace or assembly, or its
		/// assembly version changes.
		/// </summary>
		public override string LinkedClass()
		{
			return typeof(AutoScrollArrangement).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return -656920615; }
		}

		/// <summary>
		/// A null obj is replaced by a new arrangement before base.Read fills the inherited fields.
		/// The caller sees that instance through the ref parameter, and a non-null obj is filled in
		/// place.
		/// </summary>
		public override void Read(BinaryReader reader,ref object obj)
		{
			if (obj == null) 
			{
				obj = new AutoScrollArrangement();
			}

			base.Read(reader,ref obj);
			AutoScrollArrangement write_obj = ((AutoScrollArrangement)obj);
			// After the base data the layout in bytes is: Acceleration 8, CameraFadeColor 4,
			// CameraFadeEnabled 1, three fade durations 12, ColorFlashAlpha 4, blend duration 4,
			// ColorFlashEnabled 1, end and start colours 8, total duration 4, count 4, the
			// entries, MaxSpeed 8, PostWaitDuration 4, SpeedChangeEnabled 1. That is 63 bytes plus
			// the entries.
			float acceleration_x = reader.ReadSingle();
				float acceleration_y = reader.ReadSingle();
			write_obj.Acceleration = new Microsoft.Xna.Framework.Vector2(acceleration_x,acceleration_y);
			// Channels are read in R, G, B, A order to match Write. Swapping any two would change
			// every loaded colour.
			byte camera_fade_color_r = reader.ReadByte();
				byte camera_fade_color_g = reader.ReadByte();
				byte camera_fade_color_b = reader.ReadByte();
				byte camera_fade_color_a = reader.ReadByte();
			write_obj.CameraFadeColor = new Microsoft.Xna.Framework.Color(camera_fade_color_r, camera_fade_color_g, camera_fade_color_b, camera_fade_color_a);
			write_obj.CameraFadeEnabled = reader.ReadBoolean();
			write_obj.CameraFadeHoldDuration = reader.ReadSingle();
			write_obj.CameraFadeInDuration = reader.ReadSingle();
			write_obj.CameraFadeOutDuration = reader.ReadSingle();
			write_obj.ColorFlashAlpha = reader.ReadSingle();
			write_obj.ColorFlashColorBlendDuration = reader.ReadSingle();
			write_obj.ColorFlashEnabled = reader.ReadBoolean();
			// The stream holds the end colour before the start colour, matching Write. Reading
			// them the other way round would swap the two colours.
			byte color_flash_end_color_r = reader.ReadByte();
				byte color_flash_end_color_g = reader.ReadByte();
				byte color_flash_end_color_b = reader.ReadByte();
				byte color_flash_end_color_a = reader.ReadByte();
			write_obj.ColorFlashEndColor = new Microsoft.Xna.Framework.Color(color_flash_end_color_r, color_flash_end_color_g, color_flash_end_color_b, color_flash_end_color_a);
			byte color_flash_start_color_r = reader.ReadByte();
				byte color_flash_start_color_g = reader.ReadByte();
				byte color_flash_start_color_b = reader.ReadByte();
				byte color_flash_start_color_a = reader.ReadByte();
			write_obj.ColorFlashStartColor = new Microsoft.Xna.Framework.Color(color_flash_start_color_r, color_flash_start_color_g, color_flash_start_color_b, color_flash_start_color_a);
			write_obj.ColorFlashTotalDuration = reader.ReadSingle();
			// A count of zero skips the loop. Each entry is cast from whatever the content manager
			// decodes, so an object of another type throws InvalidCastException. Entries are
			// appended to LayerChanges without clearing it, so entries already in a passed-in
			// instance stay ahead of the loaded ones.
			int LayerChanges_count = reader.ReadInt32();
			for (int i = 0; i < LayerChanges_count; ++i)
			{
				AutoScrollLayerChange LayerChanges_item = (AutoScrollLayerChange)BinaryContentManager.Singleton.Read(reader);
				write_obj.LayerChanges.Add(LayerChanges_item);
			}
			float max_speed_x = reader.ReadSingle();
				float max_speed_y = reader.ReadSingle();
			write_obj.MaxSpeed = new Microsoft.Xna.Framework.Vector2(max_speed_x,max_speed_y);
			write_obj.PostWaitDuration = reader.ReadSingle();
			write_obj.SpeedChangeEnabled = reader.ReadBoolean();
			
		}

		/// <summary>
		/// Mirrors Read field for field. writeType goes only to base.Write, and each list entry is
		/// handed to the content manager instead of being written inline.
		/// </summary>
		public override void Write(BinaryWriter writer,object obj,bool writeType)
		{
			base.Write(writer,obj,writeType);
			AutoScrollArrangement write_obj = ((AutoScrollArrangement)obj);
			writer.Write(write_obj.Acceleration.X);
			writer.Write(write_obj.Acceleration.Y);
			writer.Write(write_obj.CameraFadeColor.R);
			writer.Write(write_obj.CameraFadeColor.G);
			writer.Write(write_obj.CameraFadeColor.B);
			writer.Write(write_obj.CameraFadeColor.A);
			writer.Write(write_obj.CameraFadeEnabled);
			writer.Write(write_obj.CameraFadeHoldDuration);
			writer.Write(write_obj.CameraFadeInDuration);
			writer.Write(write_obj.CameraFadeOutDuration);
			writer.Write(write_obj.ColorFlashAlpha);
			writer.Write(write_obj.ColorFlashColorBlendDuration);
			writer.Write(write_obj.ColorFlashEnabled);
			writer.Write(write_obj.ColorFlashEndColor.R);
			writer.Write(write_obj.ColorFlashEndColor.G);
			writer.Write(write_obj.ColorFlashEndColor.B);
			writer.Write(write_obj.ColorFlashEndColor.A);
			writer.Write(write_obj.ColorFlashStartColor.R);
			writer.Write(write_obj.ColorFlashStartColor.G);
			writer.Write(write_obj.ColorFlashStartColor.B);
			writer.Write(write_obj.ColorFlashStartColor.A);
			writer.Write(write_obj.ColorFlashTotalDuration);
			writer.Write(write_obj.LayerChanges.Count);
			for (int i = 0; i < write_obj.LayerChanges.Count; ++i)
				{
					BinaryContentManager.Singleton.Save(writer,write_obj.LayerChanges[i],null);
				}
			writer.Write(write_obj.MaxSpeed.X);
			writer.Write(write_obj.MaxSpeed.Y);
			writer.Write(write_obj.PostWaitDuration);
			writer.Write(write_obj.SpeedChangeEnabled);
			
		}

		/// <summary>
		/// Returns the base list with this read-writer's assembly-qualified name appended. The cast
		/// throws for an object that is not an AutoScrollArrangement.
		/// </summary>
		public override List<string> GetDependencies(object obj)
		{
			AutoScrollArrangement read_obj = (AutoScrollArrangement)obj;
			List<string> dependencies = base.GetDependencies(obj); // Parent Class Dependencies
			dependencies.Add(typeof(AutoScrollArrangementReadWriter).AssemblyQualifiedName);
			
			return dependencies;
		}

		

		#endregion
	}
}
