/*
 * Converts a Pickup between object and binary form on top of the Actor2d reader-writer. It is also
 * the base for the energy, health and cosmic cube pickup reader-writers, which append their own
 * fields after these. Read and Write must keep the same field order: booleans as one byte,
 * resource IDs through BinaryContentManager, enums as 32-bit integers, and compound values split
 * into their components. GetDependencies adds this class's name and the two enum types it writes
 * as integers.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Paris.Engine.Graphics.Animations;
using Paris.Engine.Audio;
using Paris.Game.Actor;
using Paris.Game.Data;
using Paris.Engine.Types;
using Paris.Game.Effects;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class PickupReadWriter : Actor2dReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(Pickup).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return -1240254381;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // The energy, health and cosmic cube readers create their own type before calling
            // here, so for them obj is already set and this branch is skipped.
            if (obj == null)
                obj = new Pickup();
            
            base.Read(reader,ref obj);
            Pickup lobj = (Pickup)obj;
            lobj.ApplyToAll = reader.ReadBoolean();
            lobj.ApplyToInactivePlayer = reader.ReadBoolean();
            lobj.BlobAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.CanFlashDuringCollect = reader.ReadBoolean();
            lobj.CanFlashDuringIdle = reader.ReadBoolean();
            lobj.CollectAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            // FlashPalette is a plain int here, not an ID passed to the manager.
            lobj.FlashPalette = reader.ReadInt32();
            lobj.HasShadow = reader.ReadBoolean();
            lobj.IdleAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.KillOnPickup = reader.ReadBoolean();
            // The Range is stored as Min then Max, two floats, and rebuilt with that argument
            // order.
            float PickupDepthTempMin = reader.ReadSingle();
            float PickupDepthTempMax = reader.ReadSingle();

            lobj.PickupDepth = new Range(PickupDepthTempMin, PickupDepthTempMax);
            lobj.PickupSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
            lobj.PickupVO = (CharacterInfo.PickupVO)reader.ReadInt32();
            // Rectangle fields are integers, so the zone takes sixteen bytes: X, Y, Width, Height.
            int PickupZoneTempx = reader.ReadInt32();
            int PickupZoneTempy = reader.ReadInt32();
            int PickupZoneTempwidth = reader.ReadInt32();
            int PickupZoneTempheight = reader.ReadInt32();

            lobj.PickupZone = new Microsoft.Xna.Framework.Rectangle(PickupZoneTempx, PickupZoneTempy, PickupZoneTempwidth, PickupZoneTempheight);
            lobj.ShadowType = (ShadowRenderer.ShadowTypes)reader.ReadInt32();
            // Three floats in X, Y, Z order.
            float SnapOffsetTempx = reader.ReadSingle();
            float SnapOffsetTempy = reader.ReadSingle();
            float SnapOffsetTempz = reader.ReadSingle();

            lobj.SnapOffset = new Microsoft.Xna.Framework.Vector3(SnapOffsetTempx, SnapOffsetTempy, SnapOffsetTempz);
            lobj.SnapToPosition = reader.ReadBoolean();
            lobj.SpawnImpulseZ = reader.ReadSingle();
            lobj.UseGravity = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
            // Base fields come first, matching base.Read at the start of Read. Subclasses then
            // write their own fields after this method returns.
            base.Write(writer, obj, writeType);

            Pickup lobj = (Pickup)obj;

            writer.Write(lobj.ApplyToAll);
            writer.Write(lobj.ApplyToInactivePlayer);
            BinaryContentManager.Singleton.Save(writer, lobj.BlobAnimation);
            writer.Write(lobj.CanFlashDuringCollect);
            writer.Write(lobj.CanFlashDuringIdle);
            BinaryContentManager.Singleton.Save(writer, lobj.CollectAnim);
            writer.Write(lobj.FlashPalette);
            writer.Write(lobj.HasShadow);
            BinaryContentManager.Singleton.Save(writer, lobj.IdleAnim);
            writer.Write(lobj.KillOnPickup);
            // Min must come before Max to match the Range constructor arguments in Read.
            writer.Write(lobj.PickupDepth.Min);
            writer.Write(lobj.PickupDepth.Max);
            BinaryContentManager.Singleton.Save(writer, lobj.PickupSound);
            // The enum is stored as an int, and Read casts it back without checking that it names
            // a defined member.
            writer.Write((int)lobj.PickupVO);
            writer.Write(lobj.PickupZone.X);
            writer.Write(lobj.PickupZone.Y);
            writer.Write(lobj.PickupZone.Width);
            writer.Write(lobj.PickupZone.Height);
            writer.Write((int)lobj.ShadowType);
            writer.Write(lobj.SnapOffset.X);
            writer.Write(lobj.SnapOffset.Y);
            writer.Write(lobj.SnapOffset.Z);
            writer.Write(lobj.SnapToPosition);
            writer.Write(lobj.SpawnImpulseZ);
            writer.Write(lobj.UseGravity);
        }

        public override List<string> GetDependencies(Object obj)
        {
            Pickup lobj = (Pickup)obj;
            List<String> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(PickupReadWriter).AssemblyQualifiedName);
            // The two enums written as integers are listed alongside this reader-writer's own
            // name.
            dependencies.Add(typeof(CharacterInfo.PickupVO).AssemblyQualifiedName);
            dependencies.Add(typeof(ShadowRenderer.ShadowTypes).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
