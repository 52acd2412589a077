/*
 * Serializes the Player part of the playable actors shown here. It reads and writes the
 * CharacterReadWriter record and then appends its own fields. The actor-specific read-writers call
 * into it before adding theirs. The result is a flat concatenation, root class first, and this
 * class adds no field names or markers, so position alone identifies each value. Sound IDs are
 * delegated to the BinaryContentManager singleton, and the flash colour is split into raw bytes.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class PlayerReadWriter : CharacterReadWriter 
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.Player).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -1696121202;
			}
		}
		
		public override void Read(BinaryReader reader, ref object obj)
		{
		    if (obj == null) 
		    {
		        // The subclasses shown here create their own type before calling this method, so
		        // for them this branch is skipped.
		        obj = new Paris.Game.Actor.Player();
		    }
		    base.Read(reader, ref obj);
			Paris.Game.Actor.Player t = (Paris.Game.Actor.Player)obj;
			t.CanInterruptSpecialAttackAfterHit = reader.ReadBoolean();
			t.PassiveAbilityAttackSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
		    // The colour is stored as four single bytes in R, G, B, A order, matching the four
		    // byte writes in Write.
		    byte PassiveAbilityCustomFlashColorR = reader.ReadByte();
			byte PassiveAbilityCustomFlashColorG  = reader.ReadByte();
			byte PassiveAbilityCustomFlashColorB  = reader.ReadByte();
			byte PassiveAbilityCustomFlashColorA  = reader.ReadByte();
			// Each byte is widened to int for the Color(int, int, int, int) constructor. Since
			// byte values are already within 0 to 255, no clamping changes them. For example,
			// stored bytes 255, 128, 0, 255 come back as exactly those components.
			t.PassiveAbilityCustomFlashColor = new Microsoft.Xna.Framework.Color((int)PassiveAbilityCustomFlashColorR,(int)PassiveAbilityCustomFlashColorG,(int)PassiveAbilityCustomFlashColorB,(int)PassiveAbilityCustomFlashColorA);
			t.PassiveAbilityCustomFlashFadeInDuration = reader.ReadSingle();
			t.PassiveAbilityCustomFlashFadeOutDuration = reader.ReadSingle();
			t.PassiveAbilityCustomFlashOpacityStepCount = reader.ReadInt32();
			t.PassiveAbilityExpiredSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			t.PassiveAbilityStartSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			t.UsePassiveOnFirstMeleeAttack = reader.ReadBoolean();
		}
		
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			 base.Write(writer, obj, writeType);
			Paris.Game.Actor.Player t = (Paris.Game.Actor.Player)obj;
			writer.Write(t.CanInterruptSpecialAttackAfterHit);
			BinaryContentManager.Singleton.Save(writer, t.PassiveAbilityAttackSound);
			// Color components are bytes, so each of these Write calls emits exactly one byte.
			writer.Write(t.PassiveAbilityCustomFlashColor.R);
			writer.Write(t.PassiveAbilityCustomFlashColor.G);
			writer.Write(t.PassiveAbilityCustomFlashColor.B);
			writer.Write(t.PassiveAbilityCustomFlashColor.A);
			writer.Write(t.PassiveAbilityCustomFlashFadeInDuration);
			writer.Write(t.PassiveAbilityCustomFlashFadeOutDuration);
			writer.Write(t.PassiveAbilityCustomFlashOpacityStepCount);
			BinaryContentManager.Singleton.Save(writer, t.PassiveAbilityExpiredSound);
			BinaryContentManager.Singleton.Save(writer, t.PassiveAbilityStartSound);
			writer.Write(t.UsePassiveOnFirstMeleeAttack);
		}
		
		public override List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.Player t = (Paris.Game.Actor.Player)obj;
		    List<string> dependencies = base.GetDependencies(obj);
			// Adds this read-writer's name after the names returned by the base chain.
			dependencies.Add(typeof(PlayerReadWriter).AssemblyQualifiedName);
		    return dependencies;
		}
	}
}
