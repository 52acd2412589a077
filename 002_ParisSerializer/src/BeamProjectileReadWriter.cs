/*
 * Serializes BeamProjectile objects to and from a binary stream on top of the projectile
 * reader-writer. Each method first lets ProjectileReadWriter handle the inherited projectile
 * fields, then reads or writes the beam-specific ones. The stream holds only raw values with no
 * names or tags, so Read and Write must visit the same fields in the same order. Animation IDs go
 * through the shared BinaryContentManager singleton and the repeat-axis enum is stored as an
 * Int32. GetDependencies adds this class and that enum type to the base list.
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
using Paris.Engine.Types;
using Paris.Game.Actor;

namespace ParisSerializer
{
	/// <summary>
	/// Paired with BeamProjectile through LinkedClass; in every record the inherited projectile
	/// layout comes first and the beam fields follow it.
	/// </summary>
	public class BeamProjectileReadWriter : ProjectileReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(BeamProjectile).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return -19717589; }
		}

		/// <summary>
		/// Creates a BeamProjectile when obj is null, so the base readers fill the derived object
		/// rather than a plainer one; a non-null obj is filled in place.
		/// </summary>
		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null) obj = new BeamProjectile();
			
			// Runs first because Write calls base.Write before the beam fields, so the inherited
			// bytes sit at the front of the record.
			base.Read(reader, ref obj);


			var objType = (BeamProjectile)obj;
			// Each statement consumes exactly what the matching Write line produced: one byte for
			// a Boolean, four for an Int32 or Single. A reordered, added or dropped field shifts
			// every later value.
			objType.ActiveEndAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			objType.ActiveEndSpacing = reader.ReadInt32();
			objType.ActiveMidAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			objType.ActiveMidSpacing = reader.ReadInt32();
			objType.ActiveStartAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			objType.ActiveStartAnimHorizontalFlipped = reader.ReadBoolean();
			objType.ActiveStartSpacing = reader.ReadInt32();
			objType.BeamEditorPreviewAngle = reader.ReadSingle();
			objType.BeamEnableRotation = reader.ReadBoolean();
			objType.BeamMaxLength = reader.ReadInt32();
			objType.BeamMinLength = reader.ReadInt32();
			// The axis is rebuilt from a raw Int32 with no range check, so a number outside the
			// declared members still casts without error.
			objType.BeamRepeatAxis = (Paris.Engine.Graphics.Animations.BeamAnimator.Axis)reader.ReadInt32();
			objType.BeamStartLength = reader.ReadInt32();
			objType.BeamThickness = reader.ReadInt32();
			objType.DeathEndAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			objType.DeathEndSpacing = reader.ReadInt32();
			objType.DeathMidAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			objType.DeathMidSpacing = reader.ReadInt32();
			objType.DeathStartAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			objType.DeathStartAnimHorizontalFlipped = reader.ReadBoolean();
			objType.DeathStartSpacing = reader.ReadInt32();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			// The inherited fields go out first; writeType is only passed through to the base.
			base.Write(writer, obj, writeType);

			var objType = (BeamProjectile)obj;
			BinaryContentManager.Singleton.Save(writer, objType.ActiveEndAnim); //Paris.Engine.Graphics.Animations.AnimationID ActiveEndAnim 
			writer.Write(objType.ActiveEndSpacing); //Int32 ActiveEndSpacing 
			BinaryContentManager.Singleton.Save(writer, objType.ActiveMidAnim); //Paris.Engine.Graphics.Animations.AnimationID ActiveMidAnim 
			writer.Write(objType.ActiveMidSpacing); //Int32 ActiveMidSpacing 
			BinaryContentManager.Singleton.Save(writer, objType.ActiveStartAnim); //Paris.Engine.Graphics.Animations.AnimationID ActiveStartAnim 
			writer.Write(objType.ActiveStartAnimHorizontalFlipped); //Boolean ActiveStartAnimHorizontalFlipped 
			writer.Write(objType.ActiveStartSpacing); //Int32 ActiveStartSpacing 
			writer.Write(objType.BeamEditorPreviewAngle); //Single BeamEditorPreviewAngle 
			writer.Write(objType.BeamEnableRotation); //Boolean BeamEnableRotation 
			writer.Write(objType.BeamMaxLength); //Int32 BeamMaxLength 
			writer.Write(objType.BeamMinLength); //Int32 BeamMinLength 
			// The enum is written as its Int32 value so Read can cast it back. For example, an
			// axis stored as 2 reads back as (Axis)2.
			writer.Write((Int32)objType.BeamRepeatAxis); //Paris.Engine.Graphics.Animations.BeamAnimator+Axis BeamRepeatAxis 
			writer.Write(objType.BeamStartLength); //Int32 BeamStartLength 
			writer.Write(objType.BeamThickness); //Int32 BeamThickness 
			BinaryContentManager.Singleton.Save(writer, objType.DeathEndAnim); //Paris.Engine.Graphics.Animations.AnimationID DeathEndAnim 
			writer.Write(objType.DeathEndSpacing); //Int32 DeathEndSpacing 
			BinaryContentManager.Singleton.Save(writer, objType.DeathMidAnim); //Paris.Engine.Graphics.Animations.AnimationID DeathMidAnim 
			writer.Write(objType.DeathMidSpacing); //Int32 DeathMidSpacing 
			BinaryContentManager.Singleton.Save(writer, objType.DeathStartAnim); //Paris.Engine.Graphics.Animations.AnimationID DeathStartAnim 
			writer.Write(objType.DeathStartAnimHorizontalFlipped); //Boolean DeathStartAnimHorizontalFlipped 
			writer.Write(objType.DeathStartSpacing); //Int32 DeathStartSpacing 
		}

		public override List<string> GetDependencies(object obj)
		{
			var objType = (BeamProjectile)obj;

			List<string> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(BeamProjectileReadWriter).AssemblyQualifiedName);
			// Apart from this reader-writer, only the enum type is listed; the AnimationID fields
			// add no entry here.
			dependencies.Add(typeof(Paris.Engine.Graphics.Animations.BeamAnimator.Axis).AssemblyQualifiedName); //Paris.Engine.Graphics.Animations.BeamAnimator+Axis BeamRepeatAxis 
		
			return dependencies;
		}
	}
}
