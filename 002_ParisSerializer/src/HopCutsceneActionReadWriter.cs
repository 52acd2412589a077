/*
 * Serializes a HopCutsceneAction after the base-class data. It stores six animation names as
 * strings, a duration and an intensity as floats, a target position as three floats and the target
 * cast ID as GUID text. The fields run in alphabetical order of their property names, and Read
 * must consume them in exactly that order. Write replaces any null animation name with an empty
 * string, so an unset name comes back as "" rather than null. GetDependencies adds only this
 * reader-writer's name to the base list.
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
    public class HopCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(HopCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 1154354430; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new HopCutsceneAction();
            }
            base.Read(reader, ref obj);
            HopCutsceneAction ecsa = (HopCutsceneAction)obj;
            
            // Strings and floats are interleaved, so reading one field out of place shifts every
            // later one; a float read where a string's length prefix starts would consume the
            // wrong bytes.
            ecsa.AnticAnim = reader.ReadString();
            ecsa.Duration = reader.ReadSingle();
            ecsa.EndAnim = reader.ReadString();
            ecsa.FallAnim = reader.ReadString();
            ecsa.Intensity = reader.ReadSingle();
            ecsa.JumpAnim = reader.ReadString();
            ecsa.LandAnim = reader.ReadString();
            ecsa.PeakAnim = reader.ReadString();
            float tx = reader.ReadSingle();
            float ty = reader.ReadSingle();
            float tz = reader.ReadSingle();
            ecsa.Target = new Vector3(tx,ty,tz);
            // new Guid throws FormatException if the stored text is not a GUID.
            ecsa.TargetCastID = new Guid(reader.ReadString());
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            HopCutsceneAction ecsa = (HopCutsceneAction)obj;

            // The null check matters because BinaryWriter.Write(string) throws
            // ArgumentNullException on null. An unset AnticAnim is written as a single zero length
            // byte and read back as an empty string.
            writer.Write(ecsa.AnticAnim == null ? "" : ecsa.AnticAnim);
            writer.Write(ecsa.Duration);
            writer.Write(ecsa.EndAnim == null ? "" : ecsa.EndAnim);
            writer.Write(ecsa.FallAnim == null ? "" : ecsa.FallAnim);
            writer.Write(ecsa.Intensity);
            writer.Write(ecsa.JumpAnim == null ? "" : ecsa.JumpAnim);
            writer.Write(ecsa.LandAnim == null ? "" : ecsa.LandAnim);
            writer.Write(ecsa.PeakAnim == null ? "" : ecsa.PeakAnim);
            // The target goes out as X, Y, Z, matching the three ReadSingle calls that rebuild the
            // Vector3 in Read.
            writer.Write(ecsa.Target.X);
            writer.Write(ecsa.Target.Y);
            writer.Write(ecsa.Target.Z);
            writer.Write(ecsa.TargetCastID.ToString());
        }

        public override List<string> GetDependencies(object obj)
        {
            HopCutsceneAction ecsa = (HopCutsceneAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(HopCutsceneActionReadWriter).AssemblyQualifiedName);

            return rtn;
        }



    }
}
