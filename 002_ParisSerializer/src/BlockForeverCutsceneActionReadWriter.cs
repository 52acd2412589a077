/*
 * Reads and writes a BlockForeverCutsceneAction whose only payload beyond the shared base-class
 * data is one boolean byte holding IsBlocking. GetDependencies adds this reader-writer's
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
    public class BlockForeverCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(BlockForeverCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1781009178; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new BlockForeverCutsceneAction();
            }
            // The base data must be consumed before the IsBlocking byte, because Write emits the
            // base data first.
            base.Read(reader, ref obj);
            BlockForeverCutsceneAction etca = (BlockForeverCutsceneAction)obj;
            
            ((CutsceneAction)etca).IsBlocking = reader.ReadBoolean();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            BlockForeverCutsceneAction etca = (BlockForeverCutsceneAction)obj;
            // The cast to CutsceneAction binds the access to the IsBlocking declared on
            // CutsceneAction rather than to any same-named member of the subclass; Read uses the
            // same cast, so both directions touch one property.
            writer.Write(((CutsceneAction)etca).IsBlocking);
        }

        public override List<string> GetDependencies(object obj)
        {
            BlockForeverCutsceneAction etca = (BlockForeverCutsceneAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(BlockForeverCutsceneActionReadWriter).AssemblyQualifiedName);

            return rtn;
        }



    }
}
