/*
 * Serializes a ColorShiftSpawnAction on top of the spawn-action base data, including a
 * variable-length list of color steps. Write emits two scalars, then the mode as an Int32, then a
 * step count followed by each step's four color bytes and its duration. Read walks the same layout
 * and appends the rebuilt steps to Steps. The count prefix is the only thing that tells Read where
 * the list ends.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Paris.Game.Actor;
using Paris.Engine.Graphics.Shaders;

namespace ParisSerializer
{
	public class ColorShiftSpawnActionReadWriter : SpawnActionReadWriter
	{
        public override string LinkedClass()
        {
            return (typeof(ColorShiftSpawnAction).AssemblyQualifiedName);
        }
        public override Int32 VERSION
        {
            get
            {
                return (-644062990);
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new ColorShiftSpawnAction();
            }
            base.Read(reader, ref obj);
            ColorShiftSpawnAction objCast = (ColorShiftSpawnAction)obj;
                
                objCast.FireAndForget = reader.ReadBoolean();
                objCast.FrameInterval = reader.ReadSingle();
                // The enum is stored as its Int32 value, so renumbering TintedFlashMode members
                // changes how existing data is read.
                objCast.Mode = (TintedFlashMode)reader.ReadInt32();
                // A count of 0 skips the loop and leaves Steps as it was. Steps are appended, so
                // any items already in a supplied object stay ahead of the ones read here.
                int stepsCount = reader.ReadInt32();
                for (int i = 0; i < stepsCount; i++)
                {

                    ColorShiftSpawnAction.ColorShiftStep stepsItem;
                    stepsItem = new ColorShiftSpawnAction.ColorShiftStep();
                    
                    // Each step takes 8 bytes: R, G, B and A as single bytes, then a 4-byte float.
                    // For example, three steps add 4 + 24 = 28 bytes after the mode.
                    byte stepsItem_Color_R = reader.ReadByte();
                    byte stepsItem_Color_G = reader.ReadByte();
                    byte stepsItem_Color_B = reader.ReadByte();
                    byte stepsItem_Color_A = reader.ReadByte();
                    stepsItem.Color = new Color((int)stepsItem_Color_R, (int)stepsItem_Color_G, (int)stepsItem_Color_B, (int)stepsItem_Color_A);
                    
                    stepsItem.Duration = reader.ReadSingle();
                    objCast.Steps.Add(stepsItem);
                }
        

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            ColorShiftSpawnAction objCast = (ColorShiftSpawnAction)obj;
                
                writer.Write(objCast.FireAndForget);
                writer.Write(objCast.FrameInterval);
                writer.Write((int)objCast.Mode);
                // The count must be written before the items, because Read uses it to bound its
                // loop.
                writer.Write(objCast.Steps.Count);
                for (int i = 0; i < objCast.Steps.Count; i++)
                {
                    writer.Write(objCast.Steps[i].Color.R);
                    writer.Write(objCast.Steps[i].Color.G);
                    writer.Write(objCast.Steps[i].Color.B);
                    writer.Write(objCast.Steps[i].Color.A);
                    writer.Write(objCast.Steps[i].Duration);
                }
        

		}
		public override List<string> GetDependencies(Object obj)
		{
			ColorShiftSpawnAction objCast = (ColorShiftSpawnAction)obj;
			List<string> ret = base.GetDependencies(obj);
			ret.Add(typeof(ColorShiftSpawnActionReadWriter).AssemblyQualifiedName);
			// The enum type is listed alongside the reader-writer, since the stream holds its
			// values.
			ret.Add(typeof(TintedFlashMode).AssemblyQualifiedName);
			return (ret);
		}
	}
}
