/*
 * Serializes an InputActionControl as the MenuObject fields from the base reader, then its text
 * and styling settings in a fixed order. Nested values such as the action, the colors and the font
 * go through BinaryContentManager.Singleton as separate records, while numbers, enum-like values
 * and strings are written inline. Read must consume fields in exactly the order Write emits them,
 * which is alphabetical by property name. Adding or moving a field means changing both methods
 * together, and GetDependencies lists the extra types this layout relies on.
 */
namespace ParisSerializer
{
    using Microsoft.Xna.Framework;
    using Paris.Engine;
    using Paris.Engine.BinaryContent;
    using Paris.Engine.Graphics.Font;
    using static Paris.Engine.Graphics.Renderer;
    using Paris.Engine.Localisation;
    using Paris.Engine.Menu;
    using Paris.Engine.Menu.Control;
    using Paris.Engine.Types;
    using System.Collections.Generic;
    using System.IO;

    public class InputActionControlReadWriter: MenuObjectReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(InputActionControl).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -352755612;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new InputActionControl();

            base.Read(reader, ref obj);
            InputActionControl inputActionControl = (InputActionControl)obj;
            // Nested objects are read back through the shared content manager and cast, and each
            // cast assumes the record at this position was saved from the matching property in
            // Write.
            inputActionControl.Action = (ActionIDProperty)BinaryContentManager.Singleton.Read(reader);
            // Alignement and Case are stored as their Int32 values, so old data loads by number
            // and not by name.
            inputActionControl.Alignement = (Alignment)reader.ReadInt32();
            inputActionControl.Case = (TextCase)reader.ReadInt32();
            inputActionControl.DropShadowColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            // DropShadowOffset is stored as two floats, X then Y, matching the order in Write.
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            inputActionControl.DropShadowOffset = new Vector2(x, y);
            inputActionControl.DropShadowOutlineColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            inputActionControl.LineBreakSize = reader.ReadInt32();
            inputActionControl.OutlineColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            // OverrideString reads back as an empty string when Write saw null.
            inputActionControl.OverrideString = reader.ReadString();
            // Only the LocID's ID string is stored, and a new LocID is built from it here.
            inputActionControl.Text = new LocID(reader.ReadString());
            inputActionControl.TextColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            inputActionControl.TextFont = (FontID)BinaryContentManager.Singleton.Read(reader);
            inputActionControl.TextGradientColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            InputActionControl inputActionControl = (InputActionControl)obj;
            BinaryContentManager.Singleton.Save(writer, inputActionControl.Action, null);
            writer.Write((int)inputActionControl.Alignement);
            writer.Write((int)inputActionControl.Case);
            BinaryContentManager.Singleton.Save(writer, inputActionControl.DropShadowColor, null);
            writer.Write(inputActionControl.DropShadowOffset.X);
            writer.Write(inputActionControl.DropShadowOffset.Y);
            BinaryContentManager.Singleton.Save(writer, inputActionControl.DropShadowOutlineColor, null);
            writer.Write(inputActionControl.LineBreakSize);
            BinaryContentManager.Singleton.Save(writer, inputActionControl.OutlineColor, null);
            writer.Write((inputActionControl.OverrideString == null)?string.Empty:inputActionControl.OverrideString);
            writer.Write(((CollectionID<string>)inputActionControl.Text).ID);
            BinaryContentManager.Singleton.Save(writer, inputActionControl.TextColor, null);
            BinaryContentManager.Singleton.Save(writer, inputActionControl.TextFont, null);
            BinaryContentManager.Singleton.Save(writer, inputActionControl.TextGradientColor, null);
        }

        public override List<string> GetDependencies(object obj)
        {
            InputActionControl inputActionControl = (InputActionControl)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(InputActionControlReadWriter).AssemblyQualifiedName);
            // The two types whose values are stored as raw Int32 are listed alongside this reader.
            dependencies.Add(typeof(Alignment).AssemblyQualifiedName);
            dependencies.Add(typeof(TextCase).AssemblyQualifiedName);
            return dependencies;
        }

       
    }

}
