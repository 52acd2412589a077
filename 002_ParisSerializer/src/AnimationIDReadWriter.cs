namespace ParisSerializer
{
    using Paris.Engine.Graphics.Animations;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Handles animation IDs; every byte it reads and writes comes from the animation collection
    /// ID base, adding no fields of its own.
    /// </summary>
    public class AnimationIDReadWriter : BaseAnimationCollectionIDReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(AnimationID).AssemblyQualifiedName;
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new AnimationID();
            }
            base.Read(reader, ref obj);
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(AnimationIDReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
