/*
 * Serializes an input binding record as a fixed sequence of ten primitive values written after the
 * base BinaryReadWriter data. The stream carries no field names, so Read and Write must list the
 * fields in the same order. Enums go as Int32, Deadzone as a Single and the two flags as Booleans.
 * GetDependencies reports this writer and each enum type the record stores.
 */
using System;

namespace ParisSerializer
{
    public class InputDataReadWriter : Paris.Engine.BinaryContent.BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return (typeof(Paris.Engine.Input.InputData)).AssemblyQualifiedName;
        }

        public override System.Int32 VERSION { get { return -1796927021; } }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            // A null obj gets a fresh InputData, so the base reader and the field reads below have
            // an instance to fill, and the caller receives it through the ref parameter.
            if (obj == null)
            { obj = new Paris.Engine.Input.InputData(); }
            base.Read(reader, ref obj);
            Paris.Engine.Input.InputData elem = (Paris.Engine.Input.InputData)obj;
            // Enum values are read as raw Int32 and cast back without a range check, so an integer
            // outside an enum's defined members is kept as is.
            elem.ComboGroupIndex = (Paris.Engine.Input.InputData.ComboGroup)reader.ReadInt32();
            elem.Deadzone = reader.ReadSingle();
            elem.DefaultAxisLeftJoycon = (Paris.Engine.Input.InputData.GamepadAxis)reader.ReadInt32();
            elem.DefaultAxisRightJoycon = (Paris.Engine.Input.InputData.GamepadAxis)reader.ReadInt32();
            elem.DefaultButtonLeftJoycon = (Paris.Engine.Input.InputData.GamepadButton)reader.ReadInt32();
            elem.DefaultButtonRightJoycon = (Paris.Engine.Input.InputData.GamepadButton)reader.ReadInt32();
            elem.InputID = reader.ReadInt32();
            elem.Smooth = reader.ReadBoolean();
            elem.Source = (Paris.Engine.Input.InputSource)reader.ReadInt32();
            elem.SwapAandB = reader.ReadBoolean();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, System.Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.Input.InputData elem = (Paris.Engine.Input.InputData)obj;
            // This order mirrors Read one for one, and changing a field in only one method shifts
            // every later value. Seven Int32 fields and one Single take four bytes each, and the
            // two Booleans take one byte each, so the fields after the base data take 8 × 4 + 2 ×
            // 1 = 34 bytes.
            writer.Write((Int32)elem.ComboGroupIndex);
            writer.Write(elem.Deadzone);
            writer.Write((Int32)elem.DefaultAxisLeftJoycon);
            writer.Write((Int32)elem.DefaultAxisRightJoycon);
            writer.Write((Int32)elem.DefaultButtonLeftJoycon);
            writer.Write((Int32)elem.DefaultButtonRightJoycon);
            writer.Write(elem.InputID);
            writer.Write(elem.Smooth);
            writer.Write((Int32)elem.Source);
            writer.Write(elem.SwapAandB);
        }

        public override System.Collections.Generic.List<System.String> GetDependencies(System.Object obj)
        {
            Paris.Engine.Input.InputData elem = (Paris.Engine.Input.InputData)obj;
            System.Collections.Generic.List<System.String> deps = base.GetDependencies(obj);
            deps.Add(typeof(ParisSerializer.InputDataReadWriter).AssemblyQualifiedName);
            // Each enum type used in the layout is added after the writer's own name.
            deps.Add((typeof(Paris.Engine.Input.InputData.ComboGroup)).AssemblyQualifiedName);
            deps.Add((typeof(Paris.Engine.Input.InputData.GamepadAxis)).AssemblyQualifiedName);
            deps.Add((typeof(Paris.Engine.Input.InputData.GamepadButton)).AssemblyQualifiedName);
            deps.Add((typeof(Paris.Engine.Input.InputSource)).AssemblyQualifiedName);
            return deps;
        }
    }
}
