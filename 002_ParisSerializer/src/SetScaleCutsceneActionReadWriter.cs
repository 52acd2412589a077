/*
 * Reads and writes a SetScaleCutsceneAction as the base-class data followed by a single four-byte
 * float holding Scale. Read fills a supplied instance, or a new one when given null, after the
 * base class has consumed its share of the stream. GetDependencies adds this reader-writer's name
 * to the base list.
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
    public class SetScaleCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(SetScaleCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -901726803; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new SetScaleCutsceneAction();
            }
            base.Read(reader, ref obj);
            SetScaleCutsceneAction csa = (SetScaleCutsceneAction)obj;
            
            // No range check is applied, so zero, negative or NaN scales round-trip unchanged.
            csa.Scale = reader.ReadSingle();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            SetScaleCutsceneAction scsa = (SetScaleCutsceneAction)obj;
            writer.Write(scsa.Scale);
            
        }

        public override List<string> GetDependencies(object obj)
        {
            SetScaleCutsceneAction scsa = (SetScaleCutsceneAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(SetScaleCutsceneActionReadWriter).AssemblyQualifiedName);

            return rtn;
        }



    }
}
