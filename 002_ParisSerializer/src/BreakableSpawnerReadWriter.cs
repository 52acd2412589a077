/*
 * Serializes a BreakableSpawner by writing the breakable base fields first and then the spawner
 * settings. These are a delay range, an initial delay, a cap on active spawns, two flags, and an
 * animation ID and a group ID stored through the shared BinaryContentManager. Read rebuilds the
 * same fields in the same order, on either an existing object or a newly created one.
 */
using Paris;
using Paris.Game.Actor;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Scene;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Attacks;
using Paris.Game.Camera;
using Paris.Game.Data;
using Paris.Engine.Audio;
using Paris.Engine.Input;
using Paris.Engine.Types;
using Paris.Engine.Graphics;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.IO;

namespace ParisSerializer
{
    public class BreakableSpawnerReadWriter : BreakableReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.BreakableSpawner).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 762104562;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Game.Actor.BreakableSpawner();
            }

            base.Read(reader, ref obj);

            Paris.Game.Actor.BreakableSpawner breakableSpawner = (Paris.Game.Actor.BreakableSpawner)obj;

            // The delay range is stored as Min then Max in two floats. For example, Min 1.5 and
            // Max 3 are written in that order and rebuilt as Range(1.5, 3).
            float delayMin = reader.ReadSingle();
            float delayMax = reader.ReadSingle();
            breakableSpawner.DelayBetweenSpawns = new Paris.Engine.Types.Range(delayMin, delayMax);
            // Between the range and the IDs come 4 + 4 + 1 + 1 = 10 bytes: a float, an int and two
            // one-byte booleans, in the order Write emits them.
            breakableSpawner.InitialSpawnDelay = reader.ReadSingle();
            breakableSpawner.MaxActiveSpawns = reader.ReadInt32();
            breakableSpawner.NeedsToBeFullyVisibleOnScreen = reader.ReadBoolean();
            breakableSpawner.SpawnAllOnce = reader.ReadBoolean();
            // Both IDs are read through the manager and cast, so a stream that is out of step
            // makes the cast throw InvalidCastException.
            breakableSpawner.SpawnedAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            breakableSpawner.SpawnGroup = (GroupID)BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            Paris.Game.Actor.BreakableSpawner breakableSpawner = (Paris.Game.Actor.BreakableSpawner)obj;

            writer.Write(breakableSpawner.DelayBetweenSpawns.Min);
            writer.Write(breakableSpawner.DelayBetweenSpawns.Max);
            writer.Write(breakableSpawner.InitialSpawnDelay);
            writer.Write(breakableSpawner.MaxActiveSpawns);
            writer.Write(breakableSpawner.NeedsToBeFullyVisibleOnScreen);
            writer.Write(breakableSpawner.SpawnAllOnce);
            BinaryContentManager.Singleton.Save(writer, breakableSpawner.SpawnedAnim);
            BinaryContentManager.Singleton.Save(writer, breakableSpawner.SpawnGroup);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Actor.BreakableSpawner breakableSpawner = (Paris.Game.Actor.BreakableSpawner)obj;
            List<string> dependencies = base.GetDependencies(obj);
            // Adds this reader-writer's own assembly-qualified name after the base entries.
            dependencies.Add(typeof(BreakableSpawnerReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
