/*
 * Converts a TaskmasterShield's knockdown, pick-up, recall and spin settings to and from binary,
 * following the data of ShotProjectileReadWriter. Read and Write both defer to the base first.
 * They then handle ten floats and one animation ID in a fixed order that the two methods must
 * share. GetDependencies appends this read-writer's assembly-qualified name.
 */
using System.IO;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Game.Actor;

namespace ParisSerializer
{
  public class TaskmasterShieldReadWriter : ShotProjectileReadWriter
  {
		public override string LinkedClass()
		{
			return typeof(TaskmasterShield).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get {return 1831827338;}
		}

		/// <summary>
		/// A null obj is replaced by a new TaskmasterShield before the base reads its part, so
		/// base.Read receives an instance to fill.
		/// </summary>
		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new TaskmasterShield();
			}

			base.Read(reader, ref obj);

			TaskmasterShield _taskmasterShield = (TaskmasterShield)obj;

			// Eight singles (32 bytes) come before the deflect animation ID, which is read through
			// the content manager; the two spin values follow it.
			_taskmasterShield.KnockdownAccelerationXY = reader.ReadSingle();
			_taskmasterShield.KnockdownSpeedXY = reader.ReadSingle();
			_taskmasterShield.KnockdownSpeedZ = reader.ReadSingle();
			_taskmasterShield.PickUpDetectionDelay = reader.ReadSingle();
			_taskmasterShield.PickUpDetectionDistanceDroppedOnGround = reader.ReadSingle();
			_taskmasterShield.PickUpDetectionDistanceOnRecall = reader.ReadSingle();
			_taskmasterShield.RecallAcceleration = reader.ReadSingle();
			_taskmasterShield.RecallSpeed = reader.ReadSingle();
			_taskmasterShield.ShieldDeflectAnim = (Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader);
			_taskmasterShield.SpinInPlaceDelay = reader.ReadSingle();
			_taskmasterShield.SpinInPlaceHoldDuration = reader.ReadSingle();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);

			TaskmasterShield _taskmasterShield = (TaskmasterShield)obj;

			writer.Write((float)_taskmasterShield.KnockdownAccelerationXY);
			writer.Write((float)_taskmasterShield.KnockdownSpeedXY);
			writer.Write((float)_taskmasterShield.KnockdownSpeedZ);
			writer.Write((float)_taskmasterShield.PickUpDetectionDelay);
			writer.Write((float)_taskmasterShield.PickUpDetectionDistanceDroppedOnGround);
			writer.Write((float)_taskmasterShield.PickUpDetectionDistanceOnRecall);
			writer.Write((float)_taskmasterShield.RecallAcceleration);
			writer.Write((float)_taskmasterShield.RecallSpeed);
			// The animation ID goes through the shared content manager instead of a primitive
			// write, so its byte size is set there. Read must pull it with
			// BinaryContentManager.Singleton.Read at this same position.
			BinaryContentManager.Singleton.Save(writer, _taskmasterShield.ShieldDeflectAnim, null);
			writer.Write((float)_taskmasterShield.SpinInPlaceDelay);
			writer.Write((float)_taskmasterShield.SpinInPlaceHoldDuration);
		}

		public override List<string> GetDependencies(object obj)
		{
			TaskmasterShield _taskmasterShield = (TaskmasterShield)obj;

			List<string> _dependencies = base.GetDependencies(obj);

			_dependencies.Add(typeof(TaskmasterShieldReadWriter).AssemblyQualifiedName);

			return _dependencies;
		}
	}
}
