/*
 * Serializes ThrowableProjectile by reading and writing its throw, warning and activation settings
 * after the fields ShotProjectileReadWriter covers. Read creates the instance when none is given,
 * delegates to the base, then consumes the fields in the order Write produced them. The
 * attack-target enum is stored as an Int32 and its type is reported by GetDependencies. The
 * animation and attack IDs go through the BinaryContentManager singleton.
 */
using System.IO;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Engine;
using Paris.Engine.Graphics;
using System;
using Paris.Engine.Audio;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Damage;
using Paris.Game.Attacks;
using Paris.Game.Actor;

namespace ParisSerializer
{
	public class ThrowableProjectileReadWriter : ShotProjectileReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(ThrowableProjectile).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return 1263664313; }
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			// Creating the derived type before base.Read lets every inherited layer fill a
			// ThrowableProjectile instead of a plainer object.
			if (obj == null) obj = new ThrowableProjectile();
			
			base.Read(reader, ref obj);


			var objType = (ThrowableProjectile)obj;
			// The attack-target enum is cast back from its Int32 value with no range check.
			objType.AttackTargets = (Paris.Game.Damage.AttackTargetType)reader.ReadInt32();
			objType.BlockWaveCompletion = reader.ReadBoolean();
			objType.BreakOnDrop = reader.ReadBoolean();
			objType.CanCameraShakeOnImpact = reader.ReadBoolean();
			objType.ClassActivationDelay = reader.ReadSingle();
			objType.ExtraActivationDelay = reader.ReadSingle();
			objType.GravityFactor = reader.ReadSingle();
			// IdleAnimation, TriggeredAttack and WarningAnimation are read back through the
			// BinaryContentManager singleton and cast to their ID types; their positions must
			// match the Save calls in Write.
			objType.IdleAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			objType.ShowWarningMarker = reader.ReadBoolean();
			objType.TriggeredAttack = (AttackID)BinaryContentManager.Singleton.Read(reader);
			objType.VisibleWhenWaiting = reader.ReadBoolean();
			objType.WarningAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			// A null WarningMarker was saved as an empty string, so it reads back as empty rather
			// than null.
			objType.WarningMarker = reader.ReadString();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);

			var objType = (ThrowableProjectile)obj;
			// The enum is widened to Int32 so the ReadInt32 in Read gets exactly four bytes.
			writer.Write((Int32)objType.AttackTargets); //Paris.Game.Damage.AttackTargetType AttackTargets 
			writer.Write(objType.BlockWaveCompletion); //Boolean BlockWaveCompletion 
			writer.Write(objType.BreakOnDrop); //Boolean BreakOnDrop 
			writer.Write(objType.CanCameraShakeOnImpact); //Boolean CanCameraShakeOnImpact 
			writer.Write(objType.ClassActivationDelay); //Single ClassActivationDelay 
			writer.Write(objType.ExtraActivationDelay); //Single ExtraActivationDelay 
			writer.Write(objType.GravityFactor); //Single GravityFactor 
			BinaryContentManager.Singleton.Save(writer, objType.IdleAnimation); //Paris.Engine.Graphics.Animations.AnimationID IdleAnimation 
			writer.Write(objType.ShowWarningMarker); //Boolean ShowWarningMarker 
			BinaryContentManager.Singleton.Save(writer, objType.TriggeredAttack); //Paris.Game.Attacks.AttackID TriggeredAttack 
			writer.Write(objType.VisibleWhenWaiting); //Boolean VisibleWhenWaiting 
			BinaryContentManager.Singleton.Save(writer, objType.WarningAnimation); //Paris.Engine.Graphics.Animations.AnimationID WarningAnimation 
			writer.Write(objType.WarningMarker == null ? "" : objType.WarningMarker); //System.String WarningMarker 
		}

		public override List<string> GetDependencies(object obj)
		{
			var objType = (ThrowableProjectile)obj;

			List<string> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(ThrowableProjectileReadWriter).AssemblyQualifiedName);
			// If a base reader-writer already added AttackTargetType, List.Add keeps both entries,
			// so the same name can appear twice in the result.
			dependencies.Add(typeof(Paris.Game.Damage.AttackTargetType).AssemblyQualifiedName); //Paris.Game.Damage.AttackTargetType AttackTargets 
		
			return dependencies;
		}
	}
}
