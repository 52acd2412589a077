/*
 * Serializes a family of spawn actions to and from a binary stream, with one read-writer per
 * action type, each bound to its action type by assembly-qualified name. Every read-writer after
 * the first derives from SpawnActionReadWriter. Read creates the instance when handed null, lets
 * the base read its part, then reads its own fields. Write calls the base first and then writes
 * the same fields in the same order. GetDependencies grows a list of assembly-qualified names down
 * the inheritance chain, each level appending its own read-writer, and Read must consume exactly
 * the bytes Write produced.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Game.Actor;

namespace ParisSerializer
{
    /// <summary>
    /// Root read-writer for SpawnAction. It adds no fields, so its Read and Write only delegate to
    /// BinaryReadWriter. Every other read-writer in this file derives from it, so each of their
    /// payloads starts with whatever this chain writes.
    /// </summary>
    public class SpawnActionReadWriter : BinaryReadWriter
    {
        /// <summary>
        /// Returns the assembly-qualified name of SpawnAction, which ties this read-writer to that
        /// type. Each subclass below overrides it with its own action type, so a subclass is never
        /// bound to the base SpawnAction.
        /// </summary>
        public override String LinkedClass()
        {
            return typeof(SpawnAction).AssemblyQualifiedName;
        }

        /// <summary>
        /// Fixed constant for this read-writer. Every subclass here overrides it with its own
        /// literal, so the value seen at run time is the one from the most derived read-writer.
        /// </summary>
        public override int VERSION
        {
            get { return -1097397339; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            /* For this class, we don't instantiate anything.
             */
            base.Read(reader, ref obj);

            // The cast only checks that obj is a SpawnAction. Unlike the subclasses, this Read
            // creates nothing when obj is null, so a null obj reaches base.Read and this cast
            // unchanged.
            SpawnAction realObj = (SpawnAction)obj;
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Delegates entirely to BinaryReadWriter, so a plain SpawnAction adds no bytes beyond
            // what the base writes. Subclasses append their fields after this call.
            base.Write(writer, obj, writeType);

            SpawnAction realObj = (SpawnAction)obj;
        }

        public override List<String> GetDependencies(object obj)
        {
            SpawnAction realObj = (SpawnAction)obj;
            // Starts from the base list, so the result for any subclass contains everything the
            // chain above it added, followed by its own entry.
            List<String> dependency = base.GetDependencies(obj);

            // Appends this read-writer's own name. For example, SpawnTriggerActionReadWriter ends
            // up with the BinaryReadWriter entries, then SpawnActionReadWriter, then
            // SpawnTriggerActionReadWriter.
            dependency.Add(typeof(SpawnActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for SpawnTriggerAction, which stores nothing beyond the SpawnAction part, so its
    /// stream content is exactly what the base chain writes.
    /// </summary>
    public class SpawnTriggerActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(SpawnTriggerAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 701873507; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null obj asks for a fresh instance. Creating it here, before base.Read, hands the
            // base a SpawnTriggerAction to fill, since SpawnActionReadWriter.Read itself creates
            // nothing. Every subclass below repeats this step for its own type.
            if (obj == null)
            {
                obj = new SpawnTriggerAction();
            }

            // The base part is read first because Write emits it first. Reading a subclass field
            // before this call would take bytes that belong to the base.
            base.Read(reader, ref obj);

            SpawnTriggerAction realObj = (SpawnTriggerAction)obj;
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            SpawnTriggerAction realObj = (SpawnTriggerAction)obj;
        }

        public override List<String> GetDependencies(object obj)
        {
            SpawnTriggerAction realObj = (SpawnTriggerAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            // Adds this read-writer's name after the base entries, so the list holds both
            // SpawnActionReadWriter and this type.
            dependency.Add(typeof(SpawnTriggerActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for OverrideRenderPrioritySpawnAction. Its one field, Priority, is a
    /// RenderPriorityID that goes through BinaryContentManager.Singleton rather than being written
    /// as a raw primitive.
    /// </summary>
    public class OverrideRenderPrioritySpawnActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(OverrideRenderPrioritySpawnAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1955405123; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new OverrideRenderPrioritySpawnAction();
            }

            base.Read(reader, ref obj);

            OverrideRenderPrioritySpawnAction realObj = (OverrideRenderPrioritySpawnAction)obj;

            // The manager reads back whatever value its Save wrote for this slot and returns it as
            // object. The cast assumes that value is a RenderPriorityID, so the Save call in Write
            // and this Read must stay paired and in the same position.
            realObj.Priority = (Paris.Engine.Data.RenderPriorityID)BinaryContentManager.Singleton.Read(reader);
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            OverrideRenderPrioritySpawnAction realObj = (OverrideRenderPrioritySpawnAction)obj;

            // Written after the base part, matching the order Read uses. The manager chooses how
            // the value is encoded, so the byte count of this slot is not fixed here.
            BinaryContentManager.Singleton.Save(writer, realObj.Priority);
        }

        public override List<String> GetDependencies(object obj)
        {
            OverrideRenderPrioritySpawnAction realObj = (OverrideRenderPrioritySpawnAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(OverrideRenderPrioritySpawnActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for SpawnDisablePhysics. It has no fields of its own, so its Read only creates
    /// the instance when needed and its Write adds nothing after the base part.
    /// </summary>
    public class SpawnDisablePhysicsReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(SpawnDisablePhysics).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -129516294; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new SpawnDisablePhysics();
            }

            base.Read(reader, ref obj);

            SpawnDisablePhysics realObj = (SpawnDisablePhysics)obj;
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            SpawnDisablePhysics realObj = (SpawnDisablePhysics)obj;
        }

        public override List<String> GetDependencies(object obj)
        {
            SpawnDisablePhysics realObj = (SpawnDisablePhysics)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(SpawnDisablePhysicsReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for SpawnEnablePhysics. Like the disable-physics read-writer, it stores no
    /// fields beyond the SpawnAction part.
    /// </summary>
    public class SpawnEnablePhysicsReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(SpawnEnablePhysics).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 267124166; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new SpawnEnablePhysics();
            }

            base.Read(reader, ref obj);

            SpawnEnablePhysics realObj = (SpawnEnablePhysics)obj;
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            SpawnEnablePhysics realObj = (SpawnEnablePhysics)obj;
        }

        public override List<String> GetDependencies(object obj)
        {
            SpawnEnablePhysics realObj = (SpawnEnablePhysics)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(SpawnEnablePhysicsReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for SpawnInvulnerabilityAction. It stores a single float, Duration, which takes
    /// 4 bytes after the base part.
    /// </summary>
    public class SpawnInvulnerabilityActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(SpawnInvulnerabilityAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1804057409; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new SpawnInvulnerabilityAction();
            }

            base.Read(reader, ref obj);

            SpawnInvulnerabilityAction realObj = (SpawnInvulnerabilityAction)obj;

            // ReadSingle consumes the 4 bytes that writer.Write(float) produced, so a Duration of
            // 2.5 is written as 2.5f and read back as the same float.
            realObj.Duration = reader.ReadSingle();
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            SpawnInvulnerabilityAction realObj = (SpawnInvulnerabilityAction)obj;

            // Writes Duration as a 4-byte float immediately after the base part; this is the only
            // field for this type.
            writer.Write(realObj.Duration);
        }

        public override List<String> GetDependencies(object obj)
        {
            SpawnInvulnerabilityAction realObj = (SpawnInvulnerabilityAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(SpawnInvulnerabilityActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for SetPositionSpawnAction. Its Offset vector is stored as three raw floats, X
    /// then Y then Z, which is 12 bytes after the base part.
    /// </summary>
    public class SetPositionSpawnActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(SetPositionSpawnAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 819952817; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new SetPositionSpawnAction();
            }

            base.Read(reader, ref obj);

            SetPositionSpawnAction realObj = (SetPositionSpawnAction)obj;

            // Components are read in X, Y, Z order to match Write. For example, an offset of (1,
            // 0, -2) is stored as 1f, 0f, -2f and rebuilt into the same Vector3.
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            float z = reader.ReadSingle();

            // The Vector3 is built only after all three floats are read, then assigned to Offset
            // as a whole.
            realObj.Offset = new Microsoft.Xna.Framework.Vector3(x, y, z);
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            SetPositionSpawnAction realObj = (SetPositionSpawnAction)obj;

            // Writes each component as a separate 4-byte float, in the order Read expects.
            writer.Write(realObj.Offset.X);
            writer.Write(realObj.Offset.Y);
            writer.Write(realObj.Offset.Z);
        }

        public override List<String> GetDependencies(object obj)
        {
            SetPositionSpawnAction realObj = (SetPositionSpawnAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(SetPositionSpawnActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for AnimationSetRandomFrameSpawnAction. It has no fields of its own, so its
    /// payload is just the base part.
    /// </summary>
    public class AnimationSetRandomFrameSpawnActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(AnimationSetRandomFrameSpawnAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -565380999; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new AnimationSetRandomFrameSpawnAction();
            }

            base.Read(reader, ref obj);

            AnimationSetRandomFrameSpawnAction realObj = (AnimationSetRandomFrameSpawnAction)obj;
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            AnimationSetRandomFrameSpawnAction realObj = (AnimationSetRandomFrameSpawnAction)obj;
        }

        public override List<String> GetDependencies(object obj)
        {
            AnimationSetRandomFrameSpawnAction realObj = (AnimationSetRandomFrameSpawnAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(AnimationSetRandomFrameSpawnActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for FallFromDropPositionSpawnAction. It also adds no fields, so its Read and
    /// Write reduce to creating the instance and calling the base.
    /// </summary>
    public class FallFromDropPositionSpawnActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(FallFromDropPositionSpawnAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 1449834626; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new FallFromDropPositionSpawnAction();
            }

            base.Read(reader, ref obj);

            FallFromDropPositionSpawnAction realObj = (FallFromDropPositionSpawnAction)obj;
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            FallFromDropPositionSpawnAction realObj = (FallFromDropPositionSpawnAction)obj;
        }

        public override List<String> GetDependencies(object obj)
        {
            FallFromDropPositionSpawnAction realObj = (FallFromDropPositionSpawnAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(FallFromDropPositionSpawnActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for AttackSpawnAction. After the base part it stores AdditionalOffset (4-byte
    /// float), AlignWithTarget (1-byte bool), AttackStartPosition (4-byte Int32) and Offset (three
    /// 4-byte floats): 4 + 1 + 4 + 12 = 21 bytes in that order.
    /// </summary>
    public class AttackSpawnActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(AttackSpawnAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1948853359; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new AttackSpawnAction();
            }

            base.Read(reader, ref obj);

            AttackSpawnAction realObj = (AttackSpawnAction)obj;

            // The reads must follow Write's sequence exactly. Moving one of them shifts every
            // later field, for example reading the bool's byte as part of a float.
            realObj.AdditionalOffset = reader.ReadSingle();
            realObj.AlignWithTarget = reader.ReadBoolean();
            // The enum is stored as its Int32 value and cast back on read. Renumbering
            // AttackStartPositionType members therefore changes what already stored data means.
            realObj.AttackStartPosition = (AttackSpawnAction.AttackStartPositionType)reader.ReadInt32();

            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            float z = reader.ReadSingle();

            // Offset uses the same X, Y, Z float layout as SetPositionSpawnAction, but here it
            // follows the three scalar fields rather than the base part directly.
            realObj.Offset = new Microsoft.Xna.Framework.Vector3(x, y, z);
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            AttackSpawnAction realObj = (AttackSpawnAction)obj;

            writer.Write(realObj.AdditionalOffset);
            writer.Write(realObj.AlignWithTarget);
            // The explicit Int32 cast selects BinaryWriter.Write(int), so exactly 4 bytes are
            // written to match ReadInt32.
            writer.Write((Int32)realObj.AttackStartPosition);
            writer.Write(realObj.Offset.X);
            writer.Write(realObj.Offset.Y);
            writer.Write(realObj.Offset.Z);
        }

        public override List<String> GetDependencies(object obj)
        {
            AttackSpawnAction realObj = (AttackSpawnAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(AttackSpawnActionReadWriter).AssemblyQualifiedName);
            // Besides its own read-writer, this type also lists the AttackStartPositionType enum.
            // It is the only entry in this file that adds more than one name.
            dependency.Add(typeof(AttackSpawnAction.AttackStartPositionType).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for PlayAnimationSpawnAction. Its one field, Anim, is stored as a
    /// length-prefixed string through BinaryWriter.
    /// </summary>
    public class PlayAnimationSpawnActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(PlayAnimationSpawnAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 606572758; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new PlayAnimationSpawnAction();
            }

            base.Read(reader, ref obj);

            PlayAnimationSpawnAction realObj = (PlayAnimationSpawnAction)obj;

            // ReadString reads the length prefix and then the characters that
            // BinaryWriter.Write(string) produced.
            realObj.Anim = reader.ReadString();
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            PlayAnimationSpawnAction realObj = (PlayAnimationSpawnAction)obj;

            // BinaryWriter.Write(string) throws on null, so a null Anim is written as an empty
            // string instead. After a round trip, Anim comes back as "" rather than null.
            writer.Write(realObj.Anim == null ? "" : realObj.Anim);
        }

        public override List<String> GetDependencies(object obj)
        {
            PlayAnimationSpawnAction realObj = (PlayAnimationSpawnAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(PlayAnimationSpawnActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for PlayCustomSpawnAnimationSpawnAction. It has no fields beyond the base part.
    /// </summary>
    public class PlayCustomSpawnAnimationSpawnActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(PlayCustomSpawnAnimationSpawnAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 1517072672; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new PlayCustomSpawnAnimationSpawnAction();
            }

            base.Read(reader, ref obj);

            PlayCustomSpawnAnimationSpawnAction realObj = (PlayCustomSpawnAnimationSpawnAction)obj;
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            PlayCustomSpawnAnimationSpawnAction realObj = (PlayCustomSpawnAnimationSpawnAction)obj;
        }

        public override List<String> GetDependencies(object obj)
        {
            PlayCustomSpawnAnimationSpawnAction realObj = (PlayCustomSpawnAnimationSpawnAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(PlayCustomSpawnAnimationSpawnActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for SetAnimationSpeedSpawnAction. It stores one float, Speed, in 4 bytes after
    /// the base part.
    /// </summary>
    public class SetAnimationSpeedSpawnActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(SetAnimationSpeedSpawnAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -232876331; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new SetAnimationSpeedSpawnAction();
            }

            base.Read(reader, ref obj);

            SetAnimationSpeedSpawnAction realObj = (SetAnimationSpeedSpawnAction)obj;

            // Reads the 4-byte float that Write stores right after the base part.
            realObj.Speed = reader.ReadSingle();
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            SetAnimationSpeedSpawnAction realObj = (SetAnimationSpeedSpawnAction)obj;

            writer.Write(realObj.Speed);  // speed
        }

        public override List<String> GetDependencies(object obj)
        {
            SetAnimationSpeedSpawnAction realObj = (SetAnimationSpeedSpawnAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(SetAnimationSpeedSpawnActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for PauseAnimationSpawnAction. It has no fields of its own.
    /// </summary>
    public class PauseAnimationSpawnActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(PauseAnimationSpawnAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1933235305; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new PauseAnimationSpawnAction();
            }

            base.Read(reader, ref obj);

            PauseAnimationSpawnAction realObj = (PauseAnimationSpawnAction)obj;
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            PauseAnimationSpawnAction realObj = (PauseAnimationSpawnAction)obj;
        }

        public override List<String> GetDependencies(object obj)
        {
            PauseAnimationSpawnAction realObj = (PauseAnimationSpawnAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(PauseAnimationSpawnActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for ResumeAnimationSpawnAction. Like the pause read-writer, it adds nothing
    /// after the base part.
    /// </summary>
    public class ResumeAnimationSpawnActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(ResumeAnimationSpawnAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 1490907549; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new ResumeAnimationSpawnAction();
            }

            base.Read(reader, ref obj);

            ResumeAnimationSpawnAction realObj = (ResumeAnimationSpawnAction)obj;
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            ResumeAnimationSpawnAction realObj = (ResumeAnimationSpawnAction)obj;
        }

        public override List<String> GetDependencies(object obj)
        {
            ResumeAnimationSpawnAction realObj = (ResumeAnimationSpawnAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(ResumeAnimationSpawnActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for WaitTimeSpawnAction. It stores one float, Duration, with the same 4-byte
    /// layout as the invulnerability read-writer.
    /// </summary>
    public class WaitTimeSpawnActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(WaitTimeSpawnAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1804057409; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new WaitTimeSpawnAction();
            }

            base.Read(reader, ref obj);

            WaitTimeSpawnAction realObj = (WaitTimeSpawnAction)obj;

            // Consumes the single float that Write emits after the base part.
            realObj.Duration = reader.ReadSingle();
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            WaitTimeSpawnAction realObj = (WaitTimeSpawnAction)obj;

            writer.Write(realObj.Duration);
        }

        public override List<String> GetDependencies(object obj)
        {
            WaitTimeSpawnAction realObj = (WaitTimeSpawnAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(WaitTimeSpawnActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for WaitAnimationSpawnAction. It has no fields beyond the base part.
    /// </summary>
    public class WaitAnimationSpawnActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(WaitAnimationSpawnAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 207750576; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new WaitAnimationSpawnAction();
            }

            base.Read(reader, ref obj);

            WaitAnimationSpawnAction realObj = (WaitAnimationSpawnAction)obj;
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            WaitAnimationSpawnAction realObj = (WaitAnimationSpawnAction)obj;
        }

        public override List<String> GetDependencies(object obj)
        {
            WaitAnimationSpawnAction realObj = (WaitAnimationSpawnAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(WaitAnimationSpawnActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }    

    /// <summary>
    /// Read-writer for SetVisibilitySpawnAction. It stores two one-byte booleans, ApplyToShadow
    /// then IsVisible, for 2 bytes after the base part.
    /// </summary>
    public class SetVisibilitySpawnActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(SetVisibilitySpawnAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 1675586101; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new SetVisibilitySpawnAction();
            }

            base.Read(reader, ref obj);

            SetVisibilitySpawnAction realObj = (SetVisibilitySpawnAction)obj;

            // Both flags are single bytes of the same type, so swapping these two reads without
            // swapping the writes would silently exchange the flags rather than fail.
            realObj.ApplyToShadow = reader.ReadBoolean();
            realObj.IsVisible = reader.ReadBoolean();
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            SetVisibilitySpawnAction realObj = (SetVisibilitySpawnAction)obj;

            // Write order is ApplyToShadow first, then IsVisible, and Read depends on that order.
            writer.Write(realObj.ApplyToShadow);
            writer.Write(realObj.IsVisible);
        }

        public override List<String> GetDependencies(object obj)
        {
            SetVisibilitySpawnAction realObj = (SetVisibilitySpawnAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(SetVisibilitySpawnActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for SetShadowVisibilitySpawnAction. It stores a single one-byte boolean,
    /// IsVisible.
    /// </summary>
    public class SetShadowVisibilitySpawnActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(SetShadowVisibilitySpawnAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 2029549994; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new SetShadowVisibilitySpawnAction();
            }

            base.Read(reader, ref obj);

            SetShadowVisibilitySpawnAction realObj = (SetShadowVisibilitySpawnAction)obj;

            // Reads the one byte that Write stores after the base part.
            realObj.IsVisible = reader.ReadBoolean();
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            SetShadowVisibilitySpawnAction realObj = (SetShadowVisibilitySpawnAction)obj;

            writer.Write(realObj.IsVisible);
        }

        public override List<String> GetDependencies(object obj)
        {
            SetShadowVisibilitySpawnAction realObj = (SetShadowVisibilitySpawnAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(SetShadowVisibilitySpawnActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }

    /// <summary>
    /// Read-writer for FacePlayersSpawnAction. It has no fields of its own, so its payload is just
    /// the base part.
    /// </summary>
    public class FacePlayersSpawnActionReadWriter : SpawnActionReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(FacePlayersSpawnAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -181032240; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new FacePlayersSpawnAction();
            }

            base.Read(reader, ref obj);

            FacePlayersSpawnAction realObj = (FacePlayersSpawnAction)obj;
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            FacePlayersSpawnAction realObj = (FacePlayersSpawnAction)obj;
        }

        public override List<String> GetDependencies(object obj)
        {
            FacePlayersSpawnAction realObj = (FacePlayersSpawnAction)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(FacePlayersSpawnActionReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }
}
