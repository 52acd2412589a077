/*
 * Serializes the fields of a BasicGameObjectCutsceneCast after the CutsceneCastReadWriter data. It
 * also serves as the base for the GameObjectCutsceneCast and PlayerCast read-writers, which append
 * their own fields after these. Fields are written and read in the same name-sorted order: Alpha,
 * AnimationSetPath, HorizontalFlipped, InitialPosition, IsVisible, Position, StartAnimation,
 * StartHorizontalFlipped, StartPosition, TexturePath. Read and Write must stay mirror images.
 * Inserting, removing or reordering a field on one side only misaligns every later value,
 * including the subclass fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Cutscenes;
using Microsoft.Xna.Framework;

namespace ParisSerializer
{
	public class BasicGameObjectCutsceneCastReadWriter : CutsceneCastReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(BasicGameObjectCutsceneCast).AssemblyQualifiedName;
		}

	    public override int VERSION
	    {
	        get
	        {
	            return 851106129;
	        }
	    }

	    public override void Read(System.IO.BinaryReader reader, ref object obj)
	    {
	        // No instance is created here when obj is null. GameObjectCutsceneCastReadWriter and
	        // PlayerCastReadWriter create their instances before calling this method.
	        base.Read(reader, ref obj);
	        BasicGameObjectCutsceneCast o = (BasicGameObjectCutsceneCast)obj;
	        ((Paris.Engine.Cutscenes.CutsceneCast)o).Alpha = reader.ReadSingle();
                    o.AnimationSetPath = reader.ReadString();
                    ((Paris.Engine.Cutscenes.CutsceneCast)o).HorizontalFlipped = reader.ReadBoolean();
                    {
                        // Each Vector3 is stored as three 4-byte singles in X, Y, Z order, so
                        // every vector takes 12 bytes.
                        System.Single x = reader.ReadSingle();
                        System.Single y = reader.ReadSingle();
                        System.Single z = reader.ReadSingle();
                        ((Paris.Engine.Cutscenes.CutsceneCast)o).InitialPosition = new Vector3(x, y, z);
                    }
                    ((Paris.Engine.Cutscenes.CutsceneCast)o).IsVisible = reader.ReadBoolean();
                    {
                        System.Single x = reader.ReadSingle();
                        System.Single y = reader.ReadSingle();
                        System.Single z = reader.ReadSingle();
                        ((Paris.Engine.Cutscenes.CutsceneCast)o).Position = new Vector3(x, y, z);
                    }
                    o.StartAnimation = reader.ReadString();
                    o.StartHorizontalFlipped = reader.ReadBoolean();
                    {
                        System.Single x = reader.ReadSingle();
                        System.Single y = reader.ReadSingle();
                        System.Single z = reader.ReadSingle();
                        o.StartPosition = new Vector3(x, y, z);
                    }
                    // With all four strings empty, this section is 47 bytes. The fixed fields take
                    // 43 (Alpha 4, three booleans 3, three vectors 36), and each string adds a
                    // one-byte length prefix.
                    o.TexturePath = reader.ReadString();
        
	        
	    }

	    public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
	    {
	        base.Write(writer, obj, writeType);
	        BasicGameObjectCutsceneCast o = (BasicGameObjectCutsceneCast)obj;
	        writer.Write(((Paris.Engine.Cutscenes.CutsceneCast)o).Alpha);
                // Null strings are written as empty, so they read back as "" and never as null.
                writer.Write((o.AnimationSetPath == null ? "" : o.AnimationSetPath));
                writer.Write(((Paris.Engine.Cutscenes.CutsceneCast)o).HorizontalFlipped);
                {
                    // Components go out X, Y, Z, the same order Read rebuilds them in.
                    System.Single x = ((Paris.Engine.Cutscenes.CutsceneCast)o).InitialPosition.X;
                    writer.Write(x);
                    System.Single y = ((Paris.Engine.Cutscenes.CutsceneCast)o).InitialPosition.Y;
                    writer.Write(y);
                    System.Single z = ((Paris.Engine.Cutscenes.CutsceneCast)o).InitialPosition.Z;
                    writer.Write(z);
                }
                writer.Write(((Paris.Engine.Cutscenes.CutsceneCast)o).IsVisible);
                {
                    System.Single x = ((Paris.Engine.Cutscenes.CutsceneCast)o).Position.X;
                    writer.Write(x);
                    System.Single y = ((Paris.Engine.Cutscenes.CutsceneCast)o).Position.Y;
                    writer.Write(y);
                    System.Single z = ((Paris.Engine.Cutscenes.CutsceneCast)o).Position.Z;
                    writer.Write(z);
                }
                writer.Write((o.StartAnimation == null ? "" : o.StartAnimation));
                writer.Write(o.StartHorizontalFlipped);
                {
                    System.Single x = o.StartPosition.X;
                    writer.Write(x);
                    System.Single y = o.StartPosition.Y;
                    writer.Write(y);
                    System.Single z = o.StartPosition.Z;
                    writer.Write(z);
                }
                writer.Write((o.TexturePath == null ? "" : o.TexturePath));
        
	        
	    }

	    public override List<string> GetDependencies(object obj)
	    {
            BasicGameObjectCutsceneCast o = (BasicGameObjectCutsceneCast)obj;
            List<string> output = base.GetDependencies(obj);
            // Appended after the base list, so for a BasicGameObjectCutsceneCast the list ends
            // with the CutsceneCastReadWriter entries followed by this read-writer. Subclasses
            // then append after it.
            output.Add(typeof(BasicGameObjectCutsceneCastReadWriter).AssemblyQualifiedName);

            return output;
        }

	}
}
