/*
 * Serializes an ActionSetID entirely through CollectionIDStringIndexedReadWriter. Read and Write
 * add no fields of their own, so the byte layout is exactly the base layout. The subclass only
 * links the type to this read-writer and adds itself to the dependency list.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class ActionSetIDReadWriter : CollectionIDStringIndexedReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(ActionSetID).AssemblyQualifiedName;
		}

	    public override int VERSION
	    {
	        get
	        {
	            return -1268301629;
	        }
	    }

	    public override void Read(System.IO.BinaryReader reader, ref object obj)
	    {
            // A null obj is replaced with a new ActionSetID before the base Read runs, so the base
            // fills an object of this type.
            if (obj == null)
            {
                obj = new ActionSetID();
            }
	        base.Read(reader, ref obj);
	        ActionSetID o = (ActionSetID)obj;
        
	    }

	    public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
	    {
	        base.Write(writer, obj, writeType);
	        ActionSetID o = (ActionSetID)obj;
	    }

	    public override List<string> GetDependencies(object obj)
	    {
            ActionSetID o = (ActionSetID)obj;
            List<string> output = base.GetDependencies(obj);
            output.Add(typeof(ActionSetIDReadWriter).AssemblyQualifiedName);
            return output;
        }

	}
}
