/*
 * Serializes a Taskmaster's shield and dodge settings after the data written by
 * WebUsingBossReadWriter. Read and Write call the base first and then walk the same fields in the
 * same order. Plain floats and a bool are written directly, and Range and DifficultyFloat values
 * are split into their component floats. Attack and animation IDs pass through
 * BinaryContentManager.Singleton. GetDependencies adds this read-writer's assembly-qualified name
 * to the inherited list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Game.Actor;

namespace ParisSerializer
{
  public class TaskmasterReadWriter : WebUsingBossReadWriter
  {
		public override string LinkedClass()
		{
			return typeof(Taskmaster).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get {return 1384898202;}
		}

		/// <summary>
		/// Passing null makes Read build a fresh Taskmaster; a non-null obj is populated in place.
		/// </summary>
		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Taskmaster();
			}

			base.Read(reader, ref obj);

			Taskmaster _taskmaster = (Taskmaster)obj;

			// After the base data come 41 bytes of fixed-width values before the first
			// content-manager value: three floats (12), one bool (1 byte as BinaryWriter writes
			// it), the two Range floats (8), one float (4), three DifficultyFloat floats (12) and
			// one more float (4).
			_taskmaster.DodgeJumpAngleSpreadDegrees = reader.ReadSingle();
			_taskmaster.DodgeJumpArmorDuration = reader.ReadSingle();
			_taskmaster.DodgeJumpDistance = reader.ReadSingle();
			_taskmaster.DodgeJumpHasArmor = reader.ReadBoolean();
			// RecoverShieldDelay is read as Min then Max and rebuilt as a Range, matching the two
			// writes in Write.
			float _recoverShieldDelay_Min = (float) reader.ReadSingle();
			float _recoverShieldDelay_Max = (float) reader.ReadSingle();
			_taskmaster.RecoverShieldDelay = new Paris.Engine.Types.Range(_recoverShieldDelay_Min, _recoverShieldDelay_Max);
			_taskmaster.RecoverShieldEmergencyArmorDelay = reader.ReadSingle();
			float _recoverShieldExtraDelayFactorByDifficulty_Easy = (float) reader.ReadSingle();
			float _recoverShieldExtraDelayFactorByDifficulty_Normal = (float) reader.ReadSingle();
			float _recoverShieldExtraDelayFactorByDifficulty_Hard = (float) reader.ReadSingle();
			_taskmaster.RecoverShieldExtraDelayFactorByDifficulty = new Paris.Engine.Data.DifficultyFloat(_recoverShieldExtraDelayFactorByDifficulty_Easy, _recoverShieldExtraDelayFactorByDifficulty_Normal, _recoverShieldExtraDelayFactorByDifficulty_Hard);
			_taskmaster.RecoverShieldQuickGrabDistance = reader.ReadSingle();
			// The four ID fields are read in the order Write saves them: bash attack, catch anim,
			// pick-up anim, toss attack.
			_taskmaster.ShieldBashAttack = (Paris.Game.Data.EnemyAttackID) BinaryContentManager.Singleton.Read(reader);
			_taskmaster.ShieldCatchAnim = (Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader);
			_taskmaster.ShieldPickUpAnim = (Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader);
			_taskmaster.ShieldTossAttack = (Paris.Game.Data.EnemyAttackID) BinaryContentManager.Singleton.Read(reader);
			_taskmaster.ShieldTossWaitShieldlessTimeout = reader.ReadSingle();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);

			Taskmaster _taskmaster = (Taskmaster)obj;

			writer.Write((float)_taskmaster.DodgeJumpAngleSpreadDegrees);
			writer.Write((float)_taskmaster.DodgeJumpArmorDuration);
			writer.Write((float)_taskmaster.DodgeJumpDistance);
			// The bool takes one byte, so Read must call ReadBoolean at this position, not
			// ReadSingle.
			writer.Write((bool)_taskmaster.DodgeJumpHasArmor);
			writer.Write((float)_taskmaster.RecoverShieldDelay.Min);
			writer.Write((float)_taskmaster.RecoverShieldDelay.Max);
			writer.Write((float)_taskmaster.RecoverShieldEmergencyArmorDelay);
			writer.Write((float)_taskmaster.RecoverShieldExtraDelayFactorByDifficulty.Easy);
			writer.Write((float)_taskmaster.RecoverShieldExtraDelayFactorByDifficulty.Normal);
			writer.Write((float)_taskmaster.RecoverShieldExtraDelayFactorByDifficulty.Hard);
			writer.Write((float)_taskmaster.RecoverShieldQuickGrabDistance);
			BinaryContentManager.Singleton.Save(writer, _taskmaster.ShieldBashAttack, null);
			BinaryContentManager.Singleton.Save(writer, _taskmaster.ShieldCatchAnim, null);
			BinaryContentManager.Singleton.Save(writer, _taskmaster.ShieldPickUpAnim, null);
			BinaryContentManager.Singleton.Save(writer, _taskmaster.ShieldTossAttack, null);
			writer.Write((float)_taskmaster.ShieldTossWaitShieldlessTimeout);
		}

		public override List<string> GetDependencies(object obj)
		{
			Taskmaster _taskmaster = (Taskmaster)obj;

			List<string> _dependencies = base.GetDependencies(obj);

			_dependencies.Add(typeof(TaskmasterReadWriter).AssemblyQualifiedName);

			return _dependencies;
		}
	}
}
