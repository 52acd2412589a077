/*
 * Serializes a CosmicCubeBreakable as its breakable base fields plus one ambient sound loop ID,
 * which the shared BinaryContentManager reads and writes. Base fields come first on both sides, so
 * the sound ID sits last in this object's record.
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
    public class CosmicCubeBreakableReadWriter : BreakableReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.CosmicCubeBreakable).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 1948843384;
            }
        }

        /// <summary>
        /// When obj is null, a new cube is created and returned via ref. A non-null obj of another
        /// type cannot pass the cast below.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Game.Actor.CosmicCubeBreakable();
            }

            base.Read(reader, ref obj);

            Paris.Game.Actor.CosmicCubeBreakable cosmicCubeBreakable = (Paris.Game.Actor.CosmicCubeBreakable)obj;

            // The manager's result is cast to SoundID, which throws InvalidCastException if the
            // stream holds another kind of value at this position.
            cosmicCubeBreakable.AmbientSoundLoop = (SoundID)BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            Paris.Game.Actor.CosmicCubeBreakable cosmicCubeBreakable = (Paris.Game.Actor.CosmicCubeBreakable)obj;

            BinaryContentManager.Singleton.Save(writer, cosmicCubeBreakable.AmbientSoundLoop);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Actor.CosmicCubeBreakable cosmicCubeBreakable = (Paris.Game.Actor.CosmicCubeBreakable)obj;
            List<string> dependencies = base.GetDependencies(obj);
            // Appends this class's assembly-qualified name to the base list.
            dependencies.Add(typeof(CosmicCubeBreakableReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
