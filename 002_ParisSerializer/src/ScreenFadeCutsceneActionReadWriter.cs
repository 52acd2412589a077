/*
 * Serializes a ScreenFadeCutsceneAction with the same twelve-byte payload as the camera fade
 * reader-writer: after the base-class data come the duration as a float, then the fade colour as
 * bytes R, G, B, A, then the fade type as an Int32. Read fills a supplied instance or a new one,
 * and Write emits the fields in the same order. GetDependencies appends this reader-writer and
 * FadeType to the base list.
 */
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
    public class ScreenFadeCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(ScreenFadeCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1071403626; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new ScreenFadeCutsceneAction();
            }
            base.Read(reader, ref obj);
            ScreenFadeCutsceneAction etca = (ScreenFadeCutsceneAction)obj;
            
            etca.Duration = reader.ReadSingle();
            // Four one-byte channels; for example, opaque black is stored as 0, 0, 0, 255 and
            // rebuilt into an identical Color.
            byte r = reader.ReadByte();
            byte g = reader.ReadByte();
            byte b = reader.ReadByte();
            byte a = reader.ReadByte();
            etca.FadeColor = new Color(r,g,b,a);
            // The enum is read last, matching Write; any Int32 is accepted by the cast, including
            // values with no named FadeType member.
            etca.FadeType = (FadeType)reader.ReadInt32();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            ScreenFadeCutsceneAction etca = (ScreenFadeCutsceneAction)obj;
            writer.Write(etca.Duration);
            writer.Write(etca.FadeColor.R);
            writer.Write(etca.FadeColor.G);
            writer.Write(etca.FadeColor.B);
            writer.Write(etca.FadeColor.A);
            writer.Write((int)etca.FadeType);
        }

        public override List<string> GetDependencies(object obj)
        {
            ScreenFadeCutsceneAction etca = (ScreenFadeCutsceneAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(ScreenFadeCutsceneActionReadWriter).AssemblyQualifiedName);
            rtn.Add(typeof(FadeType).AssemblyQualifiedName);

            return rtn;
        }



    }
}
