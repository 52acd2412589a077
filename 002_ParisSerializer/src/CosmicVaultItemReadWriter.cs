/*
 * Reads and writes CosmicVaultItem records field by field after the BinaryReadWriter base data,
 * and Read consumes values in exactly the order Write produces them. Plain values go straight to
 * the BinaryReader and BinaryWriter, the two palette fields are delegated to
 * BinaryContentManager.Singleton, and the two LocID fields travel as their ID strings.
 * GetDependencies lists this read-writer plus the CosmicVaultItemType enum, which is stored as a
 * raw integer.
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
	public class CosmicVaultItemReadWriter : BinaryReadWriter
	{
		public override String LinkedClass()
		{
			return typeof(CosmicVaultItem).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -564435373;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Paris.Game.Data.CosmicVaultItem();
			}

			base.Read(reader, ref obj);
			CosmicVaultItem cast_obj = (CosmicVaultItem)obj;
			cast_obj.ForcedID = reader.ReadInt32();
			cast_obj.ID = new Guid(reader.ReadString());
			// ItemType is stored as a 4-byte integer. The cast back does not check the value, so a
			// number with no matching enum member still loads.
			cast_obj.ItemType = (Paris.Game.Data.CosmicVaultItem.CosmicVaultItemType)reader.ReadInt32();
			cast_obj.Name = reader.ReadString();
			cast_obj.UnlockedPaletteCharacter = (Paris.Game.Data.CharacterID)BinaryContentManager.Singleton.Read(reader);
			cast_obj.UnlockedPaletteID = (Paris.Game.Data.CharacterPaletteID)BinaryContentManager.Singleton.Read(reader);
			cast_obj.VaultDescription = new LocID(reader.ReadString());
			cast_obj.VaultTitle = new LocID(reader.ReadString());
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			CosmicVaultItem cast_obj = (CosmicVaultItem)obj;
			writer.Write(cast_obj.ForcedID);
			writer.Write(cast_obj.ID.ToString());
			writer.Write((int)cast_obj.ItemType);
			// A null Name is written as an empty string, so after a round trip Name is "" rather
			// than null.
			writer.Write(cast_obj.Name == null ? "" : cast_obj.Name);
			BinaryContentManager.Singleton.Save(writer, cast_obj.UnlockedPaletteCharacter, null);
			BinaryContentManager.Singleton.Save(writer, cast_obj.UnlockedPaletteID, null);
			// Only the ID string of each LocID is kept; Read rebuilds the LocID from that string
			// with new LocID.
			writer.Write(cast_obj.VaultDescription.ID);
			writer.Write(cast_obj.VaultTitle.ID);
		}

		public override List<String> GetDependencies(object obj)
		{
			CosmicVaultItem cast_obj = (CosmicVaultItem)obj;
			List<String> dependencies = base.GetDependencies(obj);

			dependencies.Add(typeof(CosmicVaultItemReadWriter).AssemblyQualifiedName);
			dependencies.Add(typeof(CosmicVaultItem.CosmicVaultItemType).AssemblyQualifiedName);
			return dependencies;
		}
	} 
}
