/*
 * Converts an AnimatedGameObject to and from a binary stream by adding animation, audio-zone and
 * start-up flag fields after the GameObject2dReadWriter layout. Both Read and Write call the base
 * first and then handle the same fields in the same fixed order. FXReadWriter builds on this
 * layout in turn. GetDependencies adds this read-writer and the orientation enum to the base list.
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
    public class AnimatedGameObjectReadWriter : GameObject2dReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.GameObject.AnimatedGameObject).AssemblyQualifiedName;
        }
        public override int VERSION
        { get { return -1982047782; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            // Creating the instance when obj is null means base.Read always receives an
            // AnimatedGameObject to fill.
            if (obj == null) { obj = new Paris.Engine.GameObject.AnimatedGameObject(); }
            base.Read(reader, ref obj);
            Paris.Engine.GameObject.AnimatedGameObject AnimatedGameObjectCast = (Paris.Engine.GameObject.AnimatedGameObject)obj;
            // The colour is four single bytes in R, G, B, A order, so each channel keeps its 0 to
            // 255 value exactly. For example, opaque red is stored as 255, 0, 0, 255.
            byte red, green, blue, alpha;
            red = reader.ReadByte();
            green = reader.ReadByte();
            blue = reader.ReadByte();
            alpha = reader.ReadByte();
            AnimatedGameObjectCast.AnimationColor = new Microsoft.Xna.Framework.Color(red, green, blue, alpha);
            // Write stores a null AnimationSet as an empty string, so after a round trip the
            // property holds "" rather than null.
            AnimatedGameObjectCast.AnimationSet = reader.ReadString();
            // The orientation is stored as its Int32 value and cast back with no range check.
            AnimatedGameObjectCast.AnimatorOrientation = (Paris.Engine.Graphics.Playfield.RenderOrientation3D)reader.ReadInt32();
            // The audibility zone is stored as four Int32 values in X, Y, Width, Height order.
            int AudibilityZoneX, AudibilityZoneY, AudibilityZoneWidth, AudibilityZoneHeight;
            AudibilityZoneX = reader.ReadInt32();
            AudibilityZoneY = reader.ReadInt32();
            AudibilityZoneWidth = reader.ReadInt32();
            AudibilityZoneHeight = reader.ReadInt32();
            AnimatedGameObjectCast.AudibilityZone = new Microsoft.Xna.Framework.Rectangle(AudibilityZoneX, AudibilityZoneY, AudibilityZoneWidth, AudibilityZoneHeight);
            // The three flags are one byte each. If their order changed on only one side, their
            // values would be silently swapped on load.
            AnimatedGameObjectCast.EnableAnimationMessagesOnStart = reader.ReadBoolean();
            AnimatedGameObjectCast.FaceRightOnStart = reader.ReadBoolean();
            AnimatedGameObjectCast.ReenableAnimationMessagesOnPlayAnimation = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.GameObject.AnimatedGameObject AnimatedGameObjectCast = (Paris.Engine.GameObject.AnimatedGameObject)obj;
            writer.Write(AnimatedGameObjectCast.AnimationColor.R);
            writer.Write(AnimatedGameObjectCast.AnimationColor.G);
            writer.Write(AnimatedGameObjectCast.AnimationColor.B);
            writer.Write(AnimatedGameObjectCast.AnimationColor.A);
            // BinaryWriter.Write(string) cannot take null, so the null case is mapped to "" here.
            writer.Write((AnimatedGameObjectCast.AnimationSet == null) ? "" : AnimatedGameObjectCast.AnimationSet);
            writer.Write((int)AnimatedGameObjectCast.AnimatorOrientation);
            writer.Write(AnimatedGameObjectCast.AudibilityZone.X);
            writer.Write(AnimatedGameObjectCast.AudibilityZone.Y);
            writer.Write(AnimatedGameObjectCast.AudibilityZone.Width);
            writer.Write(AnimatedGameObjectCast.AudibilityZone.Height);
            writer.Write(AnimatedGameObjectCast.EnableAnimationMessagesOnStart);
            writer.Write(AnimatedGameObjectCast.FaceRightOnStart);
            writer.Write(AnimatedGameObjectCast.ReenableAnimationMessagesOnPlayAnimation);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.GameObject.AnimatedGameObject AnimatedGameObjectCast = (Paris.Engine.GameObject.AnimatedGameObject)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof (AnimatedGameObjectReadWriter).AssemblyQualifiedName);
            // The orientation enum is listed because AnimatorOrientation is written as a raw
            // integer of that type.
            dependencies.Add(typeof (Paris.Engine.Graphics.Playfield.RenderOrientation3D).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
