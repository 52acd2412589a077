/*
 * Serializes CosmicVaultItemID by letting CollectionIDGuidIndexedReadWriter handle its part and
 * then storing the ID Guid as a string. Write emits the Guid text after the base data and Read
 * parses it back at the same point, so both methods must keep that order.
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
using static Paris.Game.Actor.Player;
using Paris.Game.Actor;
using Paris.Game.Menu.Control;
using Paris.Game.HUD;

namespace ParisSerializer
{
	public class CosmicVaultItemIDReadWriter : CollectionIDGuidIndexedReadWriter
	{
		public override String LinkedClass()
		{
			return typeof(CosmicVaultItemID).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1369571371;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Paris.Game.Data.CosmicVaultItemID();
			}

			base.Read(reader, ref obj);
			CosmicVaultItemID cast_obj = (CosmicVaultItemID)obj;
			// Guid.ToString() with no format gives the 36-character hyphenated form, which new
			// Guid(string) accepts. Text that does not parse throws FormatException.
			cast_obj.ID = new Guid(reader.ReadString());
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			CosmicVaultItemID cast_obj = (CosmicVaultItemID)obj;
			writer.Write(cast_obj.ID.ToString());
		}

		public override List<String> GetDependencies(object obj)
		{
			CosmicVaultItemID cast_obj = (CosmicVaultItemID)obj;
			List<String> dependencies = base.GetDependencies(obj);

			dependencies.Add(typeof(CosmicVaultItemIDReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	} 
}
