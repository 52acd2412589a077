/*
 * Converts a NonPlayerCharacter between object and binary form on top of the character
 * reader-writer. After the base character fields, it stores a sound ID through
 * BinaryContentManager, a flag, two game-object handles as Guid strings, a three-float offset,
 * another flag and an enum as a 32-bit integer. Read and Write use the same order. GetDependencies
 * adds this class's name and the nested TriggerEvent enum type.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Paris.Game.Actor;
using Paris.Engine.GameObject;
using Paris.Engine.Audio;
using Paris.Engine.BinaryContent;
using Microsoft.Xna.Framework;

namespace ParisSerializer
{
    public class NonPlayerCharacterReadWriter : CharacterReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(NonPlayerCharacter).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return -574706348;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // obj is passed to base.Read by reference, so whatever instance it holds afterwards is
            // the one cast and filled here. This method creates no instance itself.
            base.Read(reader,ref obj);
            NonPlayerCharacter lobj = (NonPlayerCharacter)obj;
            lobj.FallInHoleSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
            lobj.IsTriggeredObjectAddedToWave = reader.ReadBoolean();
            // A handle is stored as the string form of its ID and rebuilt by parsing that string
            // as a Guid. The Guid constructor throws on text it cannot parse.
            lobj.PickupToDropHandle = new GameObjectHandle(new Guid(reader.ReadString()));
            float SnapRewardOffsetTempx = reader.ReadSingle();
            float SnapRewardOffsetTempy = reader.ReadSingle();
            float SnapRewardOffsetTempz = reader.ReadSingle();

            lobj.SnapRewardOffset = new Microsoft.Xna.Framework.Vector3(SnapRewardOffsetTempx, SnapRewardOffsetTempy, SnapRewardOffsetTempz);
            lobj.SnapRewardToLocation = reader.ReadBoolean();
            lobj.TriggerEventSupport = (NonPlayerCharacter.TriggerEvent)reader.ReadInt32();
            lobj.TriggerHandle = new GameObjectHandle(new Guid(reader.ReadString()));
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            NonPlayerCharacter lobj = (NonPlayerCharacter)obj;

            BinaryContentManager.Singleton.Save(writer, lobj.FallInHoleSound);
            writer.Write(lobj.IsTriggeredObjectAddedToWave);
            // The ID is written as text, not raw bytes, so Read must use ReadString and Guid
            // parsing to get it back.
            writer.Write(lobj.PickupToDropHandle.ID.ToString());
            writer.Write(lobj.SnapRewardOffset.X);
            writer.Write(lobj.SnapRewardOffset.Y);
            writer.Write(lobj.SnapRewardOffset.Z);
            writer.Write(lobj.SnapRewardToLocation);
            writer.Write((int)lobj.TriggerEventSupport);
            writer.Write(lobj.TriggerHandle.ID.ToString());
        }

        public override List<string> GetDependencies(Object obj)
        {
            NonPlayerCharacter lobj = (NonPlayerCharacter)obj;
            List<String> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(NonPlayerCharacterReadWriter).AssemblyQualifiedName);
            dependencies.Add(typeof(NonPlayerCharacter.TriggerEvent).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
