/*
 * Serializes a PlayerCast as the BasicGameObjectCutsceneCast layout plus a single PlayerID byte.
 * The instance is created before the base Read, because that base does not create one.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Cutscenes;
using Microsoft.Xna.Framework;

namespace ParisSerializer
{
	public class PlayerCastReadWriter : BasicGameObjectCutsceneCastReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(PlayerCast).AssemblyQualifiedName;
		}

	    public override int VERSION
	    {
	        get
	        {
	            return 150218419;
	        }
	    }

	    public override void Read(System.IO.BinaryReader reader, ref object obj)
	    {
            if (obj == null)
            {
                obj = new PlayerCast();
            }
	        base.Read(reader, ref obj);
	        PlayerCast o = (PlayerCast)obj;
	        // PlayerID takes one byte, so its values run from 0 to 255. The Write overload chosen
	        // for PlayerID's type must also emit exactly one byte.
	        o.PlayerID = reader.ReadByte();
	    }

	    public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
	    {
	        base.Write(writer, obj, writeType);
	        PlayerCast o = (PlayerCast)obj;
	        writer.Write(o.PlayerID);
	    }

	    public override List<string> GetDependencies(object obj)
	    {
            PlayerCast o = (PlayerCast)obj;
            List<string> output = base.GetDependencies(obj);
            // Appended last, so the list ends with the BasicGameObjectCutsceneCast read-writer
            // followed by this one.
            output.Add(typeof(PlayerCastReadWriter).AssemblyQualifiedName);
            return output;
        }

	}
}
