using Microsoft.Xna.Framework;
using Paris.Engine.Data;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Types;
using Paris.Engine.BinaryContent;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace ParisSerializer
{
    /// <summary>
    /// Serializes Paris.Game.Actor.Character as its Actor2d fields followed by the character fields
    /// below, which Read and Write must keep in the same order.
    /// </summary>
    public class CharacterReadWriter : Actor2dReadWriter
    {
        /// <summary>
        /// This class handles objects of the type whose assembly-qualified name is returned here.
        /// </summary>
        public override string LinkedClass() { return typeof(Paris.Game.Actor.Character).AssemblyQualifiedName; }


        /// <summary>
        /// Version tag for this layout; any change to the field order or types in Read and Write
        /// goes with a new value here.
        /// </summary>
        public override int VERSION { get { return -1020183248; } }



        /// <summary>
        /// Unlike the enemy readers, this one never creates an instance when obj is null; the
        /// parent read or the caller must supply one, or the cast fails.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // The parent fields come first in the stream, so they are read before any character
            // field.
            base.Read(reader, ref obj);

            var obj2 = ((Paris.Game.Actor.Character)obj);


            // Each field is read in exactly the order Write emits it, since the stream holds no
            // field names or tags.
            obj2.ApplyPushbackOnKO = reader.ReadBoolean();
            // Animation and sound IDs go through the content manager rather than raw primitives,
            // so they take whatever layout that manager gives them.
            obj2.BlobAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            obj2.BlockSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            obj2.BounceSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            obj2.CanBeGrabbed = reader.ReadBoolean();
            obj2.CanCollideWithCamera = reader.ReadBoolean();
            obj2.CanKnockdown = reader.ReadBoolean();
            obj2.DeathFXInheritFlip = reader.ReadBoolean();
            // A path written as null comes back as an empty string, because Write substitutes an
            // empty string for null.
            obj2.DeathFXPath = reader.ReadString();
            obj2.DeathSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            obj2.DownAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            obj2.EnableHealthRegen = reader.ReadBoolean();
            // The pair count is an Int32 prefix; zero reads no pairs.
            var equipmentAnimationPairsCount = reader.ReadInt32();
            for (var i = 0; i < equipmentAnimationPairsCount; i++)
            {
                var property_equipmentAnimationPairs = (Paris.Engine.Data.StringPair)BinaryContentManager.Singleton.Read(reader);
                // Pairs are appended to the existing list, so anything the instance already holds
                // stays in front of the loaded ones.
                obj2.EquipmentAnimationPairs.Add(property_equipmentAnimationPairs);
            }
            obj2.EquipmentAnimationSet = reader.ReadString();
            obj2.FlashOnHurt = reader.ReadBoolean();
            obj2.GetUpAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            {
                // Vectors are stored as consecutive singles, X then Y, matching the order Write
                // uses.
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                obj2.GrabVictimOffset = new Microsoft.Xna.Framework.Vector2(x, y);
            }
            {
                // An Impulse is two singles, Speed then Deceleration, in the order Write emits
                // them.
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                obj2.GroundHorizontalBounce = new Paris.Engine.Data.Impulse(x, y);
            }
            {
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                obj2.GroundVerticalBounce = new Paris.Engine.Data.Impulse(x, y);
            }
            obj2.HasPermanentArmor = reader.ReadBoolean();
            obj2.HasShadow = reader.ReadBoolean();
            obj2.HealthRegenAmount = reader.ReadInt32();
            obj2.HealthRegenFXPath = reader.ReadString();
            {
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                var z = reader.ReadSingle();
                obj2.HealthRegenFXPositionOffset = new Microsoft.Xna.Framework.Vector3(x, y, z);
            }
            obj2.HealthRegenInterval = reader.ReadSingle();
            obj2.HealthRegenRadius = reader.ReadSingle();
            obj2.HitArmoredSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            obj2.HitstunAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            obj2.HitstunFlyingAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            obj2.HurtDurationFactor = reader.ReadSingle();
            obj2.HurtSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            obj2.IdleAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            obj2.JumpAnticAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            obj2.JumpApexAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            obj2.JumpDownAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            obj2.JumpDownPlayWhenFallingIdle = reader.ReadBoolean();
            obj2.JumpDownPlayWhenFallingRunning = reader.ReadBoolean();
            obj2.JumpDownPlayWhenFallingWalking = reader.ReadBoolean();
            obj2.JumpUpAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            obj2.KnockdownAscendingAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            obj2.KnockdownBounceAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            obj2.KnockdownDescendingAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            obj2.KnockdownGrantInvulnerability = reader.ReadBoolean();
            obj2.KnockdownImpulseScale = reader.ReadSingle();
            obj2.KnockdownPostRecoveryIgnoreDuration = reader.ReadSingle();
            obj2.KnockdownSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            obj2.KnockdownThreshold = reader.ReadInt32();
            obj2.KOAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            obj2.LandAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            obj2.MaxHP = reader.ReadInt32();
            obj2.ParrySound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            obj2.PreDeathDuration = reader.ReadSingle();
            obj2.PreDeathFXInheritFlip = reader.ReadBoolean();
            obj2.PreDeathFXPath = reader.ReadString();
            obj2.PushbackSpeedFactor = reader.ReadSingle();
            {
                // Colours take four bytes in R, G, B, A order, e.g. opaque red is FF 00 00 FF.
                var r = reader.ReadByte();
                var g = reader.ReadByte();
                var b = reader.ReadByte();
                var a = reader.ReadByte();
                obj2.RegenFlashFxCustomColor = new Microsoft.Xna.Framework.Color(r, g, b, a);
            }
            obj2.ReinforcementBrokenSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            obj2.RunAcceleration = reader.ReadSingle();
            obj2.RunAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            obj2.RunSpeed = reader.ReadSingle();
            obj2.ShaderPaletteIndex = (int)reader.ReadInt32();
            // The shadow type is stored as its Int32 value, so renumbering that enum changes what
            // old files load as.
            obj2.ShadowType = (Paris.Game.Effects.ShadowRenderer.ShadowTypes)reader.ReadInt32();
            obj2.ShakeOnHurt = reader.ReadBoolean();
            obj2.ShakeOnParry = reader.ReadBoolean();
            {
                var r = reader.ReadByte();
                var g = reader.ReadByte();
                var b = reader.ReadByte();
                var a = reader.ReadByte();
                obj2.SlowFlashFxCustomColor = new Microsoft.Xna.Framework.Color(r, g, b, a);
            }
            obj2.StaggerAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            {
                var r = reader.ReadByte();
                var g = reader.ReadByte();
                var b = reader.ReadByte();
                var a = reader.ReadByte();
                obj2.StaggerFlashFxCustomColor = new Microsoft.Xna.Framework.Color(r, g, b, a);
            }
            obj2.StaggerVFXPath = reader.ReadString();
            {
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                obj2.ThrownBounceHorizontalBounce = new Paris.Engine.Data.Impulse(x, y);
            }
            {
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                obj2.ThrownBounceVerticalBounce = new Paris.Engine.Data.Impulse(x, y);
            }
            {
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                obj2.TossedScalePivotOffset = new Microsoft.Xna.Framework.Vector2(x, y);
            }
            obj2.TurnAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            {
                // The range is stored as Min then Max.
                var min = reader.ReadSingle();
                var max = reader.ReadSingle();
                obj2.VulnerabilityBoxDepth = new Range(min, max);
            }
            obj2.WalkAcceleration = reader.ReadSingle();
            obj2.WalkSpeed = reader.ReadSingle();
		
    	}

        /// <summary>
        /// The layout must mirror Read field for field; adding, removing or reordering a field here
        /// means doing the same in Read.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Parent fields are written first so Read can consume them through the base call
            // before the character fields.
            base.Write(writer, obj, writeType);

            var obj2 = (Paris.Game.Actor.Character)obj;

            writer.Write(obj2.ApplyPushbackOnKO);
            BinaryContentManager.Singleton.Save(writer, obj2.BlobAnimation);
            BinaryContentManager.Singleton.Save(writer, obj2.BlockSound);
            BinaryContentManager.Singleton.Save(writer, obj2.BounceSound);
            writer.Write(obj2.CanBeGrabbed);
            writer.Write(obj2.CanCollideWithCamera);
            writer.Write(obj2.CanKnockdown);
            writer.Write(obj2.DeathFXInheritFlip);
            // BinaryWriter cannot write a null string, so null becomes an empty string.
            writer.Write(obj2.DeathFXPath == null ? "" : obj2.DeathFXPath);
            BinaryContentManager.Singleton.Save(writer, obj2.DeathSound);
            BinaryContentManager.Singleton.Save(writer, obj2.DownAnim);
            writer.Write(obj2.EnableHealthRegen);
            // The count goes out ahead of the elements so Read knows how many pairs to load.
            writer.Write(obj2.EquipmentAnimationPairs.Count);
            for (int i = 0; i < obj2.EquipmentAnimationPairs.Count; i++)
            {
                BinaryContentManager.Singleton.Save(writer, obj2.EquipmentAnimationPairs[i]);
            }
            writer.Write(obj2.EquipmentAnimationSet == null ? "" : obj2.EquipmentAnimationSet);
            writer.Write(obj2.FlashOnHurt);
            
			BinaryContentManager.Singleton.Save(writer, obj2.GetUpAnim);
            writer.Write(obj2.GrabVictimOffset.X);
            writer.Write(obj2.GrabVictimOffset.Y);
            writer.Write(obj2.GroundHorizontalBounce.Speed);
            writer.Write(obj2.GroundHorizontalBounce.Deceleration);
            writer.Write(obj2.GroundVerticalBounce.Speed);
            writer.Write(obj2.GroundVerticalBounce.Deceleration);
            writer.Write(obj2.HasPermanentArmor);
            writer.Write(obj2.HasShadow);
            writer.Write(obj2.HealthRegenAmount);
            writer.Write(obj2.HealthRegenFXPath == null ? "" : obj2.HealthRegenFXPath);
            writer.Write(obj2.HealthRegenFXPositionOffset.X);
            writer.Write(obj2.HealthRegenFXPositionOffset.Y);
            writer.Write(obj2.HealthRegenFXPositionOffset.Z);
            writer.Write(obj2.HealthRegenInterval);
            writer.Write(obj2.HealthRegenRadius);
            BinaryContentManager.Singleton.Save(writer, obj2.HitArmoredSound);
            BinaryContentManager.Singleton.Save(writer, obj2.HitstunAnim);
            BinaryContentManager.Singleton.Save(writer, obj2.HitstunFlyingAnim);
            writer.Write(obj2.HurtDurationFactor);
            BinaryContentManager.Singleton.Save(writer, obj2.HurtSound);
            BinaryContentManager.Singleton.Save(writer, obj2.IdleAnim);
            BinaryContentManager.Singleton.Save(writer, obj2.JumpAnticAnim);
            BinaryContentManager.Singleton.Save(writer, obj2.JumpApexAnim);
            BinaryContentManager.Singleton.Save(writer, obj2.JumpDownAnim);
            writer.Write(obj2.JumpDownPlayWhenFallingIdle);
            writer.Write(obj2.JumpDownPlayWhenFallingRunning);
            writer.Write(obj2.JumpDownPlayWhenFallingWalking);
            BinaryContentManager.Singleton.Save(writer, obj2.JumpUpAnim);
            BinaryContentManager.Singleton.Save(writer, obj2.KnockdownAscendingAnim);
            BinaryContentManager.Singleton.Save(writer, obj2.KnockdownBounceAnim);
            BinaryContentManager.Singleton.Save(writer, obj2.KnockdownDescendingAnim);
            writer.Write(obj2.KnockdownGrantInvulnerability);
            writer.Write(obj2.KnockdownImpulseScale);
            writer.Write(obj2.KnockdownPostRecoveryIgnoreDuration);
            BinaryContentManager.Singleton.Save(writer, obj2.KnockdownSound);
            writer.Write(obj2.KnockdownThreshold);
            BinaryContentManager.Singleton.Save(writer, obj2.KOAnim);
            BinaryContentManager.Singleton.Save(writer, obj2.LandAnim);
            writer.Write(obj2.MaxHP);
            BinaryContentManager.Singleton.Save(writer, obj2.ParrySound);
            writer.Write(obj2.PreDeathDuration);
            writer.Write(obj2.PreDeathFXInheritFlip);
            writer.Write(obj2.PreDeathFXPath == null ? "" : obj2.PreDeathFXPath);
            writer.Write(obj2.PushbackSpeedFactor);
            writer.Write(obj2.RegenFlashFxCustomColor.R);
            writer.Write(obj2.RegenFlashFxCustomColor.G);
            writer.Write(obj2.RegenFlashFxCustomColor.B);
            writer.Write(obj2.RegenFlashFxCustomColor.A);
            BinaryContentManager.Singleton.Save(writer, obj2.ReinforcementBrokenSound);
            writer.Write(obj2.RunAcceleration);
            BinaryContentManager.Singleton.Save(writer, obj2.RunAnim);
            writer.Write(obj2.RunSpeed);
            writer.Write(obj2.ShaderPaletteIndex);
            writer.Write((int)obj2.ShadowType);
            writer.Write(obj2.ShakeOnHurt);
            writer.Write(obj2.ShakeOnParry);
            writer.Write(obj2.SlowFlashFxCustomColor.R);
            writer.Write(obj2.SlowFlashFxCustomColor.G);
            writer.Write(obj2.SlowFlashFxCustomColor.B);
            writer.Write(obj2.SlowFlashFxCustomColor.A);
            BinaryContentManager.Singleton.Save(writer, obj2.StaggerAnim);
            writer.Write(obj2.StaggerFlashFxCustomColor.R);
            writer.Write(obj2.StaggerFlashFxCustomColor.G);
            writer.Write(obj2.StaggerFlashFxCustomColor.B);
            writer.Write(obj2.StaggerFlashFxCustomColor.A);
            writer.Write(obj2.StaggerVFXPath == null ? "" : obj2.StaggerVFXPath);
            writer.Write(obj2.ThrownBounceHorizontalBounce.Speed);
            writer.Write(obj2.ThrownBounceHorizontalBounce.Deceleration);
            writer.Write(obj2.ThrownBounceVerticalBounce.Speed);
            writer.Write(obj2.ThrownBounceVerticalBounce.Deceleration);
            writer.Write(obj2.TossedScalePivotOffset.X);
            writer.Write(obj2.TossedScalePivotOffset.Y);
            BinaryContentManager.Singleton.Save(writer, obj2.TurnAnim);
            writer.Write(obj2.VulnerabilityBoxDepth.Min);
            writer.Write(obj2.VulnerabilityBoxDepth.Max);
            writer.Write(obj2.WalkAcceleration);
            writer.Write(obj2.WalkSpeed);
        

        }

        /// <summary>
        /// The dependency list is the parent's list plus this reader-writer and the shadow enum it
        /// stores as an integer.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var obj2 = (Paris.Game.Actor.Character)obj;

			List<string> dependencies = base.GetDependencies(obj);

			dependencies.Add(typeof(CharacterReadWriter).AssemblyQualifiedName);
            // The shadow type is written as a raw integer, so its enum type is listed so the file
            // can be tied to that definition.
            dependencies.Add(typeof(Paris.Game.Effects.ShadowRenderer.ShadowTypes).AssemblyQualifiedName);



			return dependencies;
        }

    }

}
