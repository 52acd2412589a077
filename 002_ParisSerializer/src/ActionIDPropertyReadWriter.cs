/*
 * Reads and writes an ActionIDProperty as the base BinaryReadWriter data followed by one ID
 * string. Read and Write must handle the base part first and then the ID, so both sides stay
 * aligned. GetDependencies lists this read-writer after the base entries.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class ActionIDPropertyReadWriter : Paris.Engine.BinaryContent.BinaryReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(ActionIDProperty).AssemblyQualifiedName;
		}

	    public override int VERSION
	    {
	        get
	        {
	            return -1345427714;
	        }
	    }

	    public override void Read(System.IO.BinaryReader reader, ref object obj)
	    {
            // A caller may pass null to get a new ActionIDProperty. Otherwise the given instance
            // is filled in place.
            if (obj == null)
            {
                obj = new ActionIDProperty();
            }
	        base.Read(reader, ref obj);
	        ActionIDProperty o = (ActionIDProperty)obj;
	        o.ID = reader.ReadString();
	    }

	    public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
	    {
	        base.Write(writer, obj, writeType);
	        ActionIDProperty o = (ActionIDProperty)obj;
	        // A null ID is written as an empty string, so after a round trip ID reads back as ""
	        // rather than null.
	        writer.Write((o.ID == null ? "" : o.ID));
	    }

	    public override List<string> GetDependencies(object obj)
	    {
            ActionIDProperty o = (ActionIDProperty)obj;
            List<string> output = base.GetDependencies(obj);
            output.Add(typeof(ActionIDPropertyReadWriter).AssemblyQualifiedName);
            return output;
        }

	}
}
