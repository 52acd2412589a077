/*
 * Serializes a SimpleParticleFXCast. After the shared cast fields it handles an animation set
 * name, two positions, the particle count and spread, a spawn rectangle, a speed vector and a
 * start animation. Read and Write go through these in one fixed order, and the start animation
 * goes through BinaryContentManager as the last item in the stream.
 */
using System.IO;
using Paris.Engine.BinaryContent;
using System.Collections.Generic;

namespace ParisSerializer
{
	public class SimpleParticleFXCastReadWriter : CutsceneCastReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Engine.Cutscenes.SimpleParticleFXCast).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -1984101409;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Paris.Engine.Cutscenes.SimpleParticleFXCast();
			}
			base.Read(reader, ref obj);
			Paris.Engine.Cutscenes.SimpleParticleFXCast _tempSimpleParticleFXCast = (Paris.Engine.Cutscenes.SimpleParticleFXCast)obj;
			// AnimationSet is read as a length-prefixed string; a value that was null when written
			// arrives as empty.
			_tempSimpleParticleFXCast.AnimationSet = reader.ReadString();
			float _objectInitialPositionX = reader.ReadSingle();
			float _objectInitialPositionY = reader.ReadSingle();
			float _objectInitialPositionZ = reader.ReadSingle();
			_tempSimpleParticleFXCast.InitialPosition = new Microsoft.Xna.Framework.Vector3(_objectInitialPositionX, _objectInitialPositionY, _objectInitialPositionZ);
			// ParticleCount is a 4-byte int and ParticleSpread is a 4-byte float, read back to
			// back between the two positions.
			_tempSimpleParticleFXCast.ParticleCount = reader.ReadInt32();
			_tempSimpleParticleFXCast.ParticleSpread = reader.ReadSingle();
			float _objectPositionX = reader.ReadSingle();
			float _objectPositionY = reader.ReadSingle();
			float _objectPositionZ = reader.ReadSingle();
			_tempSimpleParticleFXCast.Position = new Microsoft.Xna.Framework.Vector3(_objectPositionX, _objectPositionY, _objectPositionZ);
			// SpawnZone is stored as X, Y, Width, Height ints, 16 bytes in all. A Rectangle(10,
			// 20, 30, 40) writes 10, 20, 30, 40, not its right and bottom edges.
			int _objectSpawnZoneX = reader.ReadInt32();
			int _objectSpawnZoneY = reader.ReadInt32();
			int _objectSpawnZoneWidth = reader.ReadInt32();
			int _objectSpawnZoneHeight = reader.ReadInt32();
			_tempSimpleParticleFXCast.SpawnZone = new Microsoft.Xna.Framework.Rectangle(_objectSpawnZoneX, _objectSpawnZoneY, _objectSpawnZoneWidth, _objectSpawnZoneHeight);
			float _objectSpeedX = reader.ReadSingle();
			float _objectSpeedY = reader.ReadSingle();
			float _objectSpeedZ = reader.ReadSingle();
			_tempSimpleParticleFXCast.Speed = new Microsoft.Xna.Framework.Vector3(_objectSpeedX, _objectSpeedY, _objectSpeedZ);
			// The content manager reads the start animation, and its result is cast to
			// AnimationID.
			_tempSimpleParticleFXCast.StartAnimation = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			Paris.Engine.Cutscenes.SimpleParticleFXCast _tempSimpleParticleFXCast = (Paris.Engine.Cutscenes.SimpleParticleFXCast)obj;
			writer.Write(_tempSimpleParticleFXCast.AnimationSet == null ? "" : _tempSimpleParticleFXCast.AnimationSet);
			writer.Write(_tempSimpleParticleFXCast.InitialPosition.X);
			writer.Write(_tempSimpleParticleFXCast.InitialPosition.Y);
			writer.Write(_tempSimpleParticleFXCast.InitialPosition.Z);
			writer.Write(_tempSimpleParticleFXCast.ParticleCount);
			writer.Write(_tempSimpleParticleFXCast.ParticleSpread);
			writer.Write(_tempSimpleParticleFXCast.Position.X);
			writer.Write(_tempSimpleParticleFXCast.Position.Y);
			writer.Write(_tempSimpleParticleFXCast.Position.Z);
			// The Rectangle fields go out in the X, Y, Width, Height order that Read expects.
			writer.Write(_tempSimpleParticleFXCast.SpawnZone.X);
			writer.Write(_tempSimpleParticleFXCast.SpawnZone.Y);
			writer.Write(_tempSimpleParticleFXCast.SpawnZone.Width);
			writer.Write(_tempSimpleParticleFXCast.SpawnZone.Height);
			writer.Write(_tempSimpleParticleFXCast.Speed.X);
			writer.Write(_tempSimpleParticleFXCast.Speed.Y);
			writer.Write(_tempSimpleParticleFXCast.Speed.Z);
			BinaryContentManager.Singleton.Save(writer, _tempSimpleParticleFXCast.StartAnimation);
		}

		public override List<string> GetDependencies(object obj)
		{
			Paris.Engine.Cutscenes.SimpleParticleFXCast _tempSimpleParticleFXCast = (Paris.Engine.Cutscenes.SimpleParticleFXCast)obj;
			List<string> _return = base.GetDependencies(obj);
			_return.Add(typeof(SimpleParticleFXCastReadWriter).AssemblyQualifiedName);
			return _return;
		}
	}
}
