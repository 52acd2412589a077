/*
 * Serializes a DialogTrigger after the Trigger base fields: a repeat flag, a count-prefixed guest
 * list, a cooldown, a count-prefixed list of required characters, and a sound ID. Guests are
 * written inline as a flag and a string. Required characters and the sound are passed through
 * BinaryContentManager. Read builds new GuestInfo and RequiredCharacterInfo wrappers for each
 * element, so the stored order of Write and Read must match field for field.
 */
namespace ParisSerializer
{
    using Paris.Engine;
	using Paris.Engine.Audio;
	using Paris.Engine.BinaryContent;
	using Paris.Engine.GameObject;
	using Paris.Engine.Scene;
	using Paris.Game.Data;
	using Paris.Game.Triggers;
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class DialogTriggerReadWriter : TriggerReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Triggers.DialogTrigger).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -57042269;
            }
        }

        public override void Read(BinaryReader reader, ref object obj) 
        {
            if (obj == null)
            {
                obj = new Paris.Game.Triggers.DialogTrigger();
            }
            base.Read(reader, ref obj);
            Paris.Game.Triggers.DialogTrigger data_obj = (Paris.Game.Triggers.DialogTrigger)obj;
            data_obj.CanRepeat = reader.ReadBoolean();
            
                {
                // The count comes first, then each guest as its Active flag followed by its ID; a
                // count of 0 leaves Guests as it was.
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++) 
            {
                Paris.Game.Triggers.DialogTrigger.GuestInfo item = new Paris.Game.Triggers.DialogTrigger.GuestInfo();
                item.Active = reader.ReadBoolean();
                // A guest whose ID was null when saved comes back as an empty string, because
                // Write stores null as "".
                item.ID = reader.ReadString();
                data_obj.Guests.Add(item);
            }
                    
};
            
                // The cooldown lies between the two lists in the stream, so it has to be read at
                // this exact point.
                data_obj.RepeatCooldown = reader.ReadSingle();
                {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++) 
            {
                // Only the Item is stored for each required character, so every other member of
                // the wrapper keeps the value its constructor gives it.
                Paris.Game.Triggers.DialogTrigger.RequiredCharacterInfo item = new Paris.Game.Triggers.DialogTrigger.RequiredCharacterInfo();
                item.Item = (Paris.Game.Data.CharacterID)BinaryContentManager.Singleton.Read(reader);
                data_obj.RequiredCharacters.Add(item);
            }
                    
};
            // The sound ID is read last, matching its place at the end of Write.
            data_obj.Sound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer,(object)obj,writeType);
            Paris.Game.Triggers.DialogTrigger data_obj = (Paris.Game.Triggers.DialogTrigger)obj;
        writer.Write(data_obj.CanRepeat);
        writer.Write(data_obj.Guests.Count);
        for(int i = 0; i < data_obj.Guests.Count; i++)
        {
            writer.Write(data_obj.Guests[i].Active);
            // BinaryWriter.Write(string) throws on null, so a missing ID is stored as the empty
            // string.
            writer.Write(data_obj.Guests[i].ID == null ? "" : data_obj.Guests[i].ID);
        }
        writer.Write(data_obj.RepeatCooldown);
        writer.Write(data_obj.RequiredCharacters.Count);
        for(int i = 0; i < data_obj.RequiredCharacters.Count; i++)
        {
            BinaryContentManager.Singleton.Save(writer, data_obj.RequiredCharacters[i].Item, null);
        }
        BinaryContentManager.Singleton.Save(writer, data_obj.Sound, null);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Triggers.DialogTrigger data_obj = (Paris.Game.Triggers.DialogTrigger)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(DialogTriggerReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
