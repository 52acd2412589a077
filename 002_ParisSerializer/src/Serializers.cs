/*
 * Converts engine data objects to and from a binary stream: sound settings, cutscenes and a set of
 * cutscene action types. Each class names the engine type it handles through LinkedClass, writes
 * that type's fields after whatever its base class writes, and reads them back in exactly the same
 * order. Every action read/writer derives from CutsceneActionReadWriter, so the shared Cast and
 * IsBlocking fields come before a subclass's own fields in the stream. Plain values go straight
 * through BinaryReader/BinaryWriter, while cast members, actions and ID-typed values are passed to
 * BinaryContentManager.Singleton. GetDependencies builds a list of assembly-qualified names along
 * the inheritance chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Paris.Engine.BinaryContent;
using System.IO;

namespace ParisSerializer
{
    /// <summary>
    /// Stream layout after the base fields: a count-prefixed list of channels, then a
    /// count-prefixed list of sounds. Each sound carries its own count-prefixed list of channel
    /// names.
    /// </summary>
    public class SoundSettingsReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            // The assembly-qualified name includes the assembly identity as well as the namespace
            // and type name, so it names exactly one runtime type.
            return typeof(Paris.Engine.Audio.SoundSettings).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                // Fixed constant returned as is; neither Read nor Write in this class looks at it.
                return 1760227120;
            }
        }

        /// <summary>
        /// Must consume fields in exactly the order Write emits them. If a field is added to Write
        /// but not read at the same position here, every later value in the stream is misread.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            // A null obj means the caller wants a new instance; a non-null obj is filled in place.
            // Passing obj by ref lets a newly created instance reach the caller.
            if (obj == null)
            {
                obj = new Paris.Engine.Audio.SoundSettings();
            }
            // Base fields sit first in the stream, ahead of the channel count, matching the first
            // call in Write.
            base.Read(reader, ref obj);
            ((Paris.Engine.Audio.SoundSettings)obj).Channels = new List<Paris.Engine.Audio.SoundSettings.SoundChannel>();
            // A 4-byte Int32 taken from Channels.Count on write. The list is assigned just before
            // this, so a count of 0 gives an empty list rather than null.
            int Channels_count = reader.ReadInt32();
            for (int i = 0; i < Channels_count; i++)
            {
                Paris.Engine.Audio.SoundSettings.SoundChannel toRead = new Paris.Engine.Audio.SoundSettings.SoundChannel();
                // Per channel the order is Int32 MaxSounds, length-prefixed Name, Int32 PlayType,
                // Single Volume. Example with a UTF-8 writer: Name "UI" takes 1 length byte plus 2
                // bytes, so the record is 4 + 3 + 4 + 4 = 15 bytes.
                toRead.MaxSounds = reader.ReadInt32();
                toRead.Name = reader.ReadString();
                // PlayType is stored as its Int32 value. The cast accepts any number, including
                // one that matches no named member.
                toRead.PlayType = (Paris.Engine.Audio.SFXChannel.PlayRule)reader.ReadInt32();
                toRead.Volume = reader.ReadSingle();
                ((Paris.Engine.Audio.SoundSettings)obj).Channels.Add(toRead);
            }
            ((Paris.Engine.Audio.SoundSettings)obj).Sounds = new List<Paris.Engine.Audio.SoundSettings.SoundInfo>();
            // The sound list starts right after the last channel record and is again
            // count-prefixed.
            int Sounds_count = reader.ReadInt32();
            for (int i = 0; i < Sounds_count; i++)
            {
                Paris.Engine.Audio.SoundSettings.SoundInfo toRead = new Paris.Engine.Audio.SoundSettings.SoundInfo();
                // Per sound the order is Single ChanceToPlay, Single Cooldown, the nested
                // channel-name list, and SoundID last.
                toRead.ChanceToPlay = reader.ReadSingle();
                toRead.Cooldown = reader.ReadSingle();
                toRead.PlaybackChannels = new List<string>();
                // The nested count applies only to this sound. The inner loop uses j so that i
                // still indexes the outer sound list.
                int PlaybackChannels_count = reader.ReadInt32();
                for (int j = 0; j < PlaybackChannels_count; j++)
                {
                    string toAdd = reader.ReadString();
                    toRead.PlaybackChannels.Add(toAdd);
                }
                // A SoundID that was null when written comes back as an empty string, because
                // Write stores "" in its place.
                toRead.SoundID = reader.ReadString();
                ((Paris.Engine.Audio.SoundSettings)obj).Sounds.Add(toRead);
            }
        }

        /// <summary>
        /// Channels, Sounds and every PlaybackChannels list must be non-null, since their Count is
        /// read directly. Null strings inside them are written as "".
        /// </summary>
        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            // The count prefix tells Read how many records follow. For example, two channels emit
            // Int32 2 followed by two 4-field records.
            writer.Write(((Paris.Engine.Audio.SoundSettings)obj).Channels.Count);
            for (int i = 0; i < ((Paris.Engine.Audio.SoundSettings)obj).Channels.Count; i++)
            {
                writer.Write(((Paris.Engine.Audio.SoundSettings)obj).Channels[i].MaxSounds);
                // BinaryWriter.Write(string) rejects null, so a null Name is replaced by "". It
                // therefore reads back as "" rather than null.
                writer.Write(((Paris.Engine.Audio.SoundSettings)obj).Channels[i].Name == null ? "" : ((Paris.Engine.Audio.SoundSettings)obj).Channels[i].Name);
                // The enum is cast to Int32 here, matching the cast back to PlayRule in Read.
                writer.Write((int)((Paris.Engine.Audio.SoundSettings)obj).Channels[i].PlayType);
                writer.Write(((Paris.Engine.Audio.SoundSettings)obj).Channels[i].Volume);
            }
            writer.Write(((Paris.Engine.Audio.SoundSettings)obj).Sounds.Count);
            for (int i = 0; i < ((Paris.Engine.Audio.SoundSettings)obj).Sounds.Count; i++)
            {
                writer.Write(((Paris.Engine.Audio.SoundSettings)obj).Sounds[i].ChanceToPlay);
                writer.Write(((Paris.Engine.Audio.SoundSettings)obj).Sounds[i].Cooldown);
                // The nested count comes before the channel names so Read knows how many strings
                // to take before it reaches SoundID.
                writer.Write(((Paris.Engine.Audio.SoundSettings)obj).Sounds[i].PlaybackChannels.Count);
                for (int j = 0; j < ((Paris.Engine.Audio.SoundSettings)obj).Sounds[i].PlaybackChannels.Count; j++)
                {
                    // A null channel name is written as "", so it reads back as an empty string.
                    writer.Write(((Paris.Engine.Audio.SoundSettings)obj).Sounds[i].PlaybackChannels[j] == null ? "" : ((Paris.Engine.Audio.SoundSettings)obj).Sounds[i].PlaybackChannels[j]);
                }
                writer.Write(((Paris.Engine.Audio.SoundSettings)obj).Sounds[i].SoundID == null ? "" : ((Paris.Engine.Audio.SoundSettings)obj).Sounds[i].SoundID);
            }
        }

        /// <summary>
        /// Appends this read/writer's own name and the PlayRule enum type, whose values Write
        /// stores as integers, to whatever the base list holds.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.SoundSettingsReadWriter).AssemblyQualifiedName);
            dependencies.Add(typeof(Paris.Engine.Audio.SFXChannel.PlayRule).AssemblyQualifiedName);
            return dependencies;
        }
    }

    /// <summary>
    /// Stream layout after the base fields: the casting list, then the chapters, each with its
    /// actions and name, then the WaitUntilPlayersReady flag. Cast members and actions are handed
    /// to the content manager instead of being written field by field.
    /// </summary>
    public class CutsceneReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Cutscenes.Cutscene).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1678864919;
            }
        }

        /// <summary>
        /// Follows the same null-or-fill rule as the other read/writers. Order: casting count and
        /// items, chapter count and chapters, flag.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Engine.Cutscenes.Cutscene();
            }
            base.Read(reader, ref obj);
            ((Paris.Engine.Cutscenes.Cutscene)obj).Casting = new List<Paris.Engine.Cutscenes.CutsceneCast>();
            int Casting_count = reader.ReadInt32();
            for (int i = 0; i < Casting_count; i++)
            {
                // The content manager returns object. The cast throws InvalidCastException if the
                // stored item is not a CutsceneCast.
                Paris.Engine.Cutscenes.CutsceneCast toRead = (Paris.Engine.Cutscenes.CutsceneCast)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                ((Paris.Engine.Cutscenes.Cutscene)obj).Casting.Add(toRead);
            }
            ((Paris.Engine.Cutscenes.Cutscene)obj).Chapters = new List<Paris.Engine.Cutscenes.CutsceneChapter>();
            int Chapters_count = reader.ReadInt32();
            for (int i = 0; i < Chapters_count; i++)
            {
                // Chapters are built here directly, not through the content manager, so their
                // layout is fixed by this class: count-prefixed actions, then Name.
                Paris.Engine.Cutscenes.CutsceneChapter toRead = new Paris.Engine.Cutscenes.CutsceneChapter();
                toRead.Actions = new List<Paris.Engine.Cutscenes.CutsceneAction>();
                int Actions_count = reader.ReadInt32();
                // Actions are read one by one through the content manager, so one chapter can hold
                // different action types. Each item must come back as a CutsceneAction, or the
                // cast throws.
                for (int j = 0; j < Actions_count; j++)
                {
                    Paris.Engine.Cutscenes.CutsceneAction toAdd = (Paris.Engine.Cutscenes.CutsceneAction)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                    toRead.Actions.Add(toAdd);
                }
                // Name follows the chapter's actions, matching Write, so every action must be
                // fully read before the name can be.
                toRead.Name = reader.ReadString();
                ((Paris.Engine.Cutscenes.Cutscene)obj).Chapters.Add(toRead);
            }
            ((Paris.Engine.Cutscenes.Cutscene)obj).WaitUntilPlayersReady = reader.ReadBoolean();
        }

        /// <summary>
        /// Writes the fields in the order Read consumes them. Casting, Chapters and each chapter's
        /// Actions must be non-null because their Count is read directly.
        /// </summary>
        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            writer.Write(((Paris.Engine.Cutscenes.Cutscene)obj).Casting.Count);
            for (int i = 0; i < ((Paris.Engine.Cutscenes.Cutscene)obj).Casting.Count; i++)
            {
                // Save decides the bytes for each cast entry. Read depends on the matching
                // Singleton.Read consuming exactly those bytes before the chapter count.
                Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, ((Paris.Engine.Cutscenes.Cutscene)obj).Casting[i]);
            }
            writer.Write(((Paris.Engine.Cutscenes.Cutscene)obj).Chapters.Count);
            for (int i = 0; i < ((Paris.Engine.Cutscenes.Cutscene)obj).Chapters.Count; i++)
            {
                writer.Write(((Paris.Engine.Cutscenes.Cutscene)obj).Chapters[i].Actions.Count);
                for (int j = 0; j < ((Paris.Engine.Cutscenes.Cutscene)obj).Chapters[i].Actions.Count; j++)
                {
                    Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, ((Paris.Engine.Cutscenes.Cutscene)obj).Chapters[i].Actions[j]);
                }
                // A null chapter name is written as "", so it reads back as an empty string.
                writer.Write(((Paris.Engine.Cutscenes.Cutscene)obj).Chapters[i].Name == null ? "" : ((Paris.Engine.Cutscenes.Cutscene)obj).Chapters[i].Name);
            }
            // One-byte flag written last. Read takes it after the final chapter.
            writer.Write(((Paris.Engine.Cutscenes.Cutscene)obj).WaitUntilPlayersReady);
        }

        /// <summary>
        /// Adds only this read/writer's name. The cast and action types are not added to the list
        /// here.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.CutsceneReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }

    /// <summary>
    /// Handles the two fields every cutscene action shares, Cast and IsBlocking. Every action
    /// read/writer below derives from this class and calls base.Write first, so these two fields
    /// always come before subclass fields in the stream.
    /// </summary>
    public class CutsceneActionReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Cutscenes.CutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 276173745;
            }
        }

        /// <summary>
        /// Unlike its subclasses, this method does not create obj, so obj must arrive non-null.
        /// Each subclass constructs its concrete action before calling here.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            // Cast is stored as Guid text. The default 36-character form takes 37 bytes with its
            // 1-byte length prefix. A malformed string makes the Guid constructor throw
            // FormatException.
            base.Read(reader, ref obj);
            ((Paris.Engine.Cutscenes.CutsceneAction)obj).Cast = new Guid(reader.ReadString());
            ((Paris.Engine.Cutscenes.CutsceneAction)obj).IsBlocking = reader.ReadBoolean();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            // The Guid is written with ToString(), a format the Guid(string) constructor in Read
            // parses back.
            writer.Write(((Paris.Engine.Cutscenes.CutsceneAction)obj).Cast.ToString());
            writer.Write(((Paris.Engine.Cutscenes.CutsceneAction)obj).IsBlocking);
        }

        /// <summary>
        /// Subclasses call this first, so each subclass's list holds this name just before its own.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.CutsceneActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }

    /// <summary>
    /// Adds a Vector3 Position and a TargetCastID after the shared action fields.
    /// </summary>
    public class TeleportCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Cutscenes.TeleportCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1897322455;
            }
        }

        /// <summary>
        /// The concrete action is created first so the shared fields read in the base class land on
        /// a TeleportCutsceneAction.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Engine.Cutscenes.TeleportCutsceneAction();
            }
            base.Read(reader, ref obj);
            // The Vector3 is stored as three Singles in X, Y, Z order, 12 bytes in all. Reading
            // into locals keeps that order explicit: a position of (1, 2, 3) is written as 1, 2, 3
            // and read back as X=1, Y=2, Z=3.
            float readerfloat1 = reader.ReadSingle();
            float readerfloat2 = reader.ReadSingle();
            float readerfloat3 = reader.ReadSingle();
            ((Paris.Engine.Cutscenes.TeleportCutsceneAction)obj).Position = new Microsoft.Xna.Framework.Vector3(readerfloat1,readerfloat2,readerfloat3);
            ((Paris.Engine.Cutscenes.TeleportCutsceneAction)obj).TargetCastID = new Guid(reader.ReadString());
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            writer.Write(((Paris.Engine.Cutscenes.TeleportCutsceneAction)obj).Position.X);
            writer.Write(((Paris.Engine.Cutscenes.TeleportCutsceneAction)obj).Position.Y);
            writer.Write(((Paris.Engine.Cutscenes.TeleportCutsceneAction)obj).Position.Z);
            // TargetCastID follows the position as Guid text and is parsed back with the Guid
            // constructor on read.
            writer.Write(((Paris.Engine.Cutscenes.TeleportCutsceneAction)obj).TargetCastID.ToString());
        }

        /// <summary>
        /// Traced through the chain, the result is the BinaryReadWriter entries, then
        /// CutsceneActionReadWriter's name, then this class's name.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.TeleportCutsceneActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }

    /// <summary>
    /// Same layout as the teleport action: Cast and IsBlocking, three Singles for Position, then
    /// TargetCastID as Guid text.
    /// </summary>
    public class SetInitialPositionCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Cutscenes.SetInitialPositionCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1897322455;
            }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Engine.Cutscenes.SetInitialPositionCutsceneAction();
            }
            // The base call must come before the position floats, because Write puts Cast and
            // IsBlocking first.
            base.Read(reader, ref obj);
            float readerfloat1 = reader.ReadSingle();
            float readerfloat2 = reader.ReadSingle();
            float readerfloat3 = reader.ReadSingle();
            ((Paris.Engine.Cutscenes.SetInitialPositionCutsceneAction)obj).Position = new Microsoft.Xna.Framework.Vector3(readerfloat1,readerfloat2,readerfloat3);
            ((Paris.Engine.Cutscenes.SetInitialPositionCutsceneAction)obj).TargetCastID = new Guid(reader.ReadString());
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            writer.Write(((Paris.Engine.Cutscenes.SetInitialPositionCutsceneAction)obj).Position.X);
            writer.Write(((Paris.Engine.Cutscenes.SetInitialPositionCutsceneAction)obj).Position.Y);
            writer.Write(((Paris.Engine.Cutscenes.SetInitialPositionCutsceneAction)obj).Position.Z);
            writer.Write(((Paris.Engine.Cutscenes.SetInitialPositionCutsceneAction)obj).TargetCastID.ToString());
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.SetInitialPositionCutsceneActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }

    /// <summary>
    /// Adds a single Single, Duration, after the shared action fields (4 bytes).
    /// </summary>
    public class WaitCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Cutscenes.WaitCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1804057409;
            }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Engine.Cutscenes.WaitCutsceneAction();
            }
            // Duration is the only field read after the base fields, matching the single write in
            // Write.
            base.Read(reader, ref obj);
            ((Paris.Engine.Cutscenes.WaitCutsceneAction)obj).Duration = reader.ReadSingle();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            writer.Write(((Paris.Engine.Cutscenes.WaitCutsceneAction)obj).Duration);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.WaitCutsceneActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }

    /// <summary>
    /// Adds one boolean, IsVisible, stored as a single byte after Cast and IsBlocking.
    /// </summary>
    public class SetVisibilityCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Cutscenes.SetVisibilityCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 2029549994;
            }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Engine.Cutscenes.SetVisibilityCutsceneAction();
            }
            base.Read(reader, ref obj);
            ((Paris.Engine.Cutscenes.SetVisibilityCutsceneAction)obj).IsVisible = reader.ReadBoolean();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            writer.Write(((Paris.Engine.Cutscenes.SetVisibilityCutsceneAction)obj).IsVisible);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.SetVisibilityCutsceneActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }

    /// <summary>
    /// Adds one boolean, Active, stored as a single byte after the shared action fields.
    /// </summary>
    public class SetActiveCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Cutscenes.SetActiveCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 400023873;
            }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Engine.Cutscenes.SetActiveCutsceneAction();
            }
            base.Read(reader, ref obj);
            ((Paris.Engine.Cutscenes.SetActiveCutsceneAction)obj).Active = reader.ReadBoolean();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            writer.Write(((Paris.Engine.Cutscenes.SetActiveCutsceneAction)obj).Active);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.SetActiveCutsceneActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }

    /// <summary>
    /// Adds Priority, which is saved as a content item through the content manager rather than as a
    /// primitive.
    /// </summary>
    public class SetGameObjectPriorityCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Cutscenes.SetGameObjectPriorityCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1955405123;
            }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Engine.Cutscenes.SetGameObjectPriorityCutsceneAction();
            }
            // Priority follows the base fields. Singleton.Read must return a RenderPriorityID, or
            // the cast throws.
            base.Read(reader, ref obj);
            ((Paris.Engine.Cutscenes.SetGameObjectPriorityCutsceneAction)obj).Priority = (Paris.Engine.Data.RenderPriorityID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            // The bytes for Priority are whatever the content manager writes for that value's
            // type.
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, ((Paris.Engine.Cutscenes.SetGameObjectPriorityCutsceneAction)obj).Priority);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.SetGameObjectPriorityCutsceneActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }

    /// <summary>
    /// This action has no fields of its own, so its stream holds only what the base Write emits.
    /// </summary>
    public class DespawnCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Cutscenes.DespawnCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 191257711;
            }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Engine.Cutscenes.DespawnCutsceneAction();
            }
            // The override is still needed so a null obj becomes a DespawnCutsceneAction before
            // the base assigns Cast and IsBlocking.
            base.Read(reader, ref obj);
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.DespawnCutsceneActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }

    /// <summary>
    /// Adds one boolean, EnableCollisions, as a single byte after the shared action fields.
    /// </summary>
    public class SetGameObjectCollisionsActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Cutscenes.SetGameObjectCollisionsAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 2057995337;
            }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Engine.Cutscenes.SetGameObjectCollisionsAction();
            }
            base.Read(reader, ref obj);
            ((Paris.Engine.Cutscenes.SetGameObjectCollisionsAction)obj).EnableCollisions = reader.ReadBoolean();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            writer.Write(((Paris.Engine.Cutscenes.SetGameObjectCollisionsAction)obj).EnableCollisions);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.SetGameObjectCollisionsActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }

    /// <summary>
    /// Order after the shared fields: Animation through the content manager, AnimationName text,
    /// Cast again as Guid text, then Loop as Int32.
    /// </summary>
    public class PlayAnimationCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Cutscenes.PlayAnimationCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 421465310;
            }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Engine.Cutscenes.PlayAnimationCutsceneAction();
            }
            // After this call Cast already holds the value from the shared fields. The Cast read
            // below replaces it with the copy stored later in the stream.
            base.Read(reader, ref obj);
            ((Paris.Engine.Cutscenes.PlayAnimationCutsceneAction)obj).Animation = (Paris.Engine.Graphics.Animations.AnimationID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
            ((Paris.Engine.Cutscenes.PlayAnimationCutsceneAction)obj).AnimationName = reader.ReadString();
            ((Paris.Engine.Cutscenes.CutsceneAction)obj).Cast = new Guid(reader.ReadString());
            ((Paris.Engine.Cutscenes.PlayAnimationCutsceneAction)obj).Loop = reader.ReadInt32();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, ((Paris.Engine.Cutscenes.PlayAnimationCutsceneAction)obj).Animation);
            writer.Write(((Paris.Engine.Cutscenes.PlayAnimationCutsceneAction)obj).AnimationName == null ? "" : ((Paris.Engine.Cutscenes.PlayAnimationCutsceneAction)obj).AnimationName);
            // Cast is written a second time here, after AnimationName, so the stream carries it
            // twice. Read consumes both copies at the matching positions, and the two methods must
            // stay in step.
            writer.Write(((Paris.Engine.Cutscenes.CutsceneAction)obj).Cast.ToString());
            // Loop is stored as a plain Int32, read back with ReadInt32.
            writer.Write(((Paris.Engine.Cutscenes.PlayAnimationCutsceneAction)obj).Loop);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.PlayAnimationCutsceneActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }

    /// <summary>
    /// Animations is stored as one string, not a list; null is written as "".
    /// </summary>
    public class PlayAnimationSequenceCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Cutscenes.PlayAnimationSequenceCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 1274868790;
            }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Engine.Cutscenes.PlayAnimationSequenceCutsceneAction();
            }
            base.Read(reader, ref obj);
            ((Paris.Engine.Cutscenes.PlayAnimationSequenceCutsceneAction)obj).Animations = reader.ReadString();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            writer.Write(((Paris.Engine.Cutscenes.PlayAnimationSequenceCutsceneAction)obj).Animations == null ? "" : ((Paris.Engine.Cutscenes.PlayAnimationSequenceCutsceneAction)obj).Animations);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.PlayAnimationSequenceCutsceneActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }

    /// <summary>
    /// Adds TextureID, passed through the content manager as a content item.
    /// </summary>
    public class SetAnimationTextureCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Cutscenes.SetAnimationTextureCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 668310023;
            }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Engine.Cutscenes.SetAnimationTextureCutsceneAction();
            }
            // Singleton.Read must return an AnimationTextureID here, or the cast throws.
            base.Read(reader, ref obj);
            ((Paris.Engine.Cutscenes.SetAnimationTextureCutsceneAction)obj).TextureID = (Paris.Engine.Graphics.Animations.AnimationTextureID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, ((Paris.Engine.Cutscenes.SetAnimationTextureCutsceneAction)obj).TextureID);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.SetAnimationTextureCutsceneActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }

    /// <summary>
    /// Adds SndID, saved as a content item through the content manager.
    /// </summary>
    public class PlaySFXCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Cutscenes.PlaySFXCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1639955903;
            }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Engine.Cutscenes.PlaySFXCutsceneAction();
            }
            // Singleton.Read must return a SoundID here, or the cast throws.
            base.Read(reader, ref obj);
            ((Paris.Engine.Cutscenes.PlaySFXCutsceneAction)obj).SndID = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, ((Paris.Engine.Cutscenes.PlaySFXCutsceneAction)obj).SndID);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.PlaySFXCutsceneActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }

    /// <summary>
    /// Adds AudioParam through the content manager, followed by a Single Value.
    /// </summary>
    public class SetAudioParamCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Cutscenes.SetAudioParamCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1561044508;
            }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Engine.Cutscenes.SetAudioParamCutsceneAction();
            }
            base.Read(reader, ref obj);
            ((Paris.Engine.Cutscenes.SetAudioParamCutsceneAction)obj).AudioParam = (Paris.Engine.Audio.AudioParameterID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
            ((Paris.Engine.Cutscenes.SetAudioParamCutsceneAction)obj).Value = reader.ReadSingle();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            // Value comes after the content item, so on read Singleton.Read must consume the whole
            // item before ReadSingle takes the next 4 bytes.
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, ((Paris.Engine.Cutscenes.SetAudioParamCutsceneAction)obj).AudioParam);
            writer.Write(((Paris.Engine.Cutscenes.SetAudioParamCutsceneAction)obj).Value);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ParisSerializer.SetAudioParamCutsceneActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }

    
}
