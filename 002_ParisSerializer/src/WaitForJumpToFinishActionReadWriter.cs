/*
 * Provides a reader-writer for WaitForJumpToFinishAction, which has no fields handled here. Read
 * and Write only delegate to SpawnActionReadWriter, so the stream layout for this type is exactly
 * the base layout.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.BinaryContent;

using Paris.Game.Actor;


namespace ParisSerializer
{
	public class WaitForJumpToFinishActionReadWriter : SpawnActionReadWriter
	{
        public override string LinkedClass()
        {
            return (typeof(WaitForJumpToFinishAction).AssemblyQualifiedName);
        }
        public override Int32 VERSION
        {
            get
            {
                return (1040060757);
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new WaitForJumpToFinishAction();
            }
            // When obj is null, a new WaitForJumpToFinishAction is created first, so the base read
            // fills an instance of this type.
            base.Read(reader, ref obj);
            WaitForJumpToFinishAction objCast = (WaitForJumpToFinishAction)obj;
                
        

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            WaitForJumpToFinishAction objCast = (WaitForJumpToFinishAction)obj;
                
        

		}
		public override List<string> GetDependencies(Object obj)
		{
			WaitForJumpToFinishAction objCast = (WaitForJumpToFinishAction)obj;
			List<string> ret = base.GetDependencies(obj);
			// Still adds its own name, so the dependency list includes this reader-writer and not
			// only the base ones.
			ret.Add(typeof(WaitForJumpToFinishActionReadWriter).AssemblyQualifiedName);
			return (ret);
		}
	}
}
