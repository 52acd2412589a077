/*
 * Serializer for ReloadableTexture that stores only what ParisObjectReadWriter writes, so the
 * class adds no bytes to the stream. Read still creates a ReloadableTexture when passed null, so
 * the base fills an object of this type, and GetDependencies adds this reader's name to the base
 * list.
 */
namespace ParisSerializer
{
    using Paris.Engine;
    using Paris.Engine.BinaryContent;
    using Paris.Engine.Graphics;
    using System.Collections.Generic;
    using System.IO;

    public class ReloadableTextureReadWriter: ParisObjectReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(ReloadableTexture).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -804042973;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new ReloadableTexture();

            // Any field added later must be read here after base.Read, matching the point where
            // Write emits it after base.Write.
            base.Read(reader, ref obj);
            ReloadableTexture reloadableTexture = (ReloadableTexture)obj;
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            ReloadableTexture reloadableTexture = (ReloadableTexture)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            ReloadableTexture reloadableTexture = (ReloadableTexture)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ReloadableTextureReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

       
    }

}
