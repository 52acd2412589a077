/*
 * Converts an EditorAnnotation to and from a binary stream by adding a colour and a list of text
 * lines after the GameObject2dReadWriter layout. Read and Write both run the base first. The
 * colour follows as four bytes, then a line count, then that many strings.
 */
using System;
using System.Dynamic;
using System.CodeDom;
using System.IO;
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

using Paris;

namespace ParisSerializer
{
    public class EditorAnnotationReadWriter : GameObject2dReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Gameplay.EditorAnnotation).AssemblyQualifiedName;
        }
        public override int VERSION
        { get { return -2129775910; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A new EditorAnnotation is created only when obj is null.
            if (obj == null) { obj = new Paris.Engine.Gameplay.EditorAnnotation(); }
            base.Read(reader, ref obj);
            Paris.Engine.Gameplay.EditorAnnotation EditorAnnotationCast = (Paris.Engine.Gameplay.EditorAnnotation)obj;
            // The colour is four bytes in R, G, B, A order, the same encoding
            // AnimatedGameObjectReadWriter uses.
            byte red, green, blue, alpha;
            red = reader.ReadByte();
            green = reader.ReadByte();
            blue = reader.ReadByte();
            alpha = reader.ReadByte();
            EditorAnnotationCast.Color = new Microsoft.Xna.Framework.Color(red, green, blue, alpha);
            // The line count comes first, and a count of zero or less adds nothing. Text.Add
            // appends, so lines already in a supplied annotation remain in front of the loaded
            // ones.
            int TextCount = reader.ReadInt32();
            for (int i = 0; i < TextCount; ++i)
            {
                string TextI = reader.ReadString();
                EditorAnnotationCast.Text.Add(TextI);
            }
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.Gameplay.EditorAnnotation EditorAnnotationCast = (Paris.Engine.Gameplay.EditorAnnotation)obj;
            writer.Write(EditorAnnotationCast.Color.R);
            writer.Write(EditorAnnotationCast.Color.G);
            writer.Write(EditorAnnotationCast.Color.B);
            writer.Write(EditorAnnotationCast.Color.A);
            // Write emits the count before the lines, so Read knows how many strings follow.
            writer.Write(EditorAnnotationCast.Text.Count);
            for (int i = 0; i < EditorAnnotationCast.Text.Count; ++i)
            {
                // Null lines are written as "", so a list holding null comes back with empty
                // strings in those positions.
                writer.Write((EditorAnnotationCast.Text[i] == null) ? "" : EditorAnnotationCast.Text[i]);
            }
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Gameplay.EditorAnnotation EditorAnnotationCast = (Paris.Engine.Gameplay.EditorAnnotation)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof (EditorAnnotationReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
