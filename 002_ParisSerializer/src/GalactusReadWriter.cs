/*
 * Ties the Galactus actor to the animated game object serialization while storing nothing beyond
 * what the base stores. Read and Write hand off entirely to the base, after creating the object
 * when needed. What this class adds is naming Galactus as the linked class, creating a Galactus
 * when reading into null, and adding its own type name to the dependencies.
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
    public class GalactusReadWriter : BasicAnimatedGameObjectReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.Galactus).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 1917712857;
            }
        }

        /// <summary>
        /// Creating the Galactus here, before base.Read, is what makes the returned obj a Galactus
        /// when the caller passes null.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Game.Actor.Galactus();
            }

            base.Read(reader, ref obj);

            Paris.Game.Actor.Galactus galactus = (Paris.Game.Actor.Galactus)obj;
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            Paris.Game.Actor.Galactus galactus = (Paris.Game.Actor.Galactus)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Actor.Galactus galactus = (Paris.Game.Actor.Galactus)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(GalactusReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
