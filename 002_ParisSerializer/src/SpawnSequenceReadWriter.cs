/*
 * Serializes a SpawnSequence as a counted list of spawn actions, each passed to
 * BinaryContentManager.Singleton, followed by its ID as a GUID string and then its name. Read
 * reverses the same steps in the same order.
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


namespace ParisSerializer
{
	public class SpawnSequenceReadWriter : BinaryReadWriter
	{
        public override string LinkedClass()
        {
            return (typeof(SpawnSequence).AssemblyQualifiedName);
        }
        public override Int32 VERSION
        {
            get
            {
                return (2047802687);
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new SpawnSequence();
            }
            base.Read(reader, ref obj);
            SpawnSequence objCast = (SpawnSequence)obj;
                
                // Actions come first in the stream, ahead of ID and Name, so the whole list must
                // be consumed before those can be read.
                int actionsCount = reader.ReadInt32();
                for (int i = 0; i < actionsCount; i++)
                {
                    SpawnAction actionsItem;
                    actionsItem = (SpawnAction)BinaryContentManager.Singleton.Read(reader);
                    objCast.Actions.Add(actionsItem);
                }
                
                // The ID is stored as text from Guid.ToString and parsed back with the Guid string
                // constructor. A malformed string makes that constructor throw.
                objCast.ID = new Guid(reader.ReadString());
                objCast.Name = reader.ReadString();
        

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            SpawnSequence objCast = (SpawnSequence)obj;
                
                writer.Write(objCast.Actions.Count);
                for (int i = 0; i < objCast.Actions.Count; i++)
                {
                    BinaryContentManager.Singleton.Save(writer, objCast.Actions[i], null);
                }
                // Guid.ToString with no format gives 32 hex digits in hyphenated groups, 36
                // characters, a form that new Guid(string) accepts.
                writer.Write(objCast.ID.ToString());
                
                // A null Name is written as "", so it reads back as an empty string.
                writer.Write(objCast.Name == null ? "" : objCast.Name);
        

		}
		public override List<string> GetDependencies(Object obj)
		{
			SpawnSequence objCast = (SpawnSequence)obj;
			List<string> ret = base.GetDependencies(obj);
			ret.Add(typeof(SpawnSequenceReadWriter).AssemblyQualifiedName);
			return (ret);
		}
	}
}
