/*
 * Serializes the CosmicGhostRider actor by appending sixteen fields in a fixed order after the
 * inherited player record. The fields mix ints, floats and a bool with two strings and several
 * attack and animation IDs. Primitive values go straight through BinaryReader and BinaryWriter. ID
 * values are handed to the shared BinaryContentManager singleton, which decides how they are
 * encoded. Read must consume exactly the sequence Write produced, so adding, removing or
 * reordering a field means changing both methods together.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class CosmicGhostRiderReadWriter : PlayerReadWriter 
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.CosmicGhostRider).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 688933233;
			}
		}
		
		public override void Read(BinaryReader reader, ref object obj)
		{
		    if (obj == null) 
		    {
		        obj = new Paris.Game.Actor.CosmicGhostRider();
		    }
		    base.Read(reader, ref obj);
			Paris.Game.Actor.CosmicGhostRider t = (Paris.Game.Actor.CosmicGhostRider)obj;
			t.PassiveExtraAmmo = reader.ReadInt32();
			t.SpecialOutscreenPosOffset = reader.ReadInt32();
			t.TackleFireTrailCount = reader.ReadInt32();
			t.TackleFireTrailDelay = reader.ReadSingle();
			t.TackleFireTrailEnergyCost = reader.ReadInt32();
			t.TeamSwapPowerAttackHoldDuration = reader.ReadSingle();
			t.WebPullBackSpeed = reader.ReadInt32();
			t.WebPullCanActivate = reader.ReadBoolean();
			// The manager reads a whole value and returns it as object. The cast assumes the
			// stream holds an AttackID at this position.
			t.WebPullCapturedAttack = (Paris.Game.Attacks.AttackID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			t.WebPullDeliveredAttack = (Paris.Game.Attacks.AttackID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			t.WebPullGrazedAttack = (Paris.Game.Attacks.AttackID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			t.WebPullMaxLength = reader.ReadInt32();
			// ReadString reads a length-prefixed string, so a path that was null when saved comes
			// back as an empty string, not null.
			t.WebPullRopeAnchor = reader.ReadString();
			t.WebPullRopeAnimationSetPath = reader.ReadString();
			t.WebPullRopeTipGrazedAnimation = (Paris.Engine.Graphics.Animations.AnimationID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			t.WebPullRopeTipIdleAnimation = (Paris.Engine.Graphics.Animations.AnimationID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
		}
		
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			 base.Write(writer, obj, writeType);
			Paris.Game.Actor.CosmicGhostRider t = (Paris.Game.Actor.CosmicGhostRider)obj;
			writer.Write(t.PassiveExtraAmmo);
			writer.Write(t.SpecialOutscreenPosOffset);
			writer.Write(t.TackleFireTrailCount);
			writer.Write(t.TackleFireTrailDelay);
			writer.Write(t.TackleFireTrailEnergyCost);
			writer.Write(t.TeamSwapPowerAttackHoldDuration);
			writer.Write(t.WebPullBackSpeed);
			writer.Write(t.WebPullCanActivate);
			// IDs are saved through the same manager that Read uses, which keeps the encoding
			// symmetric.
			BinaryContentManager.Singleton.Save(writer, t.WebPullCapturedAttack);
			BinaryContentManager.Singleton.Save(writer, t.WebPullDeliveredAttack);
			BinaryContentManager.Singleton.Save(writer, t.WebPullGrazedAttack);
			writer.Write(t.WebPullMaxLength);
			// BinaryWriter.Write(string) rejects null, so a missing path is stored as an empty
			// string.
			writer.Write(t.WebPullRopeAnchor == null ? "" : t.WebPullRopeAnchor);
			writer.Write(t.WebPullRopeAnimationSetPath == null ? "" : t.WebPullRopeAnimationSetPath);
			BinaryContentManager.Singleton.Save(writer, t.WebPullRopeTipGrazedAnimation);
			BinaryContentManager.Singleton.Save(writer, t.WebPullRopeTipIdleAnimation);
		}
		
		public override List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.CosmicGhostRider t = (Paris.Game.Actor.CosmicGhostRider)obj;
		    List<string> dependencies = base.GetDependencies(obj);
			// The base names come first, followed by this read-writer's name.
			dependencies.Add(typeof(CosmicGhostRiderReadWriter).AssemblyQualifiedName);
		    return dependencies;
		}
	}
}
