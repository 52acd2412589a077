/*
 * Serializes a CutscenePlayer as the GameObject2dReadWriter data followed by nine booleans and one
 * path string, in name-sorted order. Read and Write list the same fields in the same sequence, so
 * any change to one must be made to the other.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Cutscenes;
using Microsoft.Xna.Framework;

namespace ParisSerializer
{
	public class CutscenePlayerReadWriter : GameObject2dReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(CutscenePlayer).AssemblyQualifiedName;
		}

	    public override int VERSION
	    {
	        get
	        {
	            return -1913896424;
	        }
	    }

	    public override void Read(System.IO.BinaryReader reader, ref object obj)
	    {
            if (obj == null)
            {
                obj = new CutscenePlayer();
            }
	        base.Read(reader, ref obj);
	        CutscenePlayer o = (CutscenePlayer)obj;
	        // Each boolean is one byte, so the block after the base data is 9 bytes plus the
	        // string. For example, CutscenePath "abc" adds a 1-byte length prefix and 3 bytes,
	        // giving 13 bytes in all.
	        o.BlockWaveCompletion = reader.ReadBoolean();
                    o.CanSendCutsceneLock = reader.ReadBoolean();
                    o.CutscenePath = reader.ReadString();
                    o.FadeOutMusicOnStart = reader.ReadBoolean();
                    o.HideTheBodies = reader.ReadBoolean();
                    o.HostSendCutsceneEnd = reader.ReadBoolean();
                    o.IsBossIntroCutscene = reader.ReadBoolean();
                    o.IsPausingPlayerKO = reader.ReadBoolean();
                    o.RenderedAsOverlay = reader.ReadBoolean();
                    o.TakeoverCamera = reader.ReadBoolean();
        
	    }

	    public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
	    {
	        base.Write(writer, obj, writeType);
	        CutscenePlayer o = (CutscenePlayer)obj;
	        writer.Write(o.BlockWaveCompletion);
                writer.Write(o.CanSendCutsceneLock);
                // A null CutscenePath is stored as an empty string, so reading it back yields ""
                // rather than null.
                writer.Write((o.CutscenePath == null ? "" : o.CutscenePath));
                writer.Write(o.FadeOutMusicOnStart);
                writer.Write(o.HideTheBodies);
                writer.Write(o.HostSendCutsceneEnd);
                writer.Write(o.IsBossIntroCutscene);
                writer.Write(o.IsPausingPlayerKO);
                writer.Write(o.RenderedAsOverlay);
                writer.Write(o.TakeoverCamera);
        
	        
	    }

	    public override List<string> GetDependencies(object obj)
	    {
            CutscenePlayer o = (CutscenePlayer)obj;
            List<string> output = base.GetDependencies(obj);
            // Appended after the base entries, so the dependency list runs from the base
            // read-writers to this one.
            output.Add(typeof(CutscenePlayerReadWriter).AssemblyQualifiedName);
            return output;
        }

	}
}
