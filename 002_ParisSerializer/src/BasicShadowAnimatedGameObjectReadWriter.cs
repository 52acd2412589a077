/*
 * Reads and writes a BasicShadowAnimatedGameObject as its animated-object base fields followed by
 * four shadow settings. These are a blob animation ID handled by the shared BinaryContentManager,
 * the detection zone as four ints, an enabled flag and a floor height override. Read and Write
 * call their base first and then keep the same field order, since the stream holds no names and a
 * mismatch would misread every later value.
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
    public class BasicShadowAnimatedGameObjectReadWriter : BasicAnimatedGameObjectReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.BasicShadowAnimatedGameObject).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -336988061;
            }
        }

        /// <summary>
        /// A null obj is replaced with a new instance, returned through ref, before the base fills
        /// in the inherited part.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Game.Actor.BasicShadowAnimatedGameObject();
            }

            base.Read(reader, ref obj);

            Paris.Game.Actor.BasicShadowAnimatedGameObject basicShadowAnimatedGameObject = (Paris.Game.Actor.BasicShadowAnimatedGameObject)obj;

            basicShadowAnimatedGameObject.BlobAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            // The zone is stored as X, Y, Width, Height in four ints, 16 bytes in all. For
            // example, a zone written as -8, 0, 16, 4 comes back as Rectangle(-8, 0, 16, 4).
            int zoneX = reader.ReadInt32();
            int zoneY = reader.ReadInt32();
            int zoneWidth = reader.ReadInt32();
            int zoneHeight = reader.ReadInt32();
            basicShadowAnimatedGameObject.ShadowDetectionZone = new Microsoft.Xna.Framework.Rectangle(zoneX, zoneY, zoneWidth, zoneHeight);
            // The flag is one byte, read with ReadBoolean to match writer.Write(bool); the float
            // after it takes four bytes.
            basicShadowAnimatedGameObject.ShadowEnabled = reader.ReadBoolean();
            basicShadowAnimatedGameObject.ShadowFloorHeightOverride = reader.ReadSingle();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Inherited fields go out first so they sit ahead of the shadow fields, as Read
            // expects.
            base.Write(writer, obj, writeType);

            Paris.Game.Actor.BasicShadowAnimatedGameObject basicShadowAnimatedGameObject = (Paris.Game.Actor.BasicShadowAnimatedGameObject)obj;

            BinaryContentManager.Singleton.Save(writer, basicShadowAnimatedGameObject.BlobAnimation);
            writer.Write(basicShadowAnimatedGameObject.ShadowDetectionZone.X);
            writer.Write(basicShadowAnimatedGameObject.ShadowDetectionZone.Y);
            writer.Write(basicShadowAnimatedGameObject.ShadowDetectionZone.Width);
            writer.Write(basicShadowAnimatedGameObject.ShadowDetectionZone.Height);
            writer.Write(basicShadowAnimatedGameObject.ShadowEnabled);
            writer.Write(basicShadowAnimatedGameObject.ShadowFloorHeightOverride);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Actor.BasicShadowAnimatedGameObject basicShadowAnimatedGameObject = (Paris.Game.Actor.BasicShadowAnimatedGameObject)obj;
            List<string> dependencies = base.GetDependencies(obj);
            // Appends this reader-writer's assembly-qualified name to the base list.
            dependencies.Add(typeof(BasicShadowAnimatedGameObjectReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
