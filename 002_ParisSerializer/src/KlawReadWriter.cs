/*
 * Serialises a Klaw object's own fields to a binary stream and back, after BossReadWriter has
 * handled the inherited boss data. The stream has no field names. Read and Write therefore list
 * the same fields in the same order with the same primitive widths, and any edit must change both.
 * Attack and animation references are delegated to BinaryContentManager.Singleton. Numbers are
 * written with the BinaryWriter overload matching each field's type. The tint colour is split into
 * four raw bytes.
 */
using System.IO;
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Scene;
using Paris.Engine.Types;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Game.System.Attacks;



namespace ParisSerializer
{
	public class KlawReadWriter : BossReadWriter
	{
		override public string LinkedClass()
		{
			return typeof (Klaw).AssemblyQualifiedName;
		}
		
		override public int VERSION
		{
			get
			{
				return -916902033;
			}
		}
		
		/// <summary>
		/// Creates a Klaw only when obj is null; otherwise it overwrites fields on the caller's
		/// instance after base.Read has consumed the shared boss data.
		/// </summary>
		override public void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Klaw();
			}
			base.Read(reader, ref obj);
			
			Klaw t = (Klaw)obj;
			
			t.CloseMagnetDetectionDistance = reader.ReadSingle();
			t.EnergyRushPosOffsetX = reader.ReadSingle();
			t.EnergyRushPosOffsetY = reader.ReadSingle();
			t.EnergyRushProjectileCount = reader.ReadInt32();
			t.EnergyRushProjPosOffsetX = reader.ReadSingle();
			t.EnergyRushSpawnDuration = reader.ReadSingle();
			// GeneratorBreakAttack is read as a plain AttackID, while MagnetShockwaveAttack uses a
			// DerivedAttackID; each cast must match what Save wrote.
			t.GeneratorBreakAttack = (AttackID)BinaryContentManager.Singleton.Read(reader);
			t.JumpEndWait = reader.ReadSingle();
			t.JumpVerticalSpeed = reader.ReadSingle();
			// This offset is an Int32 while its neighbours are floats. Both take four bytes, but
			// the reader call must still match the field type chosen by Write's overload.
			t.MagnetBreakPosOffsetY = reader.ReadInt32();
			t.MagnetFirstBreakHPRatio = reader.ReadSingle();
			t.MagnetSecondBreakHPRatio = reader.ReadSingle();
			t.MagnetShockwaveAttack = (DerivedAttackID<MeleeAttackStats>)BinaryContentManager.Singleton.Read(reader);
			t.NonVulnerableAlpha1 = reader.ReadSingle();
			t.NonVulnerableAlpha2 = reader.ReadSingle();
			t.NonVulnerableAlphaSwitchFrames = reader.ReadInt32();
			t.ShieldUpAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			t.ShieldUpPosOffsetX = reader.ReadSingle();
			t.ShieldUpPosOffsetY = reader.ReadSingle();
			t.StunnedDuration = reader.ReadSingle();
			{
				// The colour occupies four single bytes in R, G, B, A order, matching the writes
				// at the end of Write.
				byte r = reader.ReadByte();
				byte g = reader.ReadByte();
				byte b = reader.ReadByte();
				byte a = reader.ReadByte();
				t.StunnedTintedColor = new Microsoft.Xna.Framework.Color(r, g, b, a);
			}
			t.VulnerableDamageThreshold = reader.ReadSingle();
		}
		
		/// <summary>
		/// Writes the base boss data first, then Klaw's fields in the exact order Read expects.
		/// </summary>
		override public void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			
			Klaw t = (Klaw)obj;
			
			writer.Write(t.CloseMagnetDetectionDistance);
			writer.Write(t.EnergyRushPosOffsetX);
			writer.Write(t.EnergyRushPosOffsetY);
			writer.Write(t.EnergyRushProjectileCount);
			writer.Write(t.EnergyRushProjPosOffsetX);
			writer.Write(t.EnergyRushSpawnDuration);
			BinaryContentManager.Singleton.Save(writer, t.GeneratorBreakAttack, null);
			writer.Write(t.JumpEndWait);
			writer.Write(t.JumpVerticalSpeed);
			writer.Write(t.MagnetBreakPosOffsetY);
			writer.Write(t.MagnetFirstBreakHPRatio);
			writer.Write(t.MagnetSecondBreakHPRatio);
			BinaryContentManager.Singleton.Save(writer, t.MagnetShockwaveAttack, null);
			writer.Write(t.NonVulnerableAlpha1);
			writer.Write(t.NonVulnerableAlpha2);
			writer.Write(t.NonVulnerableAlphaSwitchFrames);
			BinaryContentManager.Singleton.Save(writer, t.ShieldUpAnimation, null);
			writer.Write(t.ShieldUpPosOffsetX);
			writer.Write(t.ShieldUpPosOffsetY);
			writer.Write(t.StunnedDuration);
			// Each channel is written as one byte, so a colour always costs exactly four bytes.
			writer.Write(t.StunnedTintedColor.R);
			writer.Write(t.StunnedTintedColor.G);
			writer.Write(t.StunnedTintedColor.B);
			writer.Write(t.StunnedTintedColor.A);
			writer.Write(t.VulnerableDamageThreshold);
		}
		
		/// <summary>
		/// Appends this read-writer's assembly-qualified name to the base dependency list.
		/// </summary>
		override public List<string> GetDependencies(object obj)
		{
			Klaw t = (Klaw)obj;
			List<string> deps;
			deps = base.GetDependencies(obj);
			deps.Add(typeof (KlawReadWriter).AssemblyQualifiedName);
			return deps;
		}
	}
}
