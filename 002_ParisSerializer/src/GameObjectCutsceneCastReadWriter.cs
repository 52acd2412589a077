/*
 * Serializes a GameObjectCutsceneCast as the BasicGameObjectCutsceneCast layout followed by one
 * GameObjectName string. Read creates the instance when needed before delegating, because the
 * BasicGameObjectCutsceneCast read-writer does not create one itself.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Cutscenes;
using Microsoft.Xna.Framework;

namespace ParisSerializer
{
	public class GameObjectCutsceneCastReadWriter : BasicGameObjectCutsceneCastReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(GameObjectCutsceneCast).AssemblyQualifiedName;
		}

	    public override int VERSION
	    {
	        get
	        {
	            return 1451228539;
	        }
	    }

	    public override void Read(System.IO.BinaryReader reader, ref object obj)
	    {
            if (obj == null)
            {
                obj = new GameObjectCutsceneCast();
            }        
	        base.Read(reader, ref obj);
	        GameObjectCutsceneCast o = (GameObjectCutsceneCast)obj;
	        // GameObjectName is the last value of the record, coming after TexturePath from the
	        // base read.
	        o.GameObjectName = reader.ReadString();
	    }

	    public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
	    {
	        base.Write(writer, obj, writeType);
	        GameObjectCutsceneCast o = (GameObjectCutsceneCast)obj;
	        // A null name is written as an empty string, so a round trip turns null into "".
	        writer.Write((o.GameObjectName == null ? "" : o.GameObjectName));
	    }

	    public override List<string> GetDependencies(object obj)
	    {
            GameObjectCutsceneCast o = (GameObjectCutsceneCast)obj;
            List<string> output = base.GetDependencies(obj);
            output.Add(typeof(GameObjectCutsceneCastReadWriter).AssemblyQualifiedName);
            return output;
        }

	}
}
