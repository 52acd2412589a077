/*
 * Links the EnemySkiffEgg actor to the enemy spawner serialization without adding fields of its
 * own. Read and Write only hand off to the base, so an egg's record has the same layout as the
 * base record. The class still reports its own linked type and adds its own name to the dependency
 * list.
 */
using Paris;
using Paris.Game.Actor;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Scene;
using Paris.Game.Data;
using System.Collections.Generic;
using System.IO;

namespace ParisSerializer
{
    public class EnemySkiffEggReadWriter : EnemySpawnerReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.EnemySkiffEgg).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 792645069;
            }
        }

        /// <summary>
        /// A null obj becomes a new EnemySkiffEgg before the base reads into it, and the caller
        /// receives that egg through ref.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                obj = new Paris.Game.Actor.EnemySkiffEgg();
            }

            base.Read(reader, ref obj);

            Paris.Game.Actor.EnemySkiffEgg enemySkiffEgg = (Paris.Game.Actor.EnemySkiffEgg)obj;

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            Paris.Game.Actor.EnemySkiffEgg enemySkiffEgg = (Paris.Game.Actor.EnemySkiffEgg)obj;

        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Actor.EnemySkiffEgg enemySkiffEgg = (Paris.Game.Actor.EnemySkiffEgg)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(EnemySkiffEggReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
