/*
 * Ties the GlobalSettings data type to the binary read/write pipeline without adding fields of its
 * own. Read and Write pass straight to BinaryReadWriter, and GetDependencies appends this class's
 * assembly-qualified name to the base list. MenuSettingsReadWriter derives from this class, so its
 * base calls run through here.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class GlobalSettingsReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Data.GlobalSettings).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return 1921650588;
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            // When called from MenuSettingsReadWriter.Read, obj already holds an instance here,
            // because that override creates one before calling base.
            base.Read(reader, ref obj);
            Paris.Engine.Data.GlobalSettings realObj = (Paris.Engine.Data.GlobalSettings)obj;
        }
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.Data.GlobalSettings realObj = (Paris.Engine.Data.GlobalSettings)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Data.GlobalSettings realObj = (Paris.Engine.Data.GlobalSettings)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(GlobalSettingsReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
