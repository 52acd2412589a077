/*
 * Serializes a CameraFadeCutsceneAction after the base-class data. The layout is the duration as a
 * float, the fade colour as four single bytes in R, G, B, A order, and the fade type as an Int32:
 * twelve bytes in all. Read rebuilds the Color from the four bytes, and Write takes them from the
 * Color's channel properties. GetDependencies adds this reader-writer and the FadeType enum to the
 * base list.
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
    public class CameraFadeCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(CameraFadeCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1071403626; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new CameraFadeCutsceneAction();
            }
            base.Read(reader, ref obj);
            CameraFadeCutsceneAction etca = (CameraFadeCutsceneAction)obj;
            
            etca.Duration = reader.ReadSingle();
            // Each channel is one byte, so a colour such as (255, 128, 0, 255) takes exactly four
            // bytes and round-trips without loss.
            byte r = reader.ReadByte();
            byte g = reader.ReadByte();
            byte b = reader.ReadByte();
            byte a = reader.ReadByte();
            etca.FadeColor = new Color(r,g,b,a);
            // Any Int32 casts to FadeType without a check, so a value with no named member is kept
            // as is rather than rejected.
            etca.FadeType = (FadeType)reader.ReadInt32();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            CameraFadeCutsceneAction etca = (CameraFadeCutsceneAction)obj;
            writer.Write(etca.Duration);
            writer.Write(etca.FadeColor.R);
            writer.Write(etca.FadeColor.G);
            writer.Write(etca.FadeColor.B);
            writer.Write(etca.FadeColor.A);
            writer.Write((int)etca.FadeType);
        }

        public override List<string> GetDependencies(object obj)
        {
            CameraFadeCutsceneAction etca = (CameraFadeCutsceneAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(CameraFadeCutsceneActionReadWriter).AssemblyQualifiedName);
            rtn.Add(typeof(FadeType).AssemblyQualifiedName);

            return rtn;
        }



    }
}
