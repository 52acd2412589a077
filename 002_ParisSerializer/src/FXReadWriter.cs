/*
 * Converts an FX to and from a binary stream by adding effect fields after the
 * AnimatedGameObjectReadWriter layout. An FX record is therefore the GameObject2d fields, then the
 * animated-object fields, then the fields here. The two animation IDs are nested records handled
 * by BinaryContentManager.Singleton. The other values are written directly.
 */
using System;
using System.Dynamic;
using System.CodeDom;
using System.IO;
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

using Paris;

namespace ParisSerializer
{
    public class FXReadWriter : AnimatedGameObjectReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Effects.FX).AssemblyQualifiedName;
        }
        public override int VERSION
        { get { return 1169694406; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            // Creating an FX here when obj is null lets both base readers fill the inherited
            // fields of the FX instance.
            if (obj == null) { obj = new Paris.Engine.Effects.FX(); }
            base.Read(reader, ref obj);
            Paris.Engine.Effects.FX FXCast = (Paris.Engine.Effects.FX)obj;
            // The two die flags are single bytes, and DieOnAnimationFinish comes first.
            FXCast.DieOnAnimationFinish = reader.ReadBoolean();
            FXCast.DieOnTimeLimit = reader.ReadBoolean();
            // EndAnimation is read through the content manager, and the cast throws if the record
            // read there is not an AnimationID.
            FXCast.EndAnimation = (Paris.Engine.Graphics.Animations.AnimationID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
            float ParallaxFactorX, ParallaxFactorY;
            // The parallax factor is two 32-bit floats, X then Y, and is rebuilt into a Vector2.
            ParallaxFactorX = reader.ReadSingle();
            ParallaxFactorY = reader.ReadSingle();
            FXCast.ParallaxFactor = new Microsoft.Xna.Framework.Vector2(ParallaxFactorX, ParallaxFactorY);
            FXCast.Persistent = reader.ReadBoolean();
            FXCast.StartAnimation = (Paris.Engine.Graphics.Animations.AnimationID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
            // TimeLimitMax is stored before TimeLimitMin in both Read and Write, so changing that
            // order on one side would swap the limits.
            FXCast.TimeLimitMax = reader.ReadSingle();
            FXCast.TimeLimitMin = reader.ReadSingle();
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.Effects.FX FXCast = (Paris.Engine.Effects.FX)obj;
            writer.Write(FXCast.DieOnAnimationFinish);
            writer.Write(FXCast.DieOnTimeLimit);
            // The animation IDs are saved as nested records so that Read can restore them with
            // Singleton.Read at the same positions.
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, FXCast.EndAnimation);
            writer.Write(FXCast.ParallaxFactor.X);
            writer.Write(FXCast.ParallaxFactor.Y);
            writer.Write(FXCast.Persistent);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, FXCast.StartAnimation);
            writer.Write(FXCast.TimeLimitMax);
            writer.Write(FXCast.TimeLimitMin);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Effects.FX FXCast = (Paris.Engine.Effects.FX)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof (FXReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

  }
}
