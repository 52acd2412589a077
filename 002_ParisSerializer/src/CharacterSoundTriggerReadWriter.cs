/*
 * Extends the SoundTrigger serialization with one field, the CharacterID. After the base fields,
 * Read and Write pass that ID through BinaryContentManager instead of writing raw values, so its
 * encoding belongs to whichever read-writer handles CharacterID. GetDependencies adds this class's
 * type name to the base list.
 */
namespace ParisSerializer
{
    using Paris.Engine;
    using Paris.Engine.Audio;
    using Paris.Engine.GameObject;
    using Paris.Game.Data;
    using Paris.Game.Triggers;
    using System.Collections.Generic;
    using System.IO;

    public class CharacterSoundTriggerReadWriter : SoundTriggerReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Triggers.CharacterSoundTrigger).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 130045781;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Game.Triggers.CharacterSoundTrigger();
            }
            base.Read(reader, ref obj);
            Paris.Game.Triggers.CharacterSoundTrigger data_obj = (Paris.Game.Triggers.CharacterSoundTrigger)obj;
            // The nested read consumes exactly what Save wrote in Write, and the cast fails if the
            // stored object is not a CharacterID.
            data_obj.CharacterID = (Paris.Game.Data.CharacterID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, (object)obj, writeType);
            Paris.Game.Triggers.CharacterSoundTrigger data_obj = (Paris.Game.Triggers.CharacterSoundTrigger)obj;
            // The CharacterID goes out after the SoundTrigger fields, so Read must read it after
            // its own base call.
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, data_obj.CharacterID, null);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Triggers.CharacterSoundTrigger data_obj = (Paris.Game.Triggers.CharacterSoundTrigger)obj;
            List<string> result = base.GetDependencies(obj);
            result.Add(typeof(CharacterSoundTriggerReadWriter).AssemblyQualifiedName);
            return result;
        }
    }
}
