/*
 * Round-trips a ChangeBackgroundColorCutsceneAction whose payload after the base-class data is the
 * background colour as four bytes. Read creates the action when given null and lets the base class
 * consume its part. It then reads R, G, B and A and builds a Color, while Write emits the same
 * channels in the same order. GetDependencies appends only this reader-writer's assembly-qualified
 * name to the base list.
 */
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Engine.Localisation;
using Paris.Engine.Cutscenes;
using Paris.Engine.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ParisSerializer
{
    public class ChangeBackgroundColorCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(ChangeBackgroundColorCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -214016754; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new ChangeBackgroundColorCutsceneAction();
            }
            base.Read(reader, ref obj);
            ChangeBackgroundColorCutsceneAction etca = (ChangeBackgroundColorCutsceneAction)obj;
            
            // The channel order must match Write; reading the bytes in another order would not
            // fail, it would silently swap colour channels.
            byte r = reader.ReadByte();
            byte g = reader.ReadByte();
            byte b = reader.ReadByte();
            byte a = reader.ReadByte();
            etca.BackgroundColor = new Color(r,g,b,a);
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            ChangeBackgroundColorCutsceneAction etca = (ChangeBackgroundColorCutsceneAction)obj;
            writer.Write(etca.BackgroundColor.R);
            writer.Write(etca.BackgroundColor.G);
            writer.Write(etca.BackgroundColor.B);
            writer.Write(etca.BackgroundColor.A);
        }

        public override List<string> GetDependencies(object obj)
        {
            // The cast throws InvalidCastException when obj is of another type, before the base
            // list is built.
            ChangeBackgroundColorCutsceneAction etca = (ChangeBackgroundColorCutsceneAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(ChangeBackgroundColorCutsceneActionReadWriter).AssemblyQualifiedName);

            return rtn;
        }



    }
}
