/*
 * Serializes a SetTextCutsceneAction as the base-class data followed by the duration as a float
 * and the text's localisation key as a string. Write stores only TextID.ID, and Read wraps the
 * string it reads back in a new LocID, so the format carries just that ID string.
 */
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Engine.Localisation;
using Paris.Engine.Cutscenes;

namespace ParisSerializer
{
    public class SetTextCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(SetTextCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 934210998; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new SetTextCutsceneAction();
            }
            base.Read(reader, ref obj);
            SetTextCutsceneAction stca = (SetTextCutsceneAction)obj;
            
            stca.Duration = reader.ReadSingle();
            // The string's length prefix follows the four duration bytes, so Duration must be read
            // first, as Write emits it.
            stca.TextID = new LocID(reader.ReadString());
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            SetTextCutsceneAction stca = (SetTextCutsceneAction)obj;
            writer.Write(stca.Duration);
            writer.Write(stca.TextID.ID);
        }

        public override List<string> GetDependencies(object obj)
        {
            SetTextCutsceneAction stca = (SetTextCutsceneAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(SetTextCutsceneActionReadWriter).AssemblyQualifiedName);

            return rtn;
        }



    }
}
