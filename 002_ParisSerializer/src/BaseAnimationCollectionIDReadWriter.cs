/*
 * Reads and writes the string ID of a BaseAnimationCollectionID after whatever
 * CollectionIDStringReadWriter stores, using BinaryWriter's length-prefixed string format. Derived
 * readers such as AnimationTextureIDReadWriter pass in an object they have already created, so the
 * null check in Read only fires when this type is read directly.
 */
namespace ParisSerializer
{
    using Paris.Engine;
    using Paris.Engine.BinaryContent;
    using Paris.Engine.Graphics.Animations;
    using System.Collections.Generic;
    using System.IO;

    public class BaseAnimationCollectionIDReadWriter: CollectionIDStringReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(BaseAnimationCollectionID).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1345427714;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new BaseAnimationCollectionID();

            // The base chain is read first because Write also calls base.Write first, so the ID
            // string follows the base bytes in the stream.
            base.Read(reader, ref obj);
            BaseAnimationCollectionID baseAnimationCollectionID = (BaseAnimationCollectionID)obj;
            ((CollectionID<string>)baseAnimationCollectionID).ID = reader.ReadString();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            BaseAnimationCollectionID baseAnimationCollectionID = (BaseAnimationCollectionID)obj;
            // A null ID is written as an empty string, so after a round trip the ID comes back as
            // "" rather than null.
            writer.Write((((CollectionID<string>)baseAnimationCollectionID).ID == null)?string.Empty:((CollectionID<string>)baseAnimationCollectionID).ID);
        }

        public override List<string> GetDependencies(object obj)
        {
            BaseAnimationCollectionID baseAnimationCollectionID = (BaseAnimationCollectionID)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(BaseAnimationCollectionIDReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

       
    }

}
