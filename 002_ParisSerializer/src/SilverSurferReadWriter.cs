/*
 * Serializes the SilverSurfer actor. After the player record come an Int32 combo requirement and
 * four air-attack floats, then a count-prefixed list of parry attacks, a rising-attack animation
 * ID and six rising-attack floats. The list elements and the animation ID are read and written
 * whole by the BinaryContentManager singleton, so this class only controls where they sit in the
 * stream. Read and Write keep the same order field by field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class SilverSurferReadWriter : PlayerReadWriter 
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.SilverSurfer).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -1963376226;
			}
		}
		
		public override void Read(BinaryReader reader, ref object obj)
		{
		    if (obj == null) 
		    {
		        obj = new Paris.Game.Actor.SilverSurfer();
		    }
		    base.Read(reader, ref obj);
			Paris.Game.Actor.SilverSurfer t = (Paris.Game.Actor.SilverSurfer)obj;
			t.AchievementComboRequirement = reader.ReadInt32();
			t.AirAttackCoastHorizontalAcceleration = reader.ReadSingle();
			t.AirAttackCoastHorizontalSpeed = reader.ReadSingle();
			t.AirAttackCoastVerticalAcceleration = reader.ReadSingle();
			t.AirAttackCoastVerticalMaxSpeed = reader.ReadSingle();
			// This is the Int32 element count. A count of 0 reads no elements and goes straight to
			// RisingAttackAnim.
			int CosmicAwarenessParryAttackCount = reader.ReadInt32();
			for (int CosmicAwarenessParryAttacki = 0; CosmicAwarenessParryAttacki < CosmicAwarenessParryAttackCount; ++CosmicAwarenessParryAttacki)
			{
			    // The manager reads each CharacterAttackInfo whole. The cast assumes the stream
			    // holds that type at this position.
			    Paris.Game.Data.CharacterAttackInfo CosmicAwarenessParryAttackVal = (Paris.Game.Data.CharacterAttackInfo)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
				// Elements are appended to the existing CosmicAwarenessParryAttack list, which
				// must already be non-null on the instance.
				t.CosmicAwarenessParryAttack.Add(CosmicAwarenessParryAttackVal);
			}
			t.RisingAttackAnim = (Paris.Engine.Graphics.Animations.AnimationID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			t.RisingAttackCoastHorizontalAcceleration = reader.ReadSingle();
			t.RisingAttackCoastHorizontalSpeed = reader.ReadSingle();
			t.RisingAttackCoastLandingSpeed = reader.ReadSingle();
			t.RisingAttackCoastVerticalAcceleration = reader.ReadSingle();
			t.RisingAttackCoastVerticalMaxSpeed = reader.ReadSingle();
			t.RisingAttackPushUpHeightThreshold = reader.ReadSingle();
		}
		
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			 base.Write(writer, obj, writeType);
			Paris.Game.Actor.SilverSurfer t = (Paris.Game.Actor.SilverSurfer)obj;
			writer.Write(t.AchievementComboRequirement);
			writer.Write(t.AirAttackCoastHorizontalAcceleration);
			writer.Write(t.AirAttackCoastHorizontalSpeed);
			writer.Write(t.AirAttackCoastVerticalAcceleration);
			writer.Write(t.AirAttackCoastVerticalMaxSpeed);
			// The count goes first so Read knows how many manager-encoded entries to consume
			// before it reaches RisingAttackAnim.
			writer.Write(t.CosmicAwarenessParryAttack.Count);
			for (int CosmicAwarenessParryAttacki = 0; CosmicAwarenessParryAttacki < t.CosmicAwarenessParryAttack.Count; ++CosmicAwarenessParryAttacki)
			{
				BinaryContentManager.Singleton.Save(writer, t.CosmicAwarenessParryAttack[CosmicAwarenessParryAttacki]);
			}
			// The animation ID goes through the manager, matching the manager Read call in the
			// same position.
			BinaryContentManager.Singleton.Save(writer, t.RisingAttackAnim);
			writer.Write(t.RisingAttackCoastHorizontalAcceleration);
			writer.Write(t.RisingAttackCoastHorizontalSpeed);
			writer.Write(t.RisingAttackCoastLandingSpeed);
			writer.Write(t.RisingAttackCoastVerticalAcceleration);
			writer.Write(t.RisingAttackCoastVerticalMaxSpeed);
			writer.Write(t.RisingAttackPushUpHeightThreshold);
		}
		
		public override List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.SilverSurfer t = (Paris.Game.Actor.SilverSurfer)obj;
		    List<string> dependencies = base.GetDependencies(obj);
			// Appends this read-writer's name after the base chain's names.
			dependencies.Add(typeof(SilverSurferReadWriter).AssemblyQualifiedName);
		    return dependencies;
		}
	}
}
