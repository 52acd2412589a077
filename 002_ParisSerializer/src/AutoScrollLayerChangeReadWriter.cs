/*
 * Serializes an AutoScrollLayerChange directly on top of the base BinaryReadWriter, covering only
 * primitive fields: strings, booleans and two Vector2 values. Write emits the fields in a fixed
 * sequence after the base data, and Read consumes them in that same sequence. Any added or
 * reordered field must change both methods together. Null strings are written as empty strings, so
 * a round trip never restores null.
 */
using Paris.Engine.BinaryContent;
using Paris.Game.Camera;
using System.IO;
namespace ParisSerializer
{
	public class AutoScrollLayerChangeReadWriter : BinaryReadWriter
	{
		#region BinaryReadWriter Members

		public override string LinkedClass()
		{
			return typeof(Paris.Game.Camera.AutoScrollLayerChange).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return -1965743081 ;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			// A null obj gets a new instance before the base class reads into it; otherwise the
			// given object is overwritten field by field.
			if (null == obj)
			{
				obj = new Paris.Game.Camera.AutoScrollLayerChange();
			}

			// call the base class on the object. This will read every properties inside the base class
			base.Read(reader,ref obj);

			Paris.Game.Camera.AutoScrollLayerChange autoscrolllayerchange = (Paris.Game.Camera.AutoScrollLayerChange)obj;

			// Each ReadString consumes a length-prefixed string as written by
			// BinaryWriter.Write(string), so an Animation saved from null comes back as an empty
			// string.
			autoscrolllayerchange.Animation = reader.ReadString();
			autoscrolllayerchange.AnimationForceImmediately = reader.ReadBoolean();
			autoscrolllayerchange.Name = reader.ReadString();
			// Offset is stored as X followed by Y, 8 bytes in all, and the temporaries keep that
			// read order explicit before the Vector2 is built.
			float tmpautoscrolllayerchange_Offset1 = reader.ReadSingle();
			float tmpautoscrolllayerchange_Offset2 = reader.ReadSingle();
			autoscrolllayerchange.Offset = new Microsoft.Xna.Framework.Vector2(tmpautoscrolllayerchange_Offset1, tmpautoscrolllayerchange_Offset2);
			autoscrolllayerchange.OffsetChange = reader.ReadBoolean();
			autoscrolllayerchange.RepeatActive = reader.ReadBoolean();
			// RepeatDirection uses the same X-then-Y layout as Offset.
			float tmpautoscrolllayerchange_RepeatDirection1 = reader.ReadSingle();
			float tmpautoscrolllayerchange_RepeatDirection2 = reader.ReadSingle();
			autoscrolllayerchange.RepeatDirection = new Microsoft.Xna.Framework.Vector2(tmpautoscrolllayerchange_RepeatDirection1, tmpautoscrolllayerchange_RepeatDirection2);
			autoscrolllayerchange.RepeatDirectionChange = reader.ReadBoolean();
			autoscrolllayerchange.TransitionAnimation = reader.ReadString();
			autoscrolllayerchange.Visible = reader.ReadBoolean();

		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			// call the base class serialization code. This will serialize all properties inside the base class
			// and write the serialized value into the binary writer.
			base.Write(writer, obj,writeType);

			Paris.Game.Camera.AutoScrollLayerChange autoscrolllayerchange = (Paris.Game.Camera.AutoScrollLayerChange)obj;
			
			// BinaryWriter.Write(string) throws on a null argument, which is why each string field
			// here substitutes an empty string for null.
			writer.Write(autoscrolllayerchange.Animation == null ? "" : autoscrolllayerchange.Animation);
			writer.Write(autoscrolllayerchange.AnimationForceImmediately);
			writer.Write(autoscrolllayerchange.Name == null ? "" : autoscrolllayerchange.Name);
			writer.Write(autoscrolllayerchange.Offset.X);
			writer.Write(autoscrolllayerchange.Offset.Y);
			writer.Write(autoscrolllayerchange.OffsetChange);
			writer.Write(autoscrolllayerchange.RepeatActive);
			writer.Write(autoscrolllayerchange.RepeatDirection.X);
			writer.Write(autoscrolllayerchange.RepeatDirection.Y);
			writer.Write(autoscrolllayerchange.RepeatDirectionChange);
			writer.Write(autoscrolllayerchange.TransitionAnimation == null ? "" : autoscrolllayerchange.TransitionAnimation);
			writer.Write(autoscrolllayerchange.Visible);
		}

		public override System.Collections.Generic.List<string> GetDependencies(object obj)
		{
			Paris.Game.Camera.AutoScrollLayerChange autoscrolllayerchange = (Paris.Game.Camera.AutoScrollLayerChange)obj;
			System.Collections.Generic.List<string> dependencies = base.GetDependencies(obj);
			// The list returned by the base call gets this read-writer's name appended last.
			dependencies.Add(typeof(AutoScrollLayerChangeReadWriter).AssemblyQualifiedName);
			return dependencies;
		}

		#endregion

	}
}
