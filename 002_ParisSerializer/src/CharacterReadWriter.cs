/*
 * Defines the binary layout of a Character's settings on top of Actor2dReadWriter. Read and Write
 * walk the same fixed list of properties after the base class has handled its share of the stream.
 * Primitives go straight through BinaryReader and BinaryWriter. Animation IDs, sound IDs and
 * string pairs go through BinaryContentManager.Singleton, whose Save and Read calls must pair up
 * one to one. Vectors, impulses, colors and ranges are flattened into their components. The stream
 * carries no field tags, so any change to one method must be mirrored in the other.
 */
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
    public class CharacterReadWriter : Actor2dReadWriter
    {
        public override string LinkedClass() { return typeof(Paris.Game.Actor.Character).AssemblyQualifiedName; }


        public override int VERSION { get { return -1020183248; } }



        /// <summary>
        /// When this runs, obj must already hold a Character or a subtype, because it is cast
        /// without any null substitution. base.Read consumes the inherited fields first, so the
        /// stream position after it is the start of the Character block.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            base.Read(reader, ref obj);

            var character = ((Paris.Game.Actor.Character)obj);


            // Booleans take one byte each; reading any field with the wrong width would shift
            // every value that follows.
            character.ApplyPushbackOnKO = reader.ReadBoolean();
            // Each BinaryContentManager.Singleton.Read consumes whatever the matching Save wrote
            // at the same position in Write. The explicit cast to AnimationID or SoundID throws if
            // an object of another type comes back.
            character.BlobAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            character.BlockSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            character.BounceSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            character.CanBeGrabbed = reader.ReadBoolean();
            character.CanCollideWithCamera = reader.ReadBoolean();
            character.CanKnockdown = reader.ReadBoolean();
            character.DeathFXInheritFlip = reader.ReadBoolean();
            // Write stores a null path as an empty string, so such a path reads back as an empty
            // string rather than null.
            character.DeathFXPath = reader.ReadString();
            character.DeathSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            character.DownAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            character.EnableHealthRegen = reader.ReadBoolean();
            // The Int32 count says how many StringPair entries follow, and zero means none are
            // read. Entries are added to the existing EquipmentAnimationPairs list, so anything it
            // already held stays in front of them.
            var equipmentAnimationPairsCount = reader.ReadInt32();
            for (var i = 0; i < equipmentAnimationPairsCount; i++)
            {
                // Each element goes through the content manager, mirroring the per-element Save in
                // Write.
                var property_equipmentAnimationPairs = (Paris.Engine.Data.StringPair)BinaryContentManager.Singleton.Read(reader);
                character.EquipmentAnimationPairs.Add(property_equipmentAnimationPairs);
            }
            character.EquipmentAnimationSet = reader.ReadString();
            character.FlashOnHurt = reader.ReadBoolean();
            character.GetUpAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            {
                // A Vector2 is stored as X then Y. The braces scope x and y so that later blocks
                // can reuse the names.
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                character.GrabVictimOffset = new Microsoft.Xna.Framework.Vector2(x, y);
            }
            {
                // Here x holds what Write stored as Speed and y what it stored as Deceleration.
                // Both are passed to the Impulse constructor in that order.
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                character.GroundHorizontalBounce = new Paris.Engine.Data.Impulse(x, y);
            }
            {
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                character.GroundVerticalBounce = new Paris.Engine.Data.Impulse(x, y);
            }
            character.HasPermanentArmor = reader.ReadBoolean();
            character.HasShadow = reader.ReadBoolean();
            character.HealthRegenAmount = reader.ReadInt32();
            character.HealthRegenFXPath = reader.ReadString();
            {
                // A Vector3 takes three floats in X, Y, Z order, twelve bytes in all.
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                var z = reader.ReadSingle();
                character.HealthRegenFXPositionOffset = new Microsoft.Xna.Framework.Vector3(x, y, z);
            }
            character.HealthRegenInterval = reader.ReadSingle();
            character.HealthRegenRadius = reader.ReadSingle();
            character.HitArmoredSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            character.HitstunAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            character.HitstunFlyingAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            character.HurtDurationFactor = reader.ReadSingle();
            character.HurtSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            character.IdleAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            character.JumpAnticAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            character.JumpApexAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            character.JumpDownAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            character.JumpDownPlayWhenFallingIdle = reader.ReadBoolean();
            character.JumpDownPlayWhenFallingRunning = reader.ReadBoolean();
            character.JumpDownPlayWhenFallingWalking = reader.ReadBoolean();
            character.JumpUpAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            character.KnockdownAscendingAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            character.KnockdownBounceAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            character.KnockdownDescendingAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            character.KnockdownGrantInvulnerability = reader.ReadBoolean();
            character.KnockdownImpulseScale = reader.ReadSingle();
            character.KnockdownPostRecoveryIgnoreDuration = reader.ReadSingle();
            character.KnockdownSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            character.KnockdownThreshold = reader.ReadInt32();
            character.KOAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            character.LandAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            // MaxHP and the other Int32 fields take four bytes each and must be read with
            // ReadInt32 to match the int overload used in Write.
            character.MaxHP = reader.ReadInt32();
            character.ParrySound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            character.PreDeathDuration = reader.ReadSingle();
            character.PreDeathFXInheritFlip = reader.ReadBoolean();
            character.PreDeathFXPath = reader.ReadString();
            character.PushbackSpeedFactor = reader.ReadSingle();
            {
                // A color occupies four single bytes in R, G, B, A order, each from 0 to 255. An
                // opaque red, for example, is stored as 255, 0, 0, 255.
                var r = reader.ReadByte();
                var g = reader.ReadByte();
                var b = reader.ReadByte();
                var a = reader.ReadByte();
                character.RegenFlashFxCustomColor = new Microsoft.Xna.Framework.Color(r, g, b, a);
            }
            character.ReinforcementBrokenSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            character.RunAcceleration = reader.ReadSingle();
            character.RunAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            character.RunSpeed = reader.ReadSingle();
            // The palette index is a raw Int32, and the extra int cast leaves the value unchanged.
            character.ShaderPaletteIndex = (int)reader.ReadInt32();
            // ShadowType travels as its underlying Int32. A number with no matching enum member is
            // still accepted and stored as it is.
            character.ShadowType = (Paris.Game.Effects.ShadowRenderer.ShadowTypes)reader.ReadInt32();
            character.ShakeOnHurt = reader.ReadBoolean();
            character.ShakeOnParry = reader.ReadBoolean();
            {
                var r = reader.ReadByte();
                var g = reader.ReadByte();
                var b = reader.ReadByte();
                var a = reader.ReadByte();
                character.SlowFlashFxCustomColor = new Microsoft.Xna.Framework.Color(r, g, b, a);
            }
            character.StaggerAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            {
                var r = reader.ReadByte();
                var g = reader.ReadByte();
                var b = reader.ReadByte();
                var a = reader.ReadByte();
                character.StaggerFlashFxCustomColor = new Microsoft.Xna.Framework.Color(r, g, b, a);
            }
            character.StaggerVFXPath = reader.ReadString();
            {
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                character.ThrownBounceHorizontalBounce = new Paris.Engine.Data.Impulse(x, y);
            }
            {
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                character.ThrownBounceVerticalBounce = new Paris.Engine.Data.Impulse(x, y);
            }
            {
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                character.TossedScalePivotOffset = new Microsoft.Xna.Framework.Vector2(x, y);
            }
            character.TurnAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            {
                // A Range is stored as Min then Max, and the two values go to the constructor in
                // that order.
                var min = reader.ReadSingle();
                var max = reader.ReadSingle();
                character.VulnerabilityBoxDepth = new Range(min, max);
            }
            character.WalkAcceleration = reader.ReadSingle();
            character.WalkSpeed = reader.ReadSingle();
		
    	}

        /// <summary>
        /// Write must emit the exact sequence Read consumes: the base fields first, then each
        /// Character property in the same position. BinaryContentManager.Singleton.Save is used for
        /// the same members that Read passes through BinaryContentManager.Singleton.Read.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            var character = (Paris.Game.Actor.Character)obj;

            writer.Write(character.ApplyPushbackOnKO);
            BinaryContentManager.Singleton.Save(writer, character.BlobAnimation);
            BinaryContentManager.Singleton.Save(writer, character.BlockSound);
            BinaryContentManager.Singleton.Save(writer, character.BounceSound);
            writer.Write(character.CanBeGrabbed);
            writer.Write(character.CanCollideWithCamera);
            writer.Write(character.CanKnockdown);
            writer.Write(character.DeathFXInheritFlip);
            // BinaryWriter.Write(string) throws on null, so a null path is written as an empty
            // string. The string is stored with a length prefix that ReadString uses to know how
            // many bytes to take.
            writer.Write(character.DeathFXPath == null ? "" : character.DeathFXPath);
            BinaryContentManager.Singleton.Save(writer, character.DeathSound);
            BinaryContentManager.Singleton.Save(writer, character.DownAnim);
            writer.Write(character.EnableHealthRegen);
            // The count goes out before the entries so that Read knows how many StringPair values
            // to consume. An empty list writes just 0.
            writer.Write(character.EquipmentAnimationPairs.Count);
            for (int i = 0; i < character.EquipmentAnimationPairs.Count; i++)
            {
                BinaryContentManager.Singleton.Save(writer, character.EquipmentAnimationPairs[i]);
            }
            writer.Write(character.EquipmentAnimationSet == null ? "" : character.EquipmentAnimationSet);
            writer.Write(character.FlashOnHurt);
            
			BinaryContentManager.Singleton.Save(writer, character.GetUpAnim);
            writer.Write(character.GrabVictimOffset.X);
            writer.Write(character.GrabVictimOffset.Y);
            // Each Impulse is flattened into Speed then Deceleration, matching the x, y order that
            // Read hands to the Impulse constructor.
            writer.Write(character.GroundHorizontalBounce.Speed);
            writer.Write(character.GroundHorizontalBounce.Deceleration);
            writer.Write(character.GroundVerticalBounce.Speed);
            writer.Write(character.GroundVerticalBounce.Deceleration);
            writer.Write(character.HasPermanentArmor);
            writer.Write(character.HasShadow);
            writer.Write(character.HealthRegenAmount);
            writer.Write(character.HealthRegenFXPath == null ? "" : character.HealthRegenFXPath);
            writer.Write(character.HealthRegenFXPositionOffset.X);
            writer.Write(character.HealthRegenFXPositionOffset.Y);
            writer.Write(character.HealthRegenFXPositionOffset.Z);
            writer.Write(character.HealthRegenInterval);
            writer.Write(character.HealthRegenRadius);
            BinaryContentManager.Singleton.Save(writer, character.HitArmoredSound);
            BinaryContentManager.Singleton.Save(writer, character.HitstunAnim);
            BinaryContentManager.Singleton.Save(writer, character.HitstunFlyingAnim);
            writer.Write(character.HurtDurationFactor);
            BinaryContentManager.Singleton.Save(writer, character.HurtSound);
            BinaryContentManager.Singleton.Save(writer, character.IdleAnim);
            BinaryContentManager.Singleton.Save(writer, character.JumpAnticAnim);
            BinaryContentManager.Singleton.Save(writer, character.JumpApexAnim);
            BinaryContentManager.Singleton.Save(writer, character.JumpDownAnim);
            writer.Write(character.JumpDownPlayWhenFallingIdle);
            writer.Write(character.JumpDownPlayWhenFallingRunning);
            writer.Write(character.JumpDownPlayWhenFallingWalking);
            BinaryContentManager.Singleton.Save(writer, character.JumpUpAnim);
            BinaryContentManager.Singleton.Save(writer, character.KnockdownAscendingAnim);
            BinaryContentManager.Singleton.Save(writer, character.KnockdownBounceAnim);
            BinaryContentManager.Singleton.Save(writer, character.KnockdownDescendingAnim);
            writer.Write(character.KnockdownGrantInvulnerability);
            writer.Write(character.KnockdownImpulseScale);
            writer.Write(character.KnockdownPostRecoveryIgnoreDuration);
            BinaryContentManager.Singleton.Save(writer, character.KnockdownSound);
            writer.Write(character.KnockdownThreshold);
            BinaryContentManager.Singleton.Save(writer, character.KOAnim);
            BinaryContentManager.Singleton.Save(writer, character.LandAnim);
            writer.Write(character.MaxHP);
            BinaryContentManager.Singleton.Save(writer, character.ParrySound);
            writer.Write(character.PreDeathDuration);
            writer.Write(character.PreDeathFXInheritFlip);
            writer.Write(character.PreDeathFXPath == null ? "" : character.PreDeathFXPath);
            writer.Write(character.PushbackSpeedFactor);
            // Each color channel is written as one byte, four per color, matching the four
            // ReadByte calls in Read.
            writer.Write(character.RegenFlashFxCustomColor.R);
            writer.Write(character.RegenFlashFxCustomColor.G);
            writer.Write(character.RegenFlashFxCustomColor.B);
            writer.Write(character.RegenFlashFxCustomColor.A);
            BinaryContentManager.Singleton.Save(writer, character.ReinforcementBrokenSound);
            writer.Write(character.RunAcceleration);
            BinaryContentManager.Singleton.Save(writer, character.RunAnim);
            writer.Write(character.RunSpeed);
            writer.Write(character.ShaderPaletteIndex);
            // The enum is cast to int so that exactly four bytes are written, matching ReadInt32
            // in Read.
            writer.Write((int)character.ShadowType);
            writer.Write(character.ShakeOnHurt);
            writer.Write(character.ShakeOnParry);
            writer.Write(character.SlowFlashFxCustomColor.R);
            writer.Write(character.SlowFlashFxCustomColor.G);
            writer.Write(character.SlowFlashFxCustomColor.B);
            writer.Write(character.SlowFlashFxCustomColor.A);
            BinaryContentManager.Singleton.Save(writer, character.StaggerAnim);
            writer.Write(character.StaggerFlashFxCustomColor.R);
            writer.Write(character.StaggerFlashFxCustomColor.G);
            writer.Write(character.StaggerFlashFxCustomColor.B);
            writer.Write(character.StaggerFlashFxCustomColor.A);
            writer.Write(character.StaggerVFXPath == null ? "" : character.StaggerVFXPath);
            writer.Write(character.ThrownBounceHorizontalBounce.Speed);
            writer.Write(character.ThrownBounceHorizontalBounce.Deceleration);
            writer.Write(character.ThrownBounceVerticalBounce.Speed);
            writer.Write(character.ThrownBounceVerticalBounce.Deceleration);
            writer.Write(character.TossedScalePivotOffset.X);
            writer.Write(character.TossedScalePivotOffset.Y);
            BinaryContentManager.Singleton.Save(writer, character.TurnAnim);
            // Min is written before Max, which is the order Read passes them to the Range
            // constructor.
            writer.Write(character.VulnerabilityBoxDepth.Min);
            writer.Write(character.VulnerabilityBoxDepth.Max);
            writer.Write(character.WalkAcceleration);
            // Any property added to Character must be written at the matching spot here and in
            // Read, because neither side skips unknown data.
            writer.Write(character.WalkSpeed);
        

        }

        /// <summary>
        /// Returns the base list extended with this type's own name and with the ShadowTypes enum,
        /// the one enum this class writes directly as an integer.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var character = (Paris.Game.Actor.Character)obj;

			List<string> dependencies = base.GetDependencies(obj);

			dependencies.Add(typeof(CharacterReadWriter).AssemblyQualifiedName);
            dependencies.Add(typeof(Paris.Game.Effects.ShadowRenderer.ShadowTypes).AssemblyQualifiedName);



			return dependencies;
        }

    }

}
