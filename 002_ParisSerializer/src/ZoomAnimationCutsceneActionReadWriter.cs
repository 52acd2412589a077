/*
 * Serializes a ZoomAnimationCutsceneAction as the base-class data followed by two floats, Duration
 * and then Zoom. Read and Write share that order. GetDependencies adds this reader-writer's
 * assembly-qualified name to the list built by the base class.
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
    public class ZoomAnimationCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(ZoomAnimationCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -78931935; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new ZoomAnimationCutsceneAction();
            }
            base.Read(reader, ref obj);
            ZoomAnimationCutsceneAction ecsa = (ZoomAnimationCutsceneAction)obj;
            
            // Both fields are four-byte floats, so swapping the order would not fail but would
            // silently exchange them; a Duration of 2 and a Zoom of 1.5 are written as 2 then 1.5,
            // and the first must go to Duration.
            ecsa.Duration = reader.ReadSingle();
            ecsa.Zoom = reader.ReadSingle();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            ZoomAnimationCutsceneAction ecsa = (ZoomAnimationCutsceneAction)obj;

            writer.Write(ecsa.Duration);
            writer.Write(ecsa.Zoom);
        }

        public override List<string> GetDependencies(object obj)
        {
            ZoomAnimationCutsceneAction ecsa = (ZoomAnimationCutsceneAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(ZoomAnimationCutsceneActionReadWriter).AssemblyQualifiedName);

            return rtn;
        }



    }
}
