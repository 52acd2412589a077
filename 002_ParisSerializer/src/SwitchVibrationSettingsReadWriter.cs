/*
 * Serializes vibration settings as a count followed by that many strings, written after the base
 * writer's data. Write and Read walk the Vibrations list in the same order, so each entry keeps
 * its position through a round trip. GetDependencies adds only this writer's name to the base
 * list.
 */
using System;

namespace ParisSerializer
{
    public class SwitchVibrationSettingsReadWriter : Paris.Engine.BinaryContent.BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return (typeof(Paris.Engine.Input.SwitchVibrationSettings)).AssemblyQualifiedName;
        }

        public override System.Int32 VERSION { get { return -314021356; } }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            { obj = new Paris.Engine.Input.SwitchVibrationSettings(); }
            base.Read(reader, ref obj);
            Paris.Engine.Input.SwitchVibrationSettings elem = (Paris.Engine.Input.SwitchVibrationSettings)obj;
            // A count of zero leaves the list untouched. Otherwise each string read is appended to
            // the existing list and nothing already in it is replaced.
            Int32 vibrationsLength = reader.ReadInt32();
            for (Int32 a1 = 0; a1 < vibrationsLength; a1++)
            {
                System.String vibration = reader.ReadString();

                elem.Vibrations.Add(vibration);
            }
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, System.Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.Input.SwitchVibrationSettings elem = (Paris.Engine.Input.SwitchVibrationSettings)obj;
            // The count is the list's Count at write time. With two entries, the stream holds the
            // Int32 2 followed by two length-prefixed strings.
            writer.Write(elem.Vibrations.Count);
            for (Int32 a0 = 0; a0 < elem.Vibrations.Count; a0++)
            {
                // Null entries are written as empty strings, because BinaryWriter.Write(string)
                // throws on null. A list holding null therefore reads back with an empty string in
                // that slot.
                writer.Write(elem.Vibrations[a0] == null ? "" : elem.Vibrations[a0]);
            }
        }

        public override System.Collections.Generic.List<System.String> GetDependencies(System.Object obj)
        {
            Paris.Engine.Input.SwitchVibrationSettings elem = (Paris.Engine.Input.SwitchVibrationSettings)obj;
            System.Collections.Generic.List<System.String> deps = base.GetDependencies(obj);
            deps.Add(typeof(ParisSerializer.SwitchVibrationSettingsReadWriter).AssemblyQualifiedName);
            return deps;
        }
    }
}
