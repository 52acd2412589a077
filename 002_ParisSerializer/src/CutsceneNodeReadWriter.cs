/*
 * Serializes a CutsceneNode with exactly the GameObject2dReadWriter layout and adds no fields. The
 * subclass links the CutsceneNode type to this read-writer, creates the instance when none is
 * given, and lists itself after the base dependencies.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Cutscenes;
using Microsoft.Xna.Framework;

namespace ParisSerializer
{
	public class CutsceneNodeReadWriter : GameObject2dReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(CutsceneNode).AssemblyQualifiedName;
		}

	    public override int VERSION
	    {
	        get
	        {
	            return 765038878;
	        }
	    }

	    public override void Read(System.IO.BinaryReader reader, ref object obj)
	    {
            if (obj == null)
            {
                // Supplying the instance here lets the base Read fill a CutsceneNode when the
                // caller passes null.
                obj = new CutsceneNode();
            }
	        base.Read(reader, ref obj);
	        CutsceneNode o = (CutsceneNode)obj;
        
	    }

	    public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
	    {
	        base.Write(writer, obj, writeType);
	        CutsceneNode o = (CutsceneNode)obj;
	    }

	    public override List<string> GetDependencies(object obj)
	    {
            CutsceneNode o = (CutsceneNode)obj;
            List<string> output = base.GetDependencies(obj);
            output.Add(typeof(CutsceneNodeReadWriter).AssemblyQualifiedName);
            return output;
        }

	}
}
