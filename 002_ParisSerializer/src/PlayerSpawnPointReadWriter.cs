/*
 * Serializer for PlayerSpawnPoint that adds no fields of its own: Read and Write only defer to
 * GameObject2dReadWriter. Read creates a PlayerSpawnPoint when given null, so the base fills that
 * subtype. Any future field must be written after base.Write and read after base.Read, in the same
 * position.
 */
namespace ParisSerializer
{
    using Paris.Engine;
    using Paris.Engine.BinaryContent;
    using Paris.Engine.GameObject;
    using System.Collections.Generic;
    using System.IO;

    public class PlayerSpawnPointReadWriter: GameObject2dReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(PlayerSpawnPoint).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -889185078;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new PlayerSpawnPoint();

            base.Read(reader, ref obj);
            PlayerSpawnPoint playerSpawnPoint = (PlayerSpawnPoint)obj;
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            PlayerSpawnPoint playerSpawnPoint = (PlayerSpawnPoint)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            PlayerSpawnPoint playerSpawnPoint = (PlayerSpawnPoint)obj;
            // Base dependencies come first, and this reader's assembly-qualified name is added at
            // the end.
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(PlayerSpawnPointReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

       
    }

}
