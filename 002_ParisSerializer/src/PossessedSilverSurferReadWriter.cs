/*
 * Writes a PossessedSilverSurfer object's own fields to a binary stream and rebuilds them on read,
 * after BossReadWriter handles the inherited boss fields. Plain floats and ints map to
 * BinaryReader/BinaryWriter primitives. Attack and animation references are delegated to
 * BinaryContentManager.Singleton. Composite values are flattened into fixed sequences: ranges as
 * Min/Max, the pit position as X/Y, and the absorption spots as an Int32 count followed by X/Y
 * pairs. The Encounter enum is an Int32. Read and Write must list every field in identical order,
 * because nothing in the stream marks where one field ends.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Paris.Engine;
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
	public class PossessedSilverSurferReadWriter : BossReadWriter
	{
		override public string LinkedClass()
		{
			return typeof (PossessedSilverSurfer).AssemblyQualifiedName;
		}
		
		override public int VERSION
		{
			get
			{
				return 1414446428;
			}
		}
		
		/// <summary>
		/// Allocates a new object only when obj is null; otherwise it fills the supplied instance
		/// after base.Read has consumed the shared boss data.
		/// </summary>
		override public void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new PossessedSilverSurfer();
			}
			base.Read(reader, ref obj);
			
			PossessedSilverSurfer t = (PossessedSilverSurfer)obj;
			
			t.AirAttackCoastHorizontalAcceleration = reader.ReadSingle();
			t.AirAttackCoastHorizontalSpeed = reader.ReadSingle();
			t.AirAttackCoastVerticalAcceleration = reader.ReadSingle();
			t.AirAttackCoastVerticalMaxSpeed = reader.ReadSingle();
			t.AirAttackLookAhead = reader.ReadSingle();
			t.ArmoredAfterGetUpDuration = reader.ReadSingle();
			t.BlockIncomingFinalEncounter = reader.ReadSingle();
			// Some references are cast to AttackID and others to EnemyAttackID. Each cast must
			// match the type the content manager restores, or it throws InvalidCastException.
			t.CosmicAbsorptionAttackID = (AttackID)BinaryContentManager.Singleton.Read(reader);
			
			// The count prefix tells how many X/Y pairs follow. For example, a count of 2 means 4
			// + 2 × 8 = 20 bytes for this field. Zero or a negative count adds nothing.
			int listCount;
			listCount = reader.ReadInt32();
			for (int i = 0; i < listCount; i++)
			{
				// A fresh PropertyVector2 is built per spot and appended, so spots already in the
				// list remain ahead of the read ones.
				PropertyVector2 element = new PropertyVector2();
				element.X = reader.ReadSingle();
				element.Y = reader.ReadSingle();
				t.CosmicAbsorptionSpots.Add(element);
			}
			t.CosmicTargetingAttack = (EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
			t.CosmicTargetingMaxVerticalSpeed = reader.ReadSingle();
			t.DiveAttack = (EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
			// The encounter is stored as its integer value and cast back unchecked.
			t.FightEncounter = (PossessedSilverSurfer.Encounter)reader.ReadInt32();
			t.GalactusConsecutiveLaserBeamDelay = reader.ReadSingle();
			{
				// Ranges come back as two floats, Min then Max.
				float min = reader.ReadSingle();
				float max = reader.ReadSingle();
				t.GalactusDebrisActivationDelay = new Range(min, max);
			}
			t.GalactusDebrisAttackID = (AttackID)BinaryContentManager.Singleton.Read(reader);
			t.GalactusDebrisHeightOffset = reader.ReadSingle();
			t.GalactusLaserBeamAttackID = (AttackID)BinaryContentManager.Singleton.Read(reader);
			t.GalactusLaserInitialBeamDelay = reader.ReadSingle();
			t.GalactusLaserNumberOfBeams = reader.ReadInt32();
			t.HeraldBlastAttack = (EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
			{
				// The three herald HP ranges follow one another as six floats, in the order 1, 2,
				// 3, each as Min then Max.
				float min = reader.ReadSingle();
				float max = reader.ReadSingle();
				t.HeraldShift1HPRequirements = new Range(min, max);
			}
			{
				float min = reader.ReadSingle();
				float max = reader.ReadSingle();
				t.HeraldShift2HPRequirements = new Range(min, max);
			}
			{
				float min = reader.ReadSingle();
				float max = reader.ReadSingle();
				t.HeraldShift3HPRequirements = new Range(min, max);
			}
			t.HeraldShiftAttack = (EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
			t.ParryAttack = (EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
			t.ParryFinalComboAttack1stEncounter = reader.ReadSingle();
			t.ParryFinalComboAttack2ndEncounter = reader.ReadSingle();
			t.ParryFinalComboAttack3rdEncounter = reader.ReadSingle();
			{
				// The Vector2 is rebuilt from X then Y, as Write stores them.
				float x = reader.ReadSingle();
				float y = reader.ReadSingle();
				t.RiseFromPitPosition = new Microsoft.Xna.Framework.Vector2(x, y);
			}
			t.RiseFromPitVerticalSpeed = reader.ReadSingle();
			t.RisingAttack = (EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
			// The animation ID goes through the content manager like the attack IDs, and its cast
			// must match the saved type.
			t.RisingAttackAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
			t.RisingAttackCoastHorizontalAcceleration = reader.ReadSingle();
			t.RisingAttackCoastHorizontalDeceleration = reader.ReadSingle();
			t.RisingAttackCoastHorizontalSpeed = reader.ReadSingle();
			t.RisingAttackCoastLandingSpeed = reader.ReadSingle();
			t.RisingAttackCoastVerticalAcceleration = reader.ReadSingle();
			t.RisingAttackCoastVerticalMaxSpeed = reader.ReadSingle();
			t.RisingAttackPushUpHeightThreshold = reader.ReadSingle();
		}
		
		/// <summary>
		/// Emits the base boss data first, then every field in the same order Read consumes them.
		/// </summary>
		override public void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			
			PossessedSilverSurfer t = (PossessedSilverSurfer)obj;
			
			writer.Write(t.AirAttackCoastHorizontalAcceleration);
			writer.Write(t.AirAttackCoastHorizontalSpeed);
			writer.Write(t.AirAttackCoastVerticalAcceleration);
			writer.Write(t.AirAttackCoastVerticalMaxSpeed);
			writer.Write(t.AirAttackLookAhead);
			writer.Write(t.ArmoredAfterGetUpDuration);
			writer.Write(t.BlockIncomingFinalEncounter);
			BinaryContentManager.Singleton.Save(writer, t.CosmicAbsorptionAttackID, null);
			//CosmicAbsorptionSpots
			writer.Write(t.CosmicAbsorptionSpots.Count);
			// Each spot contributes its X then Y float after the count, mirroring the pair-by-pair
			// read loop.
			for (int i = 0; i < t.CosmicAbsorptionSpots.Count; i++)
			{
				writer.Write(t.CosmicAbsorptionSpots[i].X);
				writer.Write(t.CosmicAbsorptionSpots[i].Y);
			};
			BinaryContentManager.Singleton.Save(writer, t.CosmicTargetingAttack, null);
			writer.Write(t.CosmicTargetingMaxVerticalSpeed);
			BinaryContentManager.Singleton.Save(writer, t.DiveAttack, null);
			// The enum is written as its underlying int, so renumbering Encounter members would
			// change how existing data reads.
			writer.Write((int)t.FightEncounter);
			writer.Write(t.GalactusConsecutiveLaserBeamDelay);
			// Range fields are flattened to Min then Max; this holds here and for the herald HP
			// ranges below.
			writer.Write(t.GalactusDebrisActivationDelay.Min);
			writer.Write(t.GalactusDebrisActivationDelay.Max);
			BinaryContentManager.Singleton.Save(writer, t.GalactusDebrisAttackID, null);
			writer.Write(t.GalactusDebrisHeightOffset);
			BinaryContentManager.Singleton.Save(writer, t.GalactusLaserBeamAttackID, null);
			writer.Write(t.GalactusLaserInitialBeamDelay);
			writer.Write(t.GalactusLaserNumberOfBeams);
			BinaryContentManager.Singleton.Save(writer, t.HeraldBlastAttack, null);
			writer.Write(t.HeraldShift1HPRequirements.Min);
			writer.Write(t.HeraldShift1HPRequirements.Max);
			writer.Write(t.HeraldShift2HPRequirements.Min);
			writer.Write(t.HeraldShift2HPRequirements.Max);
			writer.Write(t.HeraldShift3HPRequirements.Min);
			writer.Write(t.HeraldShift3HPRequirements.Max);
			BinaryContentManager.Singleton.Save(writer, t.HeraldShiftAttack, null);
			BinaryContentManager.Singleton.Save(writer, t.ParryAttack, null);
			writer.Write(t.ParryFinalComboAttack1stEncounter);
			writer.Write(t.ParryFinalComboAttack2ndEncounter);
			writer.Write(t.ParryFinalComboAttack3rdEncounter);
			// Only X and Y are written, matching the two floats Read uses to construct the
			// Vector2.
			writer.Write(t.RiseFromPitPosition.X);
			writer.Write(t.RiseFromPitPosition.Y);
			writer.Write(t.RiseFromPitVerticalSpeed);
			BinaryContentManager.Singleton.Save(writer, t.RisingAttack, null);
			// The animation reference is passed through the same Save path as the attack IDs.
			BinaryContentManager.Singleton.Save(writer, (Paris.Engine.Graphics.Animations.AnimationID)t.RisingAttackAnim, null);
			writer.Write(t.RisingAttackCoastHorizontalAcceleration);
			writer.Write(t.RisingAttackCoastHorizontalDeceleration);
			writer.Write(t.RisingAttackCoastHorizontalSpeed);
			writer.Write(t.RisingAttackCoastLandingSpeed);
			writer.Write(t.RisingAttackCoastVerticalAcceleration);
			writer.Write(t.RisingAttackCoastVerticalMaxSpeed);
			writer.Write(t.RisingAttackPushUpHeightThreshold);
		}
		
		/// <summary>
		/// Adds this read-writer and the nested Encounter enum to the base dependencies, since the
		/// encounter is stored as a raw integer.
		/// </summary>
		override public List<string> GetDependencies(object obj)
		{
			PossessedSilverSurfer t = (PossessedSilverSurfer)obj;
			List<string> deps;
			deps = base.GetDependencies(obj);
			deps.Add(typeof (PossessedSilverSurferReadWriter).AssemblyQualifiedName);
			deps.Add(typeof (PossessedSilverSurfer.Encounter).AssemblyQualifiedName);
			return deps;
		}
	}
}
