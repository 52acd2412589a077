/*
 * Serializes TickerControl after the MenuObjectReadWriter base fields: two floats for message
 * spacing and speed, then an OptionalColorID and a FontID that go through
 * BinaryContentManager.Singleton. Read fills a new control when given null and consumes values in
 * the order Write emitted them.
 */
using System;
using System.IO;
using System.Collections.Generic;


using Paris.Engine;
using Paris.Engine.Stages;
using Paris.Engine.Types;
using Paris.Engine.Graphics.Font;
using Paris.Engine.Menu.Control;
using Paris.Engine.BinaryContent;



namespace ParisSerializer
{
	public class TickerControlReadWriter : MenuObjectReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(TickerControl).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1378727200;
			}
		}

		public override void Read(BinaryReader reader, ref Object obj)
		{
		if (obj == null) { obj = new TickerControl(); }
			base.Read(reader, ref obj);
			var o = (TickerControl)obj;
			// The two floats take 8 bytes, OffsetBetweenMessages first and Speed second. Swapping
			// them on one side only would still load but would exchange the values.
			o.OffsetBetweenMessages = reader.ReadSingle();
			o.Speed = reader.ReadSingle();
			o.TextColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
			o.TextFont = (FontID)BinaryContentManager.Singleton.Read(reader);
		}

		public override void Write(BinaryWriter writer, Object obj, Boolean writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (TickerControl)obj;
			writer.Write(o.OffsetBetweenMessages);
			writer.Write(o.Speed);
			BinaryContentManager.Singleton.Save(writer, o.TextColor);
			BinaryContentManager.Singleton.Save(writer, o.TextFont);
		}

		public override List<String> GetDependencies(Object obj)
		{
			var o = (TickerControl)obj;
			List<String> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(TickerControlReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	}
}
