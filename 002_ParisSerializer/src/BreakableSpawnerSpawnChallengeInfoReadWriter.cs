/*
 * Reads and writes a BreakableSpawnerSpawnChallengeInfo, which stores no fields of its own here:
 * its binary form is exactly what ChallengeInfoReadWriter reads and writes. The subclass only
 * supplies the concrete type to allocate, its linked type name and its own entry in the dependency
 * list.
 */
using Paris.Game.System.Challenges;
using Paris.Engine.BinaryContent;
using System.IO;
using Paris.Engine.Data;
using Paris.Engine.Localisation;
using System.Collections.Generic;
using Paris.Game.Data;
namespace ParisSerializer
{
    public class BreakableSpawnerSpawnChallengeInfoReadWriter : ChallengeInfoReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.System.Challenges.BreakableSpawnerSpawnChallengeInfo).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 615277429; }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                // ChallengeInfoReadWriter.Read has no null check of its own, so the concrete
                // instance has to exist before it runs.
                obj = new Paris.Game.System.Challenges.BreakableSpawnerSpawnChallengeInfo();
            }
            
            base.Read(reader, ref obj);


            var casted = (Paris.Game.System.Challenges.BreakableSpawnerSpawnChallengeInfo)obj;
        }

        public override void Write (BinaryWriter writer, object obj,bool writeType)
        {
            base.Write(writer, obj, writeType);

            var casted = (Paris.Game.System.Challenges.BreakableSpawnerSpawnChallengeInfo)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            var casted = (Paris.Game.System.Challenges.BreakableSpawnerSpawnChallengeInfo)obj;
            List<string> temp = base.GetDependencies(obj);
            // This entry is appended after the base entries, so the list ends with the most
            // derived read-writer.
            temp.Add(typeof(BreakableSpawnerSpawnChallengeInfoReadWriter).AssemblyQualifiedName);
            return temp;
        }
    }
}
