/*
 * Serializes an EasingTranslationAction after the base-class data. The fields are the duration as
 * a float, then easing direction and easing type as Int32 values, the target position as three
 * floats, and the target cast ID as a string. Write turns the Guid into its text form and Read
 * parses that text back with the Guid constructor, so the ID travels as a length-prefixed string
 * rather than as 16 raw bytes. GetDependencies adds this reader-writer and both easing enum types
 * to the base list.
 */
using System;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Engine.Localisation;
using Paris.Engine.Cutscenes;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ParisSerializer
{
    public class EasingTranslationActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(EasingTranslationAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1421561607; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new EasingTranslationAction();
            }
            base.Read(reader, ref obj);
            EasingTranslationAction ecsa = (EasingTranslationAction)obj;
            
            ecsa.Duration = reader.ReadSingle();
            ecsa.EaseDirection = (EasingDirection)reader.ReadInt32();
            ecsa.EaseType = (EasingType)reader.ReadInt32();
            // Target is stored component by component, X then Y then Z; a Vector3 of (1, 2, 3)
            // becomes three consecutive four-byte floats.
            float tx = reader.ReadSingle();
            float ty = reader.ReadSingle();
            float tz = reader.ReadSingle();
            ecsa.Target = new Vector3(tx,ty,tz);
            // The Guid constructor throws FormatException when the string is not a valid GUID, so
            // a damaged or misaligned stream fails here instead of yielding a wrong ID.
            ecsa.TargetCastID = new Guid(reader.ReadString());
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            EasingTranslationAction ecsa = (EasingTranslationAction)obj;

            writer.Write(ecsa.Duration);
            writer.Write((int)ecsa.EaseDirection);
            writer.Write((int)ecsa.EaseType);
            writer.Write(ecsa.Target.X);
            writer.Write(ecsa.Target.Y);
            writer.Write(ecsa.Target.Z);
            // ToString gives the 36-character hyphenated form, which new Guid(string) on the read
            // side parses back to the same value.
            writer.Write(ecsa.TargetCastID.ToString());
        }

        public override List<string> GetDependencies(object obj)
        {
            EasingTranslationAction ecsa = (EasingTranslationAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(EasingTranslationActionReadWriter).AssemblyQualifiedName);
            rtn.Add(typeof(EasingDirection).AssemblyQualifiedName);
            rtn.Add(typeof(EasingType).AssemblyQualifiedName);

            return rtn;
        }



    }
}
