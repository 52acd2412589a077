/*
 * Turns an Enemy into a flat binary record and back, after the fields its base
 * NonPlayerCharacterReadWriter handles. Read and Write must visit the same fields in the same
 * order with the same encodings, because the stream carries no field names or tags; only the three
 * lists carry a count prefix. Plain numbers and flags go straight through BinaryReader and
 * BinaryWriter. Composite values such as DifficultyFloat, Range, Vector3, Vector2 and Impulse are
 * split into their component floats, and engine-typed values such as animation IDs, attack IDs and
 * list elements go through BinaryContentManager.Singleton Read and Save. GetDependencies adds this
 * read-writer and the enum types stored as raw ints to the base list.
 */
using System;
using System.IO;
using Microsoft;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Paris.Engine.GameObject;
using Paris.Engine.Data;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Actor;
using Paris.Game.Data;
using Paris.Engine.Types;
using Paris.Engine;
using Paris.Engine.Graphics;
using Paris.Game.System.Attacks;
using Paris.Game.Attacks;

namespace ParisSerializer
{
    /// <summary>
    /// Handles only the Enemy-specific part of the record; the inherited part is delegated to the
    /// base read-writer at the start of both Read and Write, so the Enemy fields always follow the
    /// base fields in the stream.
    /// </summary>
    public class EnemyReadWriter : NonPlayerCharacterReadWriter
    {
        /// <summary>
        /// Returns the assembly-qualified name of Enemy, the type whose fields Read and Write below
        /// handle.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.Enemy).AssemblyQualifiedName;
        }

        /// <summary>
        /// Overrides the base version with a fixed constant of its own.
        /// </summary>
        public override int VERSION
        {
            get	{ return 353033702;}
        }

