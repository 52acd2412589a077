/*
 * Registers SkiffDropperPilot with the enemy serialization layer without adding any fields. Read
 * and Write only run the base logic, so the pilot's stored record is laid out exactly like the
 * enemy base record. What this class adds is the linked type name, creation of a pilot when
 * reading into null, and its own entry in the dependency list.
 */
using Paris;
using Paris.Game.Actor;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Scene;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Attacks;
using Paris.Game.Data;
using System.Collections.Generic;
using System.IO;

namespace ParisSerializer
{
    public class SkiffDropperPilotReadWriter : EnemyReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.SkiffDropperPilot).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 1728368457;
            }
        }

        /// <summary>
        /// The new pilot is created before base.Read, so the caller gets a SkiffDropperPilot back
        /// through ref when obj was null.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Game.Actor.SkiffDropperPilot();
            }

            base.Read(reader, ref obj);

            Paris.Game.Actor.SkiffDropperPilot skiffDropperPilot = (Paris.Game.Actor.SkiffDropperPilot)obj;
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            Paris.Game.Actor.SkiffDropperPilot skiffDropperPilot = (Paris.Game.Actor.SkiffDropperPilot)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Actor.SkiffDropperPilot skiffDropperPilot = (Paris.Game.Actor.SkiffDropperPilot)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(SkiffDropperPilotReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
