/*
 * Converts MenuTitleHeader menu objects to and from binary after the MenuObjectReadWriter base
 * data. Write stores each field as a fixed-size primitive or a length-prefixed string, with colors
 * as four bytes and vectors as two floats. Read must consume them in precisely that order because
 * the values carry no markers. GetDependencies returns the base list plus this read-writer and the
 * Renderer Alignment enum, which is kept as a raw integer.
 */
using System;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Engine.Types;
using Paris.Engine.Data;
using System.IO;
using Paris.Game.Data;
using Microsoft.Xna.Framework;
using Paris.Engine;
using static Paris.Engine.Graphics.Renderer;
using Paris.Engine.Localisation;
using static Paris.Game.Actor.Player;
using Paris.Game.Actor;
using Paris.Game.Menu.Control;
using Paris.Game.HUD;

namespace ParisSerializer
{
	public class MenuTitleHeaderReadWriter : MenuObjectReadWriter
	{
		public override String LinkedClass()
		{
			return typeof(MenuTitleHeader).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 376927439;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Paris.Game.Menu.Control.MenuTitleHeader();
			}

			base.Read(reader, ref obj);
			MenuTitleHeader cast_obj = (MenuTitleHeader)obj;
			// Alignment is an Int32; the cast back does not validate it against the enum's
			// members.
			cast_obj.Alignment = (Paris.Engine.Graphics.Renderer.Alignment)reader.ReadInt32();
			// Each Color takes four bytes in R, G, B, A order and is passed to the int-taking
			// Color constructor. For example, opaque white is 255, 255, 255, 255.
			byte InnerOutlineColorR = reader.ReadByte();
			byte InnerOutlineColorG = reader.ReadByte();
			byte InnerOutlineColorB = reader.ReadByte();
			byte InnerOutlineColorA = reader.ReadByte();
			cast_obj.InnerOutlineColor = new Color((int)InnerOutlineColorR, (int)InnerOutlineColorG, (int)InnerOutlineColorB, (int)InnerOutlineColorA);
			byte OuterOutlineColorR = reader.ReadByte();
			byte OuterOutlineColorG = reader.ReadByte();
			byte OuterOutlineColorB = reader.ReadByte();
			byte OuterOutlineColorA = reader.ReadByte();
			cast_obj.OuterOutlineColor = new Color((int)OuterOutlineColorR, (int)OuterOutlineColorG, (int)OuterOutlineColorB, (int)OuterOutlineColorA);
			cast_obj.Scale = reader.ReadSingle();
			byte TextColorR = reader.ReadByte();
			byte TextColorG = reader.ReadByte();
			byte TextColorB = reader.ReadByte();
			byte TextColorA = reader.ReadByte();
			cast_obj.TextColor = new Color((int)TextColorR, (int)TextColorG, (int)TextColorB, (int)TextColorA);
			byte TextColor2R = reader.ReadByte();
			byte TextColor2G = reader.ReadByte();
			byte TextColor2B = reader.ReadByte();
			byte TextColor2A = reader.ReadByte();
			cast_obj.TextColor2 = new Color((int)TextColor2R, (int)TextColor2G, (int)TextColor2B, (int)TextColor2A);
			// Title keeps only the LocID's ID string and is rebuilt with new LocID.
			cast_obj.Title = new LocID(reader.ReadString());
			// TitleOffset is read as X then Y and recombined into a Vector2.
			float TitleOffsetX = reader.ReadSingle();
			float TitleOffsetY = reader.ReadSingle();
			cast_obj.TitleOffset = new Vector2(TitleOffsetX, TitleOffsetY);
			cast_obj.TitleOverride = reader.ReadString();
			cast_obj.UseRenderTarget = reader.ReadBoolean();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			MenuTitleHeader cast_obj = (MenuTitleHeader)obj;
			writer.Write((int)cast_obj.Alignment);
			// Color channels are bytes, so each channel costs one byte here and the four colors
			// use 16 bytes together.
			writer.Write(cast_obj.InnerOutlineColor.R);
			writer.Write(cast_obj.InnerOutlineColor.G);
			writer.Write(cast_obj.InnerOutlineColor.B);
			writer.Write(cast_obj.InnerOutlineColor.A);
			writer.Write(cast_obj.OuterOutlineColor.R);
			writer.Write(cast_obj.OuterOutlineColor.G);
			writer.Write(cast_obj.OuterOutlineColor.B);
			writer.Write(cast_obj.OuterOutlineColor.A);
			writer.Write(cast_obj.Scale);
			writer.Write(cast_obj.TextColor.R);
			writer.Write(cast_obj.TextColor.G);
			writer.Write(cast_obj.TextColor.B);
			writer.Write(cast_obj.TextColor.A);
			writer.Write(cast_obj.TextColor2.R);
			writer.Write(cast_obj.TextColor2.G);
			writer.Write(cast_obj.TextColor2.B);
			writer.Write(cast_obj.TextColor2.A);
			writer.Write(cast_obj.Title.ID);
			writer.Write(cast_obj.TitleOffset.X);
			writer.Write(cast_obj.TitleOffset.Y);
			// A null TitleOverride is stored as an empty string because BinaryWriter.Write(string)
			// rejects null. It therefore comes back as "" rather than null.
			writer.Write(cast_obj.TitleOverride == null ? "" : cast_obj.TitleOverride);
			writer.Write(cast_obj.UseRenderTarget);
		}

		public override List<String> GetDependencies(object obj)
		{
			MenuTitleHeader cast_obj = (MenuTitleHeader)obj;
			List<String> dependencies = base.GetDependencies(obj);

			dependencies.Add(typeof(MenuTitleHeaderReadWriter).AssemblyQualifiedName);
			// Alignment is the enum this format writes as an integer; it is added after the
			// read-writer's own name.
			dependencies.Add(typeof(Paris.Engine.Graphics.Renderer.Alignment).AssemblyQualifiedName);
			return dependencies;
		}
	} 
}
