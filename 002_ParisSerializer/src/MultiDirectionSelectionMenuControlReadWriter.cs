/*
 * Registers a serializer for MultiDirectionSelectionMenuControl that stores nothing beyond what
 * MenuObjectReadWriter writes, so the type's record is exactly its base record. Read creates the
 * object when given null, so the base fills an instance of this type and returns it to the caller.
 */
namespace ParisSerializer
{
    using Paris.Engine;
    using Paris.Engine.BinaryContent;
    using Paris.Engine.Menu;
    using Paris.Engine.Menu.Control;
    using System.Collections.Generic;
    using System.IO;

    public class MultiDirectionSelectionMenuControlReadWriter: MenuObjectReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(MultiDirectionSelectionMenuControl).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 645253789;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new MultiDirectionSelectionMenuControl();

            // Any field added later must be read here after base.Read, at the same point where
            // Write emits it after base.Write.
            base.Read(reader, ref obj);
            MultiDirectionSelectionMenuControl multiDirectionSelectionMenuControl = (MultiDirectionSelectionMenuControl)obj;
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            MultiDirectionSelectionMenuControl multiDirectionSelectionMenuControl = (MultiDirectionSelectionMenuControl)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            MultiDirectionSelectionMenuControl multiDirectionSelectionMenuControl = (MultiDirectionSelectionMenuControl)obj;
            // This reader adds one entry, its own type name, on top of the list returned by the
            // base.
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(MultiDirectionSelectionMenuControlReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

       
    }

}
