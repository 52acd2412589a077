/*
 * Serializes a SpawnSequenceList as an Int32 count followed by each SpawnSequence, with every
 * element handed to BinaryContentManager.Singleton rather than laid out here. The items live in
 * the Items list of its EditorList<SpawnSequence> base, which both methods reach through a cast.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Paris.Game.Actor;


namespace ParisSerializer
{
	public class SpawnSequenceListReadWriter : BinaryReadWriter
	{
        public override string LinkedClass()
        {
            return (typeof(SpawnSequenceList).AssemblyQualifiedName);
        }
        public override Int32 VERSION
        {
            get
            {
                return (-812735892);
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new SpawnSequenceList();
            }
            base.Read(reader, ref obj);
            SpawnSequenceList objCast = (SpawnSequenceList)obj;
                
                // Read loops exactly this many times. Each element is decoded by
                // BinaryContentManager.Singleton, cast to SpawnSequence, and appended after any
                // items already present.
                int objItemsCount = reader.ReadInt32();
                for (int i = 0; i < objItemsCount; i++)
                {
                    SpawnSequence objItemsItem;
                    objItemsItem = (SpawnSequence)BinaryContentManager.Singleton.Read(reader);
                    ((EditorList<SpawnSequence>)objCast).Items.Add(objItemsItem);
                }
        

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            SpawnSequenceList objCast = (SpawnSequenceList)obj;
                
                // The count is taken from the list before any item is saved, so it matches the
                // number of Save calls below.
                writer.Write(((EditorList<SpawnSequence>)objCast).Items.Count);
                for (int i = 0; i < ((EditorList<SpawnSequence>)objCast).Items.Count; i++)
                {
                    BinaryContentManager.Singleton.Save(writer, ((EditorList<SpawnSequence>)objCast).Items[i], null);
                }
        

		}
		public override List<string> GetDependencies(Object obj)
		{
			SpawnSequenceList objCast = (SpawnSequenceList)obj;
			List<string> ret = base.GetDependencies(obj);
			// Returns the base dependencies plus this reader-writer's assembly-qualified name.
			ret.Add(typeof(SpawnSequenceListReadWriter).AssemblyQualifiedName);
			return (ret);
		}
	}
}
