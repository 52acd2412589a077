/*
 * Serializes a BugBarricadeTentacle on top of the hazard reader-writer. Base fields come first,
 * then an acceleration vector, an attack timeout, a follow animation ID, a top speed and a target
 * attack delay. The X and Y floats are rebuilt into one Vector2. The animation ID goes through the
 * shared BinaryContentManager, while the other values go straight through the binary reader and
 * writer, in the same order on both sides.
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
    public class BugBarricadeTentacleReadWriter : HazardReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.BugBarricadeTentacle).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 1500773184;
            }
        }

        /// <summary>
        /// Creates the tentacle when obj is null and returns it via ref, so base.Read always
        /// receives an object to fill.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Game.Actor.BugBarricadeTentacle();
            }

            base.Read(reader, ref obj);

            Paris.Game.Actor.BugBarricadeTentacle bugBarricadeTentacle = (Paris.Game.Actor.BugBarricadeTentacle)obj;

            // Acceleration is two floats, X then Y, eight bytes in all. For example, (0.5, -2) is
            // written as 0.5 then -2 and rebuilt as Vector2(0.5, -2).
            float accelerationX = reader.ReadSingle();
            float accelerationY = reader.ReadSingle();
            bugBarricadeTentacle.Acceleration = new Microsoft.Xna.Framework.Vector2(accelerationX, accelerationY);
            bugBarricadeTentacle.AutomaticAttackTimeout = reader.ReadSingle();
            bugBarricadeTentacle.FollowTargetAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            bugBarricadeTentacle.MaxSpeed = reader.ReadSingle();
            bugBarricadeTentacle.TargetAttackDelay = reader.ReadSingle();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            Paris.Game.Actor.BugBarricadeTentacle bugBarricadeTentacle = (Paris.Game.Actor.BugBarricadeTentacle)obj;

            writer.Write(bugBarricadeTentacle.Acceleration.X);
            writer.Write(bugBarricadeTentacle.Acceleration.Y);
            writer.Write(bugBarricadeTentacle.AutomaticAttackTimeout);
            BinaryContentManager.Singleton.Save(writer, bugBarricadeTentacle.FollowTargetAnimation);
            writer.Write(bugBarricadeTentacle.MaxSpeed);
            writer.Write(bugBarricadeTentacle.TargetAttackDelay);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Actor.BugBarricadeTentacle bugBarricadeTentacle = (Paris.Game.Actor.BugBarricadeTentacle)obj;
            List<string> dependencies = base.GetDependencies(obj);
            // Appends this class's assembly-qualified name to the list built by the base.
            dependencies.Add(typeof(BugBarricadeTentacleReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
