/*
 * Reads and writes a Hela object's own fields to a binary stream, after the BossReadWriter base
 * class has handled the inherited data. The stream carries no field tags. Read and Write must
 * therefore visit fields in exactly the same order and with the same primitive types. Attack-ID
 * fields go through BinaryContentManager.Singleton, which handles their encoding. Plain values use
 * the BinaryReader/BinaryWriter primitives. GetDependencies extends the base list so this
 * read-writer is registered alongside the boss data.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Engine.Helper;
using Paris.Engine.Scene;
using Paris.Engine.Types;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Game.System.Attacks;



namespace ParisSerializer
{
	public class HelaReadWriter : BossReadWriter
	{
		override public string LinkedClass()
		{
			return typeof (Hela).AssemblyQualifiedName;
		}
		
		override public int VERSION
		{
			get
			{
				return 406539329;
			}
		}
		
		/// <summary>
		/// Fills the caller's instance when one is passed and allocates a new Hela only when obj is
		/// null. The base fields are consumed first, so the reader is already positioned at the
		/// first Hela field below.
		/// </summary>
		override public void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Hela();
			}
			base.Read(reader, ref obj);
			
			Hela t = (Hela)obj;
			
			t.FlyAwayMovementSpeedFactor = reader.ReadSingle();
			t.GoddessPunishmentAngleDegrees = reader.ReadSingle();
			t.GoddessPunishmentDuration = reader.ReadSingle();
			// Write stores a null marker as an empty string, so a round trip yields "" rather than
			// null.
			t.GoddessPunishmentGroundMarkerFX = reader.ReadString();
			t.GoddessPunishmentMeteorFallTime = reader.ReadSingle();
			{
				// A Range is stored as two floats, Min then Max, matching the order Write emits.
				float min = reader.ReadSingle();
				float max = reader.ReadSingle();
				t.GoddessPunishmentMeteorsCount = new Range(min, max);
			}
			// The cast must name the same generic stats type that was saved, or it throws
			// InvalidCastException.
			t.GoddessPunishmentProjectileAttackID = (DerivedAttackID<ProjectileAttackStats>)BinaryContentManager.Singleton.Read(reader);
			t.GoddessPunishmentStartDelay = reader.ReadSingle();
			t.HelBladesAttackID = (DerivedAttackID <EnemyAttackStats>)BinaryContentManager.Singleton.Read(reader);
			t.HelBladesBlinkTime = reader.ReadSingle();
			t.HelBladesEnragedAttackID = (DerivedAttackID <EnemyAttackStats>)BinaryContentManager.Singleton.Read(reader);
			t.HelBladesHitsUntilDodge = reader.ReadInt32();
			t.HelBladesMoveDelay = reader.ReadSingle();
			t.JumpAwayCooldown = reader.ReadSingle();
			t.JumpAwayRange = reader.ReadSingle();
			t.UnderworldSpikesAttackID = (DerivedAttackID <EnemyAttackStats>)BinaryContentManager.Singleton.Read(reader);
			t.UnderworldSpikesFlightHeight = reader.ReadSingle();
			t.UnderworldSpikesGroundHeight = reader.ReadSingle();
			
			// The lanes are appended to whatever UnderworldSpikesLanesY already holds, so reading
			// into a populated instance accumulates values. A count of zero or less adds nothing.
			int listCount = reader.ReadInt32();
			for (int i = 0; i < listCount; i++)
			{
				float element = reader.ReadSingle();
				t.UnderworldSpikesLanesY.Add(element);
			}
		}
		
		override public void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			
			Hela t = (Hela)obj;
			
			writer.Write(t.FlyAwayMovementSpeedFactor);
			writer.Write(t.GoddessPunishmentAngleDegrees);
			writer.Write(t.GoddessPunishmentDuration);
			// BinaryWriter.Write(string) rejects null, hence the substitution. An empty string
			// costs a single zero length byte.
			writer.Write(t.GoddessPunishmentGroundMarkerFX == null ? "" : t.GoddessPunishmentGroundMarkerFX);
			writer.Write(t.GoddessPunishmentMeteorFallTime);
			writer.Write(t.GoddessPunishmentMeteorsCount.Min);
			writer.Write(t.GoddessPunishmentMeteorsCount.Max);
			BinaryContentManager.Singleton.Save(writer, t.GoddessPunishmentProjectileAttackID, null);
			writer.Write(t.GoddessPunishmentStartDelay);
			BinaryContentManager.Singleton.Save(writer, t.HelBladesAttackID, null);
			writer.Write(t.HelBladesBlinkTime);
			BinaryContentManager.Singleton.Save(writer, t.HelBladesEnragedAttackID, null);
			writer.Write(t.HelBladesHitsUntilDodge);
			writer.Write(t.HelBladesMoveDelay);
			writer.Write(t.JumpAwayCooldown);
			writer.Write(t.JumpAwayRange);
			BinaryContentManager.Singleton.Save(writer, t.UnderworldSpikesAttackID, null);
			writer.Write(t.UnderworldSpikesFlightHeight);
			writer.Write(t.UnderworldSpikesGroundHeight);
			//UnderworldSpikesLanesY
			writer.Write(t.UnderworldSpikesLanesY.Count);
			// Each lane follows the Int32 count as a 4-byte float. For example, three lanes take 4
			// + 3 × 4 = 16 bytes.
			for (int i = 0; i < t.UnderworldSpikesLanesY.Count; i++)
			{
				writer.Write(t.UnderworldSpikesLanesY[i]);
			};
		}
		
		/// <summary>
		/// Returns the base dependency list with this read-writer's assembly-qualified name
		/// appended.
		/// </summary>
		override public List<string> GetDependencies(object obj)
		{
			Hela t = (Hela)obj;
			List<string> deps;
			deps = base.GetDependencies(obj);
			deps.Add(typeof (HelaReadWriter).AssemblyQualifiedName);
			return deps;
		}
	}
}