        /// <summary>
        /// Fills obj from the stream. A null obj is replaced with a new Enemy, and because obj is
        /// passed by ref the caller receives that new instance. A non-null obj is filled in place.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Game.Actor.Enemy();
            }
            // Base fields are read first because Write writes them first; reading Enemy fields
            // before them would shift every later read.
            base.Read(reader, ref obj);

            // Throws InvalidCastException if a non-null obj passed in is not an Enemy.
            Paris.Game.Actor.Enemy new_obj = (Paris.Game.Actor.Enemy)obj;
			// A DifficultyFloat takes three consecutive floats in the order easy, normal, hard,
			// which is the order Write emits them.
			float easy = reader.ReadSingle();
            float normal = reader.ReadSingle();
            float hard = reader.ReadSingle();
            new_obj.ActionInterruptCooldown = new DifficultyFloat(easy, normal, hard);
			// Single-value floats like this take four bytes each; every ReadSingle consumes
			// exactly what one writer.Write(float) produced.
			new_obj.AlwaysFaceTargetDist = reader.ReadSingle();
			float easy2 = reader.ReadSingle();
            float normal2 = reader.ReadSingle();
            float hard2 = reader.ReadSingle();
            new_obj.AttackCooldown = new DifficultyFloat(easy2, normal2, hard2);
			float easy3 = reader.ReadSingle();
            float normal3 = reader.ReadSingle();
            float hard3 = reader.ReadSingle();
            new_obj.AttackCooldownInitial = new DifficultyFloat(easy3, normal3, hard3);
			float easy4 = reader.ReadSingle();
            float normal4 = reader.ReadSingle();
            float hard4 = reader.ReadSingle();
            new_obj.AttackQuickRangedCheckInterval = new DifficultyFloat(easy4, normal4, hard4);
			new_obj.AttackReachExtensionX = reader.ReadSingle();
			// A Range takes two floats, min then max; nothing here checks that min is not above
			// max, so whatever was written is restored as is.
			float min = reader.ReadSingle();
            float max = reader.ReadSingle();
            new_obj.AttackSelectionDelay = new Range(min, max);
			// Engine-managed values are read back through the content manager in whatever form its
			// Save wrote. The cast assumes the stored value is an AnimationID and throws if the
			// manager returns an object of another type.
			new_obj.BlockAnim = (Paris.Engine.Graphics.Animations.AnimationID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.BlockAnimFlying = (Paris.Engine.Graphics.Animations.AnimationID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.BlockDuration = reader.ReadSingle();
			new_obj.BlockIncoming = reader.ReadSingle();
			new_obj.BlockIncomingEvenIfUnblockable = reader.ReadBoolean();
			new_obj.BlockNextProjectile = reader.ReadSingle();
			new_obj.BlockPreventive = reader.ReadSingle();
			// Read as Int32 to match the int write; although a float is also four bytes, reading
			// it with ReadSingle would give a wrong value.
			new_obj.BlockPreventiveMaxDistance = reader.ReadInt32();
			new_obj.BlockPreventiveTimer = reader.ReadSingle();
			// Attack references use the same manager path, cast to DerivedAttackID of
			// MeleeAttackStats; BurnDetonationAttackID, DeathExplosionAttack, GrabMultiHitAttack
			// and ThrowAttack below follow the same pattern.
			new_obj.BodyAttack = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.MeleeAttackStats>)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.BounceBackOnSprintCollisionWithCamera = reader.ReadBoolean();
			new_obj.BurnDetonationAttackID = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.MeleeAttackStats>)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.BurnDetonationDamageRadius = reader.ReadSingle();
			new_obj.BurnDetonationTime = reader.ReadSingle();
			new_obj.BurnRecoveryTime = reader.ReadSingle();
			new_obj.CanKnockdownBounce = reader.ReadBoolean();
			new_obj.CanKnockdownOnKO = reader.ReadBoolean();
			new_obj.CanSwitchFlyingToTarget = reader.ReadBoolean();
			new_obj.ChargeMaxAngle = reader.ReadSingle();
			new_obj.ChargeMinimumDistance = reader.ReadSingle();
			new_obj.ChargeStopDelay = reader.ReadSingle();
			new_obj.CloseFrontReadyDist = reader.ReadSingle();
			// Elemental flags are stored as a raw Int32 and cast back with no range check, so
			// combined flags and values outside the declared members come back unchanged.
			new_obj.DamageElementalResistance = (Paris.Game.System.Attacks.DamageType.ElementalFlag)reader.ReadInt32();
			new_obj.DamageElementalWeakness = (Paris.Game.System.Attacks.DamageType.ElementalFlag)reader.ReadInt32();
			new_obj.DeathExplosionAnimation = (Paris.Engine.Graphics.Animations.AnimationID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.DeathExplosionArmedByMelee = reader.ReadBoolean();
			new_obj.DeathExplosionArmedByProximitySelfDestruct = reader.ReadBoolean();
			new_obj.DeathExplosionAttack = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.MeleeAttackStats>)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.DeathExplosionAttackUseBodyAttackBox = reader.ReadBoolean();
			new_obj.DeathExplosionAttackUseInstantRadiusCheck = reader.ReadBoolean();
			new_obj.DeathExplosionDamageRadius = reader.ReadSingle();
			new_obj.DefaultMinimumCombatReach = reader.ReadSingle();
			// A Vector3 takes three floats in X, Y, Z order, 12 bytes in all.
			float X = reader.ReadSingle();
            float Y = reader.ReadSingle();
            float Z = reader.ReadSingle();
            new_obj.DefaultStatusEffectLinkOffset = new Vector3(X, Y, Z);
			float min2 = reader.ReadSingle();
            float max2 = reader.ReadSingle();
            new_obj.DistanceCheckTime = new Range(min2, max2);
			new_obj.DiveAttackVerticalMaxSpeed = reader.ReadSingle();
			new_obj.FasterEnemiesArcadeModifierSpeedFactor = reader.ReadSingle();
			float min3 = reader.ReadSingle();
            float max3 = reader.ReadSingle();
            new_obj.FlyingRecoverDelay = new Range(min3, max3);
			new_obj.FlyLimitedByCamBlockSettings = reader.ReadBoolean();
			new_obj.GetUpDelay = reader.ReadSingle();
			new_obj.GrabAllowsButtonReaction = reader.ReadBoolean();
			new_obj.GrabMultiHitAttack = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.MeleeAttackStats>)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.GrabReactionPushAwayAnim = (Paris.Engine.Graphics.Animations.AnimationID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.GrudgeAttackCooldown = reader.ReadSingle();
			// MultiplayerInt and MultiplayerFloat are not split by hand but read whole through the
			// content manager, matching the Save calls in Write.
			new_obj.GrudgeHitCountNormal = (Paris.Engine.Data.MultiplayerInt)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.GrudgeRememberDurationNormal = (Paris.Engine.Data.MultiplayerFloat)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.HeldAnim = (Paris.Engine.Graphics.Animations.AnimationID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.IdleAnimFlying = (Paris.Engine.Graphics.Animations.AnimationID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.IsFlyingType = reader.ReadBoolean();
			new_obj.KOFallImpulseZ = reader.ReadSingle();
			new_obj.KOKnockdownDefault = (Paris.Game.System.Attacks.KnockdownTypeID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.MaxBlockCounterDelay = reader.ReadSingle();
			// Each list is stored as an Int32 count followed by that many manager-encoded
			// elements. Elements are appended with Add to whatever the instance's list already
			// holds, and nothing here clears it first. A count of zero or below skips the loop;
			// for example, a count of 2 makes the loop run twice and add two entries.
			var MeleeAttacksCount = reader.ReadInt32();
            for (int MeleeAttacksi = 0; MeleeAttacksi < MeleeAttacksCount; MeleeAttacksi++)
            {
				Paris.Game.Data.EnemyAttackSettings MeleeAttacksReadValue = (Paris.Game.Data.EnemyAttackSettings)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
				new_obj.MeleeAttacks.Add(MeleeAttacksReadValue);
            }
			// The proximity self-destruct block comes next: two floats, then a bool that takes one
			// byte.
			new_obj.ProximitySelfDestructDetectionDelay = reader.ReadSingle();
			new_obj.ProximitySelfDestructDetectionRadius = reader.ReadSingle();
			new_obj.ProximitySelfDestructEnabled = reader.ReadBoolean();
			// Another Int32 field among the floats; Write emits it as an int as well.
			new_obj.RangeAttackMinimumDistance = reader.ReadInt32();
			// Ranged attacks use the same count-then-elements layout as the melee list above.
			var RangedAttacksCount = reader.ReadInt32();
            for (int RangedAttacksi = 0; RangedAttacksi < RangedAttacksCount; RangedAttacksi++)
            {
				Paris.Game.Data.EnemyAttackSettings RangedAttacksReadValue = (Paris.Game.Data.EnemyAttackSettings)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
				new_obj.RangedAttacks.Add(RangedAttacksReadValue);
            }
			new_obj.ReactionCooldown = reader.ReadSingle();
			// The reinforced armor settings are a bool, two Int32 values and a float, in that
			// order.
			new_obj.ReinforcedArmorStartActive = reader.ReadBoolean();
			new_obj.ReinforcedArmorStartMaxHP = reader.ReadInt32();
			new_obj.ReinforcedArmorStartRepairDamageThreshold = reader.ReadInt32();
			new_obj.ReinforcedArmorStartRepairTimeLimit = reader.ReadSingle();
			// Three Ranges in a row, six floats in all, restored in the same order Write emits
			// them.
			float min4 = reader.ReadSingle();
            float max4 = reader.ReadSingle();
            new_obj.RoamingDuringAttackTime = new Range(min4, max4);
			float min5 = reader.ReadSingle();
            float max5 = reader.ReadSingle();
            new_obj.RoamingIdleTime = new Range(min5, max5);
			float min6 = reader.ReadSingle();
            float max6 = reader.ReadSingle();
            new_obj.RoamingMinimumWalkTime = new Range(min6, max6);
			new_obj.RunAnimFlying = (Paris.Engine.Graphics.Animations.AnimationID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.ScoreReward = reader.ReadInt32();
			// Both enums come back from raw Int32 values without validation, like the elemental
			// flags above.
			new_obj.ScoreRewardType = (Paris.Game.Actor.NonPlayerCharacter.RewardType)reader.ReadInt32();
			new_obj.ShieldBlock = (Paris.Game.Actor.Character.ShieldType)reader.ReadInt32();
			// The spawner handle is stored as a length-prefixed string. Write produces it with
			// Guid.ToString, and the Guid constructor parses it back; a string not in a GUID
			// format throws FormatException here.
			new_obj.SpawnerHandle = new GameObjectHandle(new Guid(reader.ReadString()));
			new_obj.SpawnSequenceAttackID = (Paris.Game.Data.EnemyAttackID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.SpawnSequenceAttackIgnoreMoveToStart = reader.ReadBoolean();
			new_obj.SpawnSequenceAttackUseEnemyAttackDirection = reader.ReadBoolean();
			new_obj.SpawnSequenceCustomAnimation = (Paris.Engine.Graphics.Animations.AnimationID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			// Spawn sequences follow the same count-then-elements layout and are also appended to
			// the existing list.
			var SpawnSequencesCount = reader.ReadInt32();
            for (int SpawnSequencesi = 0; SpawnSequencesi < SpawnSequencesCount; SpawnSequencesi++)
            {
				Paris.Game.Actor.SpawnSequenceIDForList SpawnSequencesReadValue = (Paris.Game.Actor.SpawnSequenceIDForList)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
				new_obj.SpawnSequences.Add(SpawnSequencesReadValue);
            }
			// An Impulse takes two floats, speed then deceleration.
			float Speed = reader.ReadSingle();
            float Deceleration = reader.ReadSingle();
            new_obj.SprintCameraCollisionHorizontalBounce = new Impulse(Speed, Deceleration);
			float Speed2 = reader.ReadSingle();
            float Deceleration2 = reader.ReadSingle();
            new_obj.SprintCameraCollisionVerticalBounce = new Impulse(Speed2, Deceleration2);
			new_obj.StaggerDuration = reader.ReadSingle();
			// The stagger effect offset is a second Vector3, again X, Y, Z.
			float X2 = reader.ReadSingle();
            float Y2 = reader.ReadSingle();
            float Z2 = reader.ReadSingle();
            new_obj.StaggerVFXOffset = new Vector3(X2, Y2, Z2);
			new_obj.StartFlying = reader.ReadBoolean();
			new_obj.StrafeAttackMoveSpeed = reader.ReadSingle();
			new_obj.StrafeAttackProjectileSpawnByAnimationMessage = reader.ReadBoolean();
			new_obj.StrafeAttackProjectileSpawnDelay = reader.ReadSingle();
			new_obj.StrafeAttackRememberDuration = reader.ReadSingle();
			new_obj.StrafeMaxDuration = reader.ReadSingle();
			// Two more Ranges, the regular switch delay and then the initial one.
			float min7 = reader.ReadSingle();
            float max7 = reader.ReadSingle();
            new_obj.SwitchFlyingToTargetDelay = new Range(min7, max7);
			float min8 = reader.ReadSingle();
            float max8 = reader.ReadSingle();
            new_obj.SwitchFlyingToTargetDelayInitial = new Range(min8, max8);
			new_obj.ThrowAttack = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.MeleeAttackStats>)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			new_obj.ThrownAnim = (Paris.Engine.Graphics.Animations.AnimationID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			// The thrown displacement is the third Vector3.
			float X3 = reader.ReadSingle();
            float Y3 = reader.ReadSingle();
            float Z3 = reader.ReadSingle();
            new_obj.ThrownDisplacement = new Vector3(X3, Y3, Z3);
			new_obj.TryMeleeWhenAtRangeChance = reader.ReadSingle();
			new_obj.UseProjectileDirectionSettings = reader.ReadBoolean();
			new_obj.WaitToTurnDuration = reader.ReadSingle();
			// A Vector2 takes only two floats, X then Y, so it is eight bytes, not twelve.
			float X4 = reader.ReadSingle();
            float Y4 = reader.ReadSingle();
            new_obj.WarningOffset = new Vector2(X4, Y4);
			// The two weights are the last fields of the record; no terminator or checksum
			// follows.
			new_obj.WeightAttack = reader.ReadInt32();
			new_obj.WeightGrab = reader.ReadInt32();
        }

        /// <summary>
        /// Writes the base fields, then the Enemy fields in the exact order Read consumes them.
        /// writeType is passed only to the base call; nothing in the Enemy part depends on it.
        /// </summary>
        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            // Must stay first so the layout matches Read, which also calls base.Read before
            // reading anything else.
            base.Write(writer, obj, writeType);

            // Throws InvalidCastException if obj is not an Enemy.
            Paris.Game.Actor.Enemy new_obj = (Paris.Game.Actor.Enemy)obj;
			// Each DifficultyFloat is written as its Easy, Normal and Hard floats, the order Read
			// rebuilds it in.
			writer.Write(new_obj.ActionInterruptCooldown.Easy);
            writer.Write(new_obj.ActionInterruptCooldown.Normal);
            writer.Write(new_obj.ActionInterruptCooldown.Hard);
			writer.Write(new_obj.AlwaysFaceTargetDist);
			writer.Write(new_obj.AttackCooldown.Easy);
            writer.Write(new_obj.AttackCooldown.Normal);
            writer.Write(new_obj.AttackCooldown.Hard);
			writer.Write(new_obj.AttackCooldownInitial.Easy);
            writer.Write(new_obj.AttackCooldownInitial.Normal);
            writer.Write(new_obj.AttackCooldownInitial.Hard);
			writer.Write(new_obj.AttackQuickRangedCheckInterval.Easy);
            writer.Write(new_obj.AttackQuickRangedCheckInterval.Normal);
            writer.Write(new_obj.AttackQuickRangedCheckInterval.Hard);
			writer.Write(new_obj.AttackReachExtensionX);
			// A Range is written as Min then Max.
			writer.Write(new_obj.AttackSelectionDelay.Min);
            writer.Write(new_obj.AttackSelectionDelay.Max);
			// Engine-typed values go through the content manager, whose Read on the other side
			// restores them; mixing a direct Write here with a manager Read would break the
			// layout.
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.BlockAnim);
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.BlockAnimFlying);
			writer.Write(new_obj.BlockDuration);
			writer.Write(new_obj.BlockIncoming);
			writer.Write(new_obj.BlockIncomingEvenIfUnblockable);
			writer.Write(new_obj.BlockNextProjectile);
			writer.Write(new_obj.BlockPreventive);
			// Written as an int, since the property is read back with ReadInt32.
			writer.Write(new_obj.BlockPreventiveMaxDistance);
			writer.Write(new_obj.BlockPreventiveTimer);
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.BodyAttack);
			writer.Write(new_obj.BounceBackOnSprintCollisionWithCamera);
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.BurnDetonationAttackID);
			writer.Write(new_obj.BurnDetonationDamageRadius);
			writer.Write(new_obj.BurnDetonationTime);
			writer.Write(new_obj.BurnRecoveryTime);
			writer.Write(new_obj.CanKnockdownBounce);
			writer.Write(new_obj.CanKnockdownOnKO);
			writer.Write(new_obj.CanSwitchFlyingToTarget);
			writer.Write(new_obj.ChargeMaxAngle);
			writer.Write(new_obj.ChargeMinimumDistance);
			writer.Write(new_obj.ChargeStopDelay);
			writer.Write(new_obj.CloseFrontReadyDist);
			// Enums are written as their underlying int values; Read casts the Int32 straight
			// back.
			writer.Write((int)new_obj.DamageElementalResistance);
			writer.Write((int)new_obj.DamageElementalWeakness);
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.DeathExplosionAnimation);
			writer.Write(new_obj.DeathExplosionArmedByMelee);
			writer.Write(new_obj.DeathExplosionArmedByProximitySelfDestruct);
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.DeathExplosionAttack);
			writer.Write(new_obj.DeathExplosionAttackUseBodyAttackBox);
			writer.Write(new_obj.DeathExplosionAttackUseInstantRadiusCheck);
			writer.Write(new_obj.DeathExplosionDamageRadius);
			writer.Write(new_obj.DefaultMinimumCombatReach);
			// A Vector3 is written as X, Y, Z.
			writer.Write(new_obj.DefaultStatusEffectLinkOffset.X);
            writer.Write(new_obj.DefaultStatusEffectLinkOffset.Y);
            writer.Write(new_obj.DefaultStatusEffectLinkOffset.Z);
			writer.Write(new_obj.DistanceCheckTime.Min);
            writer.Write(new_obj.DistanceCheckTime.Max);
			writer.Write(new_obj.DiveAttackVerticalMaxSpeed);
			writer.Write(new_obj.FasterEnemiesArcadeModifierSpeedFactor);
			writer.Write(new_obj.FlyingRecoverDelay.Min);
            writer.Write(new_obj.FlyingRecoverDelay.Max);
			writer.Write(new_obj.FlyLimitedByCamBlockSettings);
			writer.Write(new_obj.GetUpDelay);
			writer.Write(new_obj.GrabAllowsButtonReaction);
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.GrabMultiHitAttack);
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.GrabReactionPushAwayAnim);
			writer.Write(new_obj.GrudgeAttackCooldown);
			// Written whole through the content manager, matching Read.
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.GrudgeHitCountNormal);
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.GrudgeRememberDurationNormal);
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.HeldAnim);
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.IdleAnimFlying);
			writer.Write(new_obj.IsFlyingType);
			writer.Write(new_obj.KOFallImpulseZ);
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.KOKnockdownDefault);
			writer.Write(new_obj.MaxBlockCounterDelay);
			// The count is written before the elements so Read knows how many to take. For
			// example, three melee attacks produce one Int32 of 3 followed by three manager Save
			// calls.
			writer.Write(new_obj.MeleeAttacks.Count);
            for (int MeleeAttacksi = 0; MeleeAttacksi < new_obj.MeleeAttacks.Count; MeleeAttacksi++)
            {
				Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.MeleeAttacks[MeleeAttacksi]);
            }
			writer.Write(new_obj.ProximitySelfDestructDetectionDelay);
			writer.Write(new_obj.ProximitySelfDestructDetectionRadius);
			writer.Write(new_obj.ProximitySelfDestructEnabled);
			writer.Write(new_obj.RangeAttackMinimumDistance);
			// The ranged list uses the same count-then-elements layout.
			writer.Write(new_obj.RangedAttacks.Count);
            for (int RangedAttacksi = 0; RangedAttacksi < new_obj.RangedAttacks.Count; RangedAttacksi++)
            {
				Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.RangedAttacks[RangedAttacksi]);
            }
			writer.Write(new_obj.ReactionCooldown);
			writer.Write(new_obj.ReinforcedArmorStartActive);
			writer.Write(new_obj.ReinforcedArmorStartMaxHP);
			writer.Write(new_obj.ReinforcedArmorStartRepairDamageThreshold);
			writer.Write(new_obj.ReinforcedArmorStartRepairTimeLimit);
			// Three Ranges, each written as Min then Max.
			writer.Write(new_obj.RoamingDuringAttackTime.Min);
            writer.Write(new_obj.RoamingDuringAttackTime.Max);
			writer.Write(new_obj.RoamingIdleTime.Min);
            writer.Write(new_obj.RoamingIdleTime.Max);
			writer.Write(new_obj.RoamingMinimumWalkTime.Min);
            writer.Write(new_obj.RoamingMinimumWalkTime.Max);
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.RunAnimFlying);
			writer.Write(new_obj.ScoreReward);
			// Both enums are written as raw ints, matching the ReadInt32 casts in Read.
			writer.Write((int)new_obj.ScoreRewardType);
			writer.Write((int)new_obj.ShieldBlock);
			// The handle is cast to CollectionID of Guid and its ID written as a string. Read
			// reverses this with the Guid string constructor and wraps the result in a new
			// GameObjectHandle.
			writer.Write(((Paris.Engine.CollectionID<Guid>)new_obj.SpawnerHandle).ID.ToString());
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.SpawnSequenceAttackID);
			writer.Write(new_obj.SpawnSequenceAttackIgnoreMoveToStart);
			writer.Write(new_obj.SpawnSequenceAttackUseEnemyAttackDirection);
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.SpawnSequenceCustomAnimation);
			// The spawn sequence list again uses the count-then-elements layout.
			writer.Write(new_obj.SpawnSequences.Count);
            for (int SpawnSequencesi = 0; SpawnSequencesi < new_obj.SpawnSequences.Count; SpawnSequencesi++)
            {
				Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.SpawnSequences[SpawnSequencesi]);
            }
			// An Impulse is written as Speed then Deceleration.
			writer.Write(new_obj.SprintCameraCollisionHorizontalBounce.Speed);
            writer.Write(new_obj.SprintCameraCollisionHorizontalBounce.Deceleration);
			writer.Write(new_obj.SprintCameraCollisionVerticalBounce.Speed);
            writer.Write(new_obj.SprintCameraCollisionVerticalBounce.Deceleration);
			writer.Write(new_obj.StaggerDuration);
			// The stagger effect offset is written as X, Y, Z.
			writer.Write(new_obj.StaggerVFXOffset.X);
            writer.Write(new_obj.StaggerVFXOffset.Y);
            writer.Write(new_obj.StaggerVFXOffset.Z);
			writer.Write(new_obj.StartFlying);
			writer.Write(new_obj.StrafeAttackMoveSpeed);
			writer.Write(new_obj.StrafeAttackProjectileSpawnByAnimationMessage);
			writer.Write(new_obj.StrafeAttackProjectileSpawnDelay);
			writer.Write(new_obj.StrafeAttackRememberDuration);
			writer.Write(new_obj.StrafeMaxDuration);
			// The two switch delay Ranges are written regular first, then initial, the order Read
			// expects.
			writer.Write(new_obj.SwitchFlyingToTargetDelay.Min);
            writer.Write(new_obj.SwitchFlyingToTargetDelay.Max);
			writer.Write(new_obj.SwitchFlyingToTargetDelayInitial.Min);
            writer.Write(new_obj.SwitchFlyingToTargetDelayInitial.Max);
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.ThrowAttack);
			Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, new_obj.ThrownAnim);
			// The thrown displacement is written as X, Y, Z.
			writer.Write(new_obj.ThrownDisplacement.X);
            writer.Write(new_obj.ThrownDisplacement.Y);
            writer.Write(new_obj.ThrownDisplacement.Z);
			writer.Write(new_obj.TryMeleeWhenAtRangeChance);
			writer.Write(new_obj.UseProjectileDirectionSettings);
			writer.Write(new_obj.WaitToTurnDuration);
			// A Vector2 is written as two floats, X then Y.
			writer.Write(new_obj.WarningOffset.X);
            writer.Write(new_obj.WarningOffset.Y);
			// The two weights are written last as ints and close the Enemy part of the record.
			writer.Write(new_obj.WeightAttack);
			writer.Write(new_obj.WeightGrab);
        }

        /// <summary>
        /// Builds on the base dependency list and adds this read-writer's own type. It also adds
        /// the three enum types that Read and Write handle as raw ints rather than through the
        /// content manager.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Actor.Enemy new_obj = (Paris.Game.Actor.Enemy)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.EnemyReadWriter).AssemblyQualifiedName);
			dependencies.Add(typeof(Paris.Game.System.Attacks.DamageType.ElementalFlag).AssemblyQualifiedName);
			dependencies.Add(typeof(Paris.Game.Actor.NonPlayerCharacter.RewardType).AssemblyQualifiedName);
			dependencies.Add(typeof(Paris.Game.Actor.Character.ShieldType).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
