/*
 * Serializes a DialogCutsceneCast after the CutsceneCastReadWriter data. Vectors are stored as raw
 * singles, colors as four bytes and strings with a length prefix. The font and sound IDs go
 * through BinaryContentManager.Singleton, so their own records are written and read by the
 * manager. Both sides use the same name-sorted order, from BoxSize to TextSpeed. Read must consume
 * exactly what Write produced, or every later value shifts, including anything read after this
 * object.
 */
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
	            return 626795977;
	        }
	    }

	    public override void Read(System.IO.BinaryReader reader, ref object obj)
	    {
	        // A null obj is replaced with a new DialogCutsceneCast before any data is read.
	        if(obj == null)
	        {
	            obj = new DialogCutsceneCast();
	        }

	        base.Read(reader, ref obj);
	        DialogCutsceneCast o = (DialogCutsceneCast)obj;
	        {
                        // Vector2 values take two 4-byte singles, X then Y, and Vector3 values
                        // take three.
                        System.Single x = reader.ReadSingle();
                        System.Single y = reader.ReadSingle();
                        o.BoxSize = new Vector2(x, y);
                    }
                    o.BoxTexturePath = reader.ReadString();
                    o.CenterText = reader.ReadBoolean();
                    {
                        // Colors are four bytes in R, G, B, A order, matching the order Write
                        // uses. For example, bytes 255, 0, 0, 128 give red with alpha 128.
                        byte red = reader.ReadByte();
                        byte green = reader.ReadByte();
                        byte blue = reader.ReadByte();
                        byte alpha = reader.ReadByte();
                        o.DropShadowColor = new Color((int)red, (int)green, (int)blue, (int)alpha);
                    }
                    {
                        System.Single x = reader.ReadSingle();
                        System.Single y = reader.ReadSingle();
                        o.DropShadowOffset = new Vector2(x, y);
                    }
                    {
                        System.Single x = reader.ReadSingle();
                        System.Single y = reader.ReadSingle();
                        System.Single z = reader.ReadSingle();
                        ((Paris.Engine.Cutscenes.CutsceneCast)o).InitialPosition = new Vector3(x, y, z);
                    }
                    o.IsInteractive = reader.ReadBoolean();
                    {
                        System.Single x = reader.ReadSingle();
                        System.Single y = reader.ReadSingle();
                        o.LineOffset = new Vector2(x, y);
                    }
                    o.MoreArrowPath = reader.ReadString();
                    {
                        System.Single x = reader.ReadSingle();
                        System.Single y = reader.ReadSingle();
                        System.Single z = reader.ReadSingle();
                        ((Paris.Engine.Cutscenes.CutsceneCast)o).Position = new Vector3(x, y, z);
                    }
                    {
                        byte red = reader.ReadByte();
                        byte green = reader.ReadByte();
                        byte blue = reader.ReadByte();
                        byte alpha = reader.ReadByte();
                        o.TextColor = new Color((int)red, (int)green, (int)blue, (int)alpha);
                    }
                    // The FontID is read as a full BinaryContentManager record and cast back. It
                    // must line up with the matching Save in Write, and the cast throws if the
                    // record holds another type.
                    o.TextFont = (Paris.Engine.Graphics.Font.FontID)BinaryContentManager.Singleton.Read(reader);
                    {
                        System.Single x = reader.ReadSingle();
                        System.Single y = reader.ReadSingle();
                        o.TextOffset = new Vector2(x, y);
                    }
                    // The SoundID is read the same way, and its record sits between TextOffset and
                    // TextSoundEnabled.
                    o.TextSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
                    o.TextSoundEnabled = reader.ReadBoolean();
                    o.TextSpeed = reader.ReadSingle();
        
	        
	    }

	    public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
	    {
	        // The fixed-size fields total 71 bytes: four Vector2s 32, two Vector3s 24, two colors
	        // 8, three booleans 3 and TextSpeed 4. The two strings and the two manager records add
	        // to that.
	        base.Write(writer, obj, writeType);
	        DialogCutsceneCast o = (DialogCutsceneCast)obj;
	        {
                    System.Single x = o.BoxSize.X;
                    writer.Write(x);
                    System.Single y = o.BoxSize.Y;
                    writer.Write(y);
                }
                // A null texture path is written as an empty string, so it reads back as "".
                writer.Write((o.BoxTexturePath == null ? "" : o.BoxTexturePath));
                writer.Write(o.CenterText);
                {
                    {
                        // Color components are written one byte each, so Read can rebuild the
                        // Color from exactly four bytes.
                        byte red = o.DropShadowColor.R;
                        writer.Write(red);
                        byte green = o.DropShadowColor.G;
                        writer.Write(green);
                        byte blue = o.DropShadowColor.B;
                        writer.Write(blue);
                        byte alpha = o.DropShadowColor.A;
                        writer.Write(alpha);
                    }
                }
                {
                    System.Single x = o.DropShadowOffset.X;
                    writer.Write(x);
                    System.Single y = o.DropShadowOffset.Y;
                    writer.Write(y);
                }
                {
                    System.Single x = ((Paris.Engine.Cutscenes.CutsceneCast)o).InitialPosition.X;
                    writer.Write(x);
                    System.Single y = ((Paris.Engine.Cutscenes.CutsceneCast)o).InitialPosition.Y;
                    writer.Write(y);
                    System.Single z = ((Paris.Engine.Cutscenes.CutsceneCast)o).InitialPosition.Z;
                    writer.Write(z);
                }
                writer.Write(o.IsInteractive);
                {
                    System.Single x = o.LineOffset.X;
                    writer.Write(x);
                    System.Single y = o.LineOffset.Y;
                    writer.Write(y);
                }
                writer.Write((o.MoreArrowPath == null ? "" : o.MoreArrowPath));
                {
                    System.Single x = ((Paris.Engine.Cutscenes.CutsceneCast)o).Position.X;
                    writer.Write(x);
                    System.Single y = ((Paris.Engine.Cutscenes.CutsceneCast)o).Position.Y;
                    writer.Write(y);
                    System.Single z = ((Paris.Engine.Cutscenes.CutsceneCast)o).Position.Z;
                    writer.Write(z);
                }
                {
                    {
                        byte red = o.TextColor.R;
                        writer.Write(red);
                        byte green = o.TextColor.G;
                        writer.Write(green);
                        byte blue = o.TextColor.B;
                        writer.Write(blue);
                        byte alpha = o.TextColor.A;
                        writer.Write(alpha);
                    }
                }
                // The FontID is written through the content manager rather than directly, so the
                // manager decides the layout of its record.
                BinaryContentManager.Singleton.Save(writer, o.TextFont, null);
                {
                    System.Single x = o.TextOffset.X;
                    writer.Write(x);
                    System.Single y = o.TextOffset.Y;
                    writer.Write(y);
                }
                // Saved at the same point where Read expects it, between TextOffset and
                // TextSoundEnabled.
                BinaryContentManager.Singleton.Save(writer, o.TextSound, null);
                writer.Write(o.TextSoundEnabled);
                writer.Write(o.TextSpeed);
        
	        
	    }

	    public override List<string> GetDependencies(object obj)
	    {
            DialogCutsceneCast o = (DialogCutsceneCast)obj;
            List<string> output = base.GetDependencies(obj);
            // This method adds only this read-writer. It does not add anything for the FontID and
            // SoundID values written through the manager.
            output.Add(typeof(DialogCutsceneCastReadWriter).AssemblyQualifiedName);

            return output;
        }

	}
}
