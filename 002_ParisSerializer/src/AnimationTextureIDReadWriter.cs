/*
 * Serializes AnimationTextureID values by handing all the work to
 * BaseAnimationCollectionIDReadWriter and adding no fields of its own. Read creates the object
 * when the caller passes null, so the base class fills the derived instance.
 */
namespace ParisSerializer
{
    using Paris.Engine;
    using Paris.Engine.BinaryContent;
    using Paris.Engine.Graphics.Animations;
    using System.Collections.Generic;
    using System.IO;

    public class AnimationTextureIDReadWriter: BaseAnimationCollectionIDReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(AnimationTextureID).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 3413985;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // Creating the subtype here before calling base.Read matters, because the base would
            // otherwise allocate a plain BaseAnimationCollectionID and the cast below would throw.
            if (obj == null)
                obj = new AnimationTextureID();

            base.Read(reader, ref obj);
            AnimationTextureID animationTextureID = (AnimationTextureID)obj;
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            AnimationTextureID animationTextureID = (AnimationTextureID)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            AnimationTextureID animationTextureID = (AnimationTextureID)obj;
            // The list built by the base chain comes first, and this reader's own type name is
            // appended last.
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(AnimationTextureIDReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

       
    }

}
