/*
 * Reads and writes a WaitCutsceneTimeCutsceneAction as the base-class data followed by one
 * four-byte float, CutsceneTime. Read fills a supplied instance, or a new one when obj is null,
 * after the base class has consumed its part. Write emits the base data and then the float.
 * GetDependencies adds this reader-writer's assembly-qualified name to the base list.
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
    public class WaitCutsceneTimeCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(WaitCutsceneTimeCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 443285007; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new WaitCutsceneTimeCutsceneAction();
            }
            base.Read(reader, ref obj);
            WaitCutsceneTimeCutsceneAction etca = (WaitCutsceneTimeCutsceneAction)obj;
            
            // Stored as a plain float with no range check, so a time of 0 or a negative value
            // comes back exactly as written.
            etca.CutsceneTime = reader.ReadSingle();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            WaitCutsceneTimeCutsceneAction etca = (WaitCutsceneTimeCutsceneAction)obj;
            writer.Write(etca.CutsceneTime);
        }

        public override List<string> GetDependencies(object obj)
        {
            WaitCutsceneTimeCutsceneAction etca = (WaitCutsceneTimeCutsceneAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(WaitCutsceneTimeCutsceneActionReadWriter).AssemblyQualifiedName);

            return rtn;
        }



    }
}
