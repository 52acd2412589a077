/*
 * Converts an AnimationCutsceneCast to and from a binary stream and reports which serializer type
 * names it depends on. Read and Write both call the cut-scene cast base first, so the shared cast
 * fields come before the ones here. Each method then handles the animation fields in one fixed
 * order, and the two must stay in step. The start animation is passed to BinaryContentManager
 * rather than written directly.
 */
using System.IO;
using Paris.Engine.BinaryContent;
using System.Collections.Generic;

namespace ParisSerializer
{
	public class AnimationCutsceneCastReadWriter : CutsceneCastReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Engine.Cutscenes.AnimationCutsceneCast).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1684072400;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			// When no object is supplied, a new one is made and passed back through ref, so
			// base.Read and the caller both fill and see the same instance.
			if (obj == null)
			{
				obj = new Paris.Engine.Cutscenes.AnimationCutsceneCast();
			}
			base.Read(reader, ref obj);
			Paris.Engine.Cutscenes.AnimationCutsceneCast _tempAnimationCutsceneCast = (Paris.Engine.Cutscenes.AnimationCutsceneCast)obj;
			// Fields are read in exactly the order Write emits them, and reordering one side alone
			// shifts every later value. For example, Alpha takes 4 bytes and the bool
			// HorizontalFlipped takes 1 byte.
			_tempAnimationCutsceneCast.Alpha = reader.ReadSingle();
			_tempAnimationCutsceneCast.AnimationSet = reader.ReadString();
			_tempAnimationCutsceneCast.HorizontalFlipped = reader.ReadBoolean();
			float _objectInitialPositionX = reader.ReadSingle();
			float _objectInitialPositionY = reader.ReadSingle();
			float _objectInitialPositionZ = reader.ReadSingle();
			_tempAnimationCutsceneCast.InitialPosition = new Microsoft.Xna.Framework.Vector3(_objectInitialPositionX, _objectInitialPositionY, _objectInitialPositionZ);
			float _objectPositionX = reader.ReadSingle();
			float _objectPositionY = reader.ReadSingle();
			float _objectPositionZ = reader.ReadSingle();
			_tempAnimationCutsceneCast.Position = new Microsoft.Xna.Framework.Vector3(_objectPositionX, _objectPositionY, _objectPositionZ);
			_tempAnimationCutsceneCast.RenderFlashTexture = reader.ReadBoolean();
			_tempAnimationCutsceneCast.StartAnimation = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
			_tempAnimationCutsceneCast.StartHorizontalFlipped = reader.ReadBoolean();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			Paris.Engine.Cutscenes.AnimationCutsceneCast _tempAnimationCutsceneCast = (Paris.Engine.Cutscenes.AnimationCutsceneCast)obj;
			writer.Write(_tempAnimationCutsceneCast.Alpha);
			// A null AnimationSet is stored as an empty string, which is a single zero length
			// byte, so after a round trip it comes back as "" rather than null.
			writer.Write(_tempAnimationCutsceneCast.AnimationSet == null ? "" : _tempAnimationCutsceneCast.AnimationSet);
			writer.Write(_tempAnimationCutsceneCast.HorizontalFlipped);
			writer.Write(_tempAnimationCutsceneCast.InitialPosition.X);
			writer.Write(_tempAnimationCutsceneCast.InitialPosition.Y);
			writer.Write(_tempAnimationCutsceneCast.InitialPosition.Z);
			writer.Write(_tempAnimationCutsceneCast.Position.X);
			writer.Write(_tempAnimationCutsceneCast.Position.Y);
			writer.Write(_tempAnimationCutsceneCast.Position.Z);
			writer.Write(_tempAnimationCutsceneCast.RenderFlashTexture);
			// StartAnimation is handed to BinaryContentManager, and Read gets it back from the
			// same manager at the same position in the stream.
			BinaryContentManager.Singleton.Save(writer, _tempAnimationCutsceneCast.StartAnimation);
			writer.Write(_tempAnimationCutsceneCast.StartHorizontalFlipped);
		}

		public override List<string> GetDependencies(object obj)
		{
			Paris.Engine.Cutscenes.AnimationCutsceneCast _tempAnimationCutsceneCast = (Paris.Engine.Cutscenes.AnimationCutsceneCast)obj;
			List<string> _return = base.GetDependencies(obj);
			// Appends this serializer's assembly-qualified name to the base list. The cast above
			// throws InvalidCastException if obj is of another type.
			_return.Add(typeof(AnimationCutsceneCastReadWriter).AssemblyQualifiedName);
			return _return;
		}
	}
}
