/*
 * Handles a FollowPathAction in the binary format. After the base-class data come the duration as
 * a float, easing direction and easing type as Int32 values, and the target cast ID as GUID text.
 * This is the same layout as EasingTranslationActionReadWriter minus the target position.
 * GetDependencies appends this reader-writer and the two easing enum types to the base list.
 */
using System;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Engine.Localisation;
using Paris.Engine.Cutscenes;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ParisSerializer
{
    public class FollowPathActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(FollowPathAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 2144631544; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new FollowPathAction();
            }
            base.Read(reader, ref obj);
            FollowPathAction ecsa = (FollowPathAction)obj;
            
            // Fields follow the base data in exactly Write's order; the two enum integers must be
            // consumed before the ID string so that the string's length prefix sits at the current
            // position.
            ecsa.Duration = reader.ReadSingle();
            ecsa.EaseDirection = (EasingDirection)reader.ReadInt32();
            ecsa.EaseType = (EasingType)reader.ReadInt32();
            // If the text is not a valid GUID, new Guid throws FormatException and the read stops
            // here.
            ecsa.TargetCastID = new Guid(reader.ReadString());
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            FollowPathAction ecsa = (FollowPathAction)obj;

            writer.Write(ecsa.Duration);
            writer.Write((int)ecsa.EaseDirection);
            writer.Write((int)ecsa.EaseType);
            writer.Write(ecsa.TargetCastID.ToString());
        }

        public override List<string> GetDependencies(object obj)
        {
            FollowPathAction ecsa = (FollowPathAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(FollowPathActionReadWriter).AssemblyQualifiedName);
            rtn.Add(typeof(EasingDirection).AssemblyQualifiedName);
            rtn.Add(typeof(EasingType).AssemblyQualifiedName);

            return rtn;
        }



    }
}
