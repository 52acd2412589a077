using System;
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Cutscenes;
using Microsoft.Xna.Framework;
using Paris.Engine.Audio;
using Paris.Engine.Graphics.Font;

namespace ParisSerializer
{
	/// <summary>
	/// Handler for DialogCutsceneCast. Its fields are stored after those written by
	/// CutsceneCastReadWriter, so base.Read and base.Write must stay first in each method.
	/// </summary>
	public class DialogCutsceneCastReadWriter : CutsceneCastReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(DialogCutsceneCast).AssemblyQualifiedName;
		}

	    public override int VERSION
	    {
	        get
	        {
	            // Format version of this handler. Change it whenever the field order or field
	            // types below change.
	            return 626795977;
	        }
	    }

	    public override void Read(System.IO.BinaryReader reader, ref object obj)
	    {
	        // The instance is created here, before base.Read runs, so the base handler fills a
	        // DialogCutsceneCast and the cast that follows does not fail.
	        if(obj == null)
	        {
	            obj = new DialogCutsceneCast();
	        }

	        base.Read(reader, ref obj);
	        DialogCutsceneCast o = (DialogCutsceneCast)obj;
	        {
                        // Fields are read in exactly the order Write emits them. Reordering one
                        // side without the other shifts every later field.
                        System.Single __x27579 = reader.ReadSingle();
                        System.Single __y27580 = reader.ReadSingle();
                        o.BoxSize = new Vector2(__x27579, __y27580);
                    }
                    // A null path is saved as "" by Write, so it comes back as an empty string and
                    // never as null.
                    o.BoxTexturePath = reader.ReadString();
                    o.CenterText = reader.ReadBoolean();
                    {
                        // A colour takes four bytes, in R, G, B, A order. For example, opaque red
                        // is stored as 255, 0, 0, 255.
                        byte __rRed27576 = reader.ReadByte();
                        byte __rGreen27577 = reader.ReadByte();
                        byte __rBlue27578 = reader.ReadByte();
                        byte __rAlpha27579 = reader.ReadByte();
                        // The bytes are widened to int only to call the int constructor. Values of
                        // 0–255 pass through unchanged.
                        o.DropShadowColor = new Color((int)__rRed27576, (int)__rGreen27577, (int)__rBlue27578, (int)__rAlpha27579);
                    }
                    {
                        System.Single __x27581 = reader.ReadSingle();
                        System.Single __y27582 = reader.ReadSingle();
                        o.DropShadowOffset = new Vector2(__x27581, __y27582);
                    }
                    {
                        System.Single __x27583 = reader.ReadSingle();
                        System.Single __y27584 = reader.ReadSingle();
                        System.Single __z27585 = reader.ReadSingle();
                        ((Paris.Engine.Cutscenes.CutsceneCast)o).InitialPosition = new Vector3(__x27583, __y27584, __z27585);
                    }
                    o.IsInteractive = reader.ReadBoolean();
                    {
                        System.Single __x27586 = reader.ReadSingle();
                        System.Single __y27587 = reader.ReadSingle();
                        o.LineOffset = new Vector2(__x27586, __y27587);
                    }
                    o.MoreArrowPath = reader.ReadString();
                    {
                        System.Single __x27588 = reader.ReadSingle();
                        System.Single __y27589 = reader.ReadSingle();
                        System.Single __z27590 = reader.ReadSingle();
                        ((Paris.Engine.Cutscenes.CutsceneCast)o).Position = new Vector3(__x27588, __y27589, __z27590);
                    }
                    {
                        byte __rRed27591 = reader.ReadByte();
                        byte __rGreen27592 = reader.ReadByte();
                        byte __rBlue27593 = reader.ReadByte();
                        byte __rAlpha27594 = reader.ReadByte();
                        o.TextColor = new Color((int)__rRed27591, (int)__rGreen27592, (int)__rBlue27593, (int)__rAlpha27594);
                    }
                    // The font and the sound are written through BinaryContentManager, which
                    // records their type. They are read back the same way and then cast to their
                    // type.
                    o.TextFont = (Paris.Engine.Graphics.Font.FontID)BinaryContentManager.Singleton.Read(reader);
                    {
                        System.Single __x27595 = reader.ReadSingle();
                        System.Single __y27596 = reader.ReadSingle();
                        o.TextOffset = new Vector2(__x27595, __y27596);
                    }
                    o.TextSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
                    o.TextSoundEnabled = reader.ReadBoolean();
                    o.TextSpeed = reader.ReadSingle();
        
	        
	    }

	    public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
	    {
	        // The base fields are written first, so that the layout matches Read.
	        base.Write(writer, obj, writeType);
	        DialogCutsceneCast o = (DialogCutsceneCast)obj;
	        {
                    System.Single __x27579 = o.BoxSize.X;
                    writer.Write(__x27579);
                    System.Single __y27580 = o.BoxSize.Y;
                    writer.Write(__y27580);
                }
                // BinaryWriter.Write(string) throws on null. Null paths are therefore stored as
                // "".
                writer.Write((o.BoxTexturePath == null ? "" : o.BoxTexturePath));
                writer.Write(o.CenterText);
                {
                    {
                        byte __rRed27576 = o.DropShadowColor.R;
                        writer.Write(__rRed27576);
                        byte __rGreen27577 = o.DropShadowColor.G;
                        writer.Write(__rGreen27577);
                        byte __rBlue27578 = o.DropShadowColor.B;
                        writer.Write(__rBlue27578);
                        byte __rAlpha27579 = o.DropShadowColor.A;
                        writer.Write(__rAlpha27579);
                    }
                }
                {
                    System.Single __x27581 = o.DropShadowOffset.X;
                    writer.Write(__x27581);
                    System.Single __y27582 = o.DropShadowOffset.Y;
                    writer.Write(__y27582);
                }
                {
                    System.Single __x27583 = ((Paris.Engine.Cutscenes.CutsceneCast)o).InitialPosition.X;
                    writer.Write(__x27583);
                    System.Single __y27584 = ((Paris.Engine.Cutscenes.CutsceneCast)o).InitialPosition.Y;
                    writer.Write(__y27584);
                    System.Single __z27585 = ((Paris.Engine.Cutscenes.CutsceneCast)o).InitialPosition.Z;
                    writer.Write(__z27585);
                }
                writer.Write(o.IsInteractive);
                {
                    System.Single __x27586 = o.LineOffset.X;
                    writer.Write(__x27586);
                    System.Single __y27587 = o.LineOffset.Y;
                    writer.Write(__y27587);
                }
                writer.Write((o.MoreArrowPath == null ? "" : o.MoreArrowPath));
                {
                    System.Single __x27588 = ((Paris.Engine.Cutscenes.CutsceneCast)o).Position.X;
                    writer.Write(__x27588);
                    System.Single __y27589 = ((Paris.Engine.Cutscenes.CutsceneCast)o).Position.Y;
                    writer.Write(__y27589);
                    System.Single __z27590 = ((Paris.Engine.Cutscenes.CutsceneCast)o).Position.Z;
                    writer.Write(__z27590);
                }
                {
                    {
                        byte __rRed27591 = o.TextColor.R;
                        writer.Write(__rRed27591);
                        byte __rGreen27592 = o.TextColor.G;
                        writer.Write(__rGreen27592);
                        byte __rBlue27593 = o.TextColor.B;
                        writer.Write(__rBlue27593);
                        byte __rAlpha27594 = o.TextColor.A;
                        writer.Write(__rAlpha27594);
                    }
                }
                // The null type argument matches the plain Read call in Read.
                BinaryContentManager.Singleton.Save(writer, o.TextFont, null);
                {
                    System.Single __x27595 = o.TextOffset.X;
                    writer.Write(__x27595);
                    System.Single __y27596 = o.TextOffset.Y;
                    writer.Write(__y27596);
                }
                BinaryContentManager.Singleton.Save(writer, o.TextSound, null);
                writer.Write(o.TextSoundEnabled);
                writer.Write(o.TextSpeed);
        
	        
	    }

	    public override List<string> GetDependencies(object obj)
	    {
            DialogCutsceneCast o = (DialogCutsceneCast)obj;
            // The base list is extended rather than replaced, so the chain of parent handlers
            // stays included.
            List<string> output = base.GetDependencies(obj);
            output.Add(typeof(DialogCutsceneCastReadWriter).AssemblyQualifiedName);

            return output;
        }

	}
}
