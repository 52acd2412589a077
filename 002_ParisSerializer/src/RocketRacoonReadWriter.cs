/*
 * Serializes the RocketRacoon actor. After the player record it writes a count-prefixed list of
 * grenade settings, then two FX path strings, four floats and an Int32 chance. Each grenade entry
 * is flattened to its Chance int followed by its Projectile ID, which the BinaryContentManager
 * singleton encodes. Read rebuilds the entries one by one and adds them to the actor's existing
 * Grenades list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class RocketRacoonReadWriter : PlayerReadWriter 
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.RocketRacoon).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1421605791;
			}
		}
		
		public override void Read(BinaryReader reader, ref object obj)
		{
		    if (obj == null) 
		    {
		        obj = new Paris.Game.Actor.RocketRacoon();
		    }
		    base.Read(reader, ref obj);
			Paris.Game.Actor.RocketRacoon t = (Paris.Game.Actor.RocketRacoon)obj;
			// This Int32 count, written by Write, says how many entries follow. A zero or negative
			// count skips the loop and leaves Grenades unchanged.
			int GrenadesCount = reader.ReadInt32();
			for (int Grenadesi = 0; Grenadesi < GrenadesCount; ++Grenadesi)
			{
			    // A new settings object is made for each entry, so no two list items share an
			    // instance.
			    Paris.Game.Actor.RocketRacoon.RocketRacoonGrenadeSettings GrenadesVal = new Paris.Game.Actor.RocketRacoon.RocketRacoonGrenadeSettings();
				GrenadesVal.Chance = reader.ReadInt32();
				GrenadesVal.Projectile = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.ProjectileAttackStats>)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
				// This needs Grenades to be non-null already, and it appends rather than replaces.
				// With three stored entries, three items are added after any the list already
				// held.
				t.Grenades.Add(GrenadesVal);
			}
			t.RocketFXAttachedPath = reader.ReadString();
			t.RocketFXDetachedPath = reader.ReadString();
			t.SpecialAttackAngleScaleY = reader.ReadSingle();
			t.SpecialAttackAngleScaleZ = reader.ReadSingle();
			t.SpecialAttackCenterOffsetFromPivotZ = reader.ReadSingle();
			t.SpecialAttackMaximumAngleDivisorZ = reader.ReadSingle();
			t.TinkererNukeGrenadeChance = reader.ReadInt32();
		}
		
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			 base.Write(writer, obj, writeType);
			Paris.Game.Actor.RocketRacoon t = (Paris.Game.Actor.RocketRacoon)obj;
			// The count comes from the same list the loop walks, so the prefix always matches the
			// number of entries written.
			writer.Write(t.Grenades.Count);
			for (int Grenadesi = 0; Grenadesi < t.Grenades.Count; ++Grenadesi)
			{
				writer.Write(t.Grenades[Grenadesi].Chance);
				BinaryContentManager.Singleton.Save(writer, t.Grenades[Grenadesi].Projectile);
			}
			// Null paths are written as empty strings because BinaryWriter cannot write a null
			// string.
			writer.Write(t.RocketFXAttachedPath == null ? "" : t.RocketFXAttachedPath);
			writer.Write(t.RocketFXDetachedPath == null ? "" : t.RocketFXDetachedPath);
			writer.Write(t.SpecialAttackAngleScaleY);
			writer.Write(t.SpecialAttackAngleScaleZ);
			writer.Write(t.SpecialAttackCenterOffsetFromPivotZ);
			writer.Write(t.SpecialAttackMaximumAngleDivisorZ);
			writer.Write(t.TinkererNukeGrenadeChance);
		}
		
		public override List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.RocketRacoon t = (Paris.Game.Actor.RocketRacoon)obj;
		    List<string> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(RocketRacoonReadWriter).AssemblyQualifiedName);
		    return dependencies;
		}
	}
}
