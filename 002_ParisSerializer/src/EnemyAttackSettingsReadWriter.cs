/*
 * Converts EnemyAttackSettings between object and binary form on top of BinaryReadWriter. After
 * the base data, fields go in alphabetical order of name, ignoring case. Read must consume them in
 * exactly the order Write emits them, because the fields are written without names or markers.
 * Nested values such as AttackGroup, each AttackList entry and EnemyAttackState go through
 * BinaryContentManager.Singleton, while numbers and flags are raw BinaryWriter primitives.
 * GetDependencies adds this read-writer's assembly-qualified name to the base list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Paris.Engine.BinaryContent;
using Paris.Engine.Types;
using Paris.Engine.Data;
using System.IO;
using Paris.Game.Data;
using Microsoft.Xna.Framework;
using Paris.Engine;
using static Paris.Engine.Graphics.Renderer;
using static Paris.Game.Actor.Player;
using Paris.Game.Actor;
using Paris.Game.Menu.Control;
using Paris.Game.HUD;

namespace ParisSerializer
{
	public class EnemyAttackSettingsReadWriter : BinaryReadWriter
	{
		public override String LinkedClass()
		{
			return typeof(EnemyAttackSettings).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -1866583676;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Paris.Game.Data.EnemyAttackSettings();
			}

			base.Read(reader, ref obj);
			EnemyAttackSettings cast_obj = (EnemyAttackSettings)obj;
			cast_obj.AttackGroup = (Paris.Game.Data.EnemyAttackGroupID)BinaryContentManager.Singleton.Read(reader);
			// AttackList is stored as an Int32 count followed by that many entries. A count of 3
			// means three BinaryContentManager reads, and a count of 0 reads nothing.
			int AttackListSize = reader.ReadInt32();
			for (int i = 0; i < AttackListSize; i++)
			{
				Paris.Game.Data.CharacterAttackInfo loadElement = (Paris.Game.Data.CharacterAttackInfo)BinaryContentManager.Singleton.Read(reader);
				// Entries are appended to the list the object already holds; Read does not clear
				// it first.
				cast_obj.AttackList.Add(loadElement);
			}

			cast_obj.Chance = reader.ReadInt32();
			cast_obj.ChanceBlockCounterReaction = reader.ReadInt32();
			cast_obj.ChanceGrudgeReaction = reader.ReadInt32();
			cast_obj.ChancePostGrudgeReaction = reader.ReadInt32();
			cast_obj.ChanceProximityReaction = reader.ReadInt32();
			// Cooldown, MinDistance and the delay fields are 4-byte floats. The Chance values are
			// 4-byte integers, and each flag is one byte.
			cast_obj.Cooldown = reader.ReadSingle();
			cast_obj.DirectionDown = reader.ReadBoolean();
			cast_obj.DirectionStraight = reader.ReadBoolean();
			cast_obj.DirectionUp = reader.ReadBoolean();
			cast_obj.EnemyAttackState = (Paris.Game.Actor.EnemyAttackStateID)BinaryContentManager.Singleton.Read(reader);
			cast_obj.ExtraChancePrioritized = reader.ReadInt32();
			cast_obj.HasLimitedReachProjectile = reader.ReadBoolean();
			// HPRequirements is stored as two floats, Min then Max, and rebuilt with new Range
			// from them.
			float _min = reader.ReadSingle();
			float _max = reader.ReadSingle();
			cast_obj.HPRequirements = new Paris.Engine.Types.Range(_min, _max);
			// ID travels as Guid text; an unparsable string throws FormatException.
			cast_obj.ID = new Guid(reader.ReadString());
			cast_obj.MinDistance = reader.ReadSingle();
			cast_obj.PostRecoveryMovementDelay = reader.ReadSingle();
			cast_obj.PrioritizeDelay = reader.ReadSingle();
			cast_obj.RequireCombatSlot = reader.ReadBoolean();
			cast_obj.RequireFlight = reader.ReadBoolean();
			cast_obj.RequireGround = reader.ReadBoolean();
			cast_obj.RequireMoveToRangeDistance = reader.ReadBoolean();
			cast_obj.RequiresMoveToSpecificSpot = reader.ReadBoolean();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			EnemyAttackSettings cast_obj = (EnemyAttackSettings)obj;
			BinaryContentManager.Singleton.Save(writer, cast_obj.AttackGroup, null);
			// The count is written before the elements so Read knows how many entries to load.
			writer.Write(cast_obj.AttackList.Count);
			for (int i = 0; i < cast_obj.AttackList.Count; i++)
			{
				BinaryContentManager.Singleton.Save(writer, cast_obj.AttackList[i], null);
			}

			writer.Write(cast_obj.Chance);
			writer.Write(cast_obj.ChanceBlockCounterReaction);
			writer.Write(cast_obj.ChanceGrudgeReaction);
			writer.Write(cast_obj.ChancePostGrudgeReaction);
			writer.Write(cast_obj.ChanceProximityReaction);
			writer.Write(cast_obj.Cooldown);
			writer.Write(cast_obj.DirectionDown);
			writer.Write(cast_obj.DirectionStraight);
			writer.Write(cast_obj.DirectionUp);
			BinaryContentManager.Singleton.Save(writer, cast_obj.EnemyAttackState, null);
			writer.Write(cast_obj.ExtraChancePrioritized);
			writer.Write(cast_obj.HasLimitedReachProjectile);
			// Min must precede Max to match the order in which Read passes them to the Range
			// constructor.
			writer.Write(cast_obj.HPRequirements.Min);
			writer.Write(cast_obj.HPRequirements.Max);
			writer.Write(cast_obj.ID.ToString());
			writer.Write(cast_obj.MinDistance);
			writer.Write(cast_obj.PostRecoveryMovementDelay);
			writer.Write(cast_obj.PrioritizeDelay);
			writer.Write(cast_obj.RequireCombatSlot);
			writer.Write(cast_obj.RequireFlight);
			writer.Write(cast_obj.RequireGround);
			writer.Write(cast_obj.RequireMoveToRangeDistance);
			writer.Write(cast_obj.RequiresMoveToSpecificSpot);
		}

		public override List<String> GetDependencies(object obj)
		{
			EnemyAttackSettings cast_obj = (EnemyAttackSettings)obj;
			List<String> dependencies = base.GetDependencies(obj);

			dependencies.Add(typeof(EnemyAttackSettingsReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	} 
}
