/*
 * Serializes an AlphaFadeCutsceneAction to and from a binary stream on top of the shared
 * CutsceneActionReadWriter layout. Read and Write both let the base class handle its part of the
 * stream first. They then handle two fields in the same order: the fade type as a 32-bit integer
 * and the duration as a 32-bit float. GetDependencies extends the base list with this
 * reader-writer and the FadeType enum.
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
    public class AlphaFadeCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(AlphaFadeCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -34572560; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            // A caller may pass an existing instance to fill in; only a null reference gets a new
            // object, so base.Read and the fields below always populate the same object.
            if (obj == null)
            {
                obj = new AlphaFadeCutsceneAction();
            }
            base.Read(reader, ref obj);
            AlphaFadeCutsceneAction scsa = (AlphaFadeCutsceneAction)obj;
            
            // The order must mirror Write: the enum as Int32 first, then Duration as Single;
            // swapping them would read the float's bits as the fade type.
            scsa.AlphaFadeType = (FadeType)reader.ReadInt32();
            scsa.Duration = reader.ReadSingle();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            AlphaFadeCutsceneAction scsa = (AlphaFadeCutsceneAction)obj;

            writer.Write((int)scsa.AlphaFadeType);
            writer.Write(scsa.Duration);
        }

        public override List<string> GetDependencies(object obj)
        {
            AlphaFadeCutsceneAction scsa = (AlphaFadeCutsceneAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(AlphaFadeCutsceneActionReadWriter).AssemblyQualifiedName);
            rtn.Add(typeof(FadeType).AssemblyQualifiedName);

            return rtn;
        }



    }
}
