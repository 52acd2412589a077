/*
 * Reads and writes the full state of a CameraBlockTrigger after the GameObject2d fields that the
 * base handles. The stream holds a handle ID as a string, timing floats, flags, an instance zone
 * stored as four integers, an enum stored as an integer, and two count-prefixed lists. Each list
 * element is serialized through BinaryContentManager, so EndBlockInfo and WaveInfo items go
 * through their own read-writers. Read and Write must list the fields in the same order.
 */
namespace ParisSerializer
{
    using Paris.Engine;
    using Paris.Engine.BinaryContent;
    using Paris.Game.Triggers;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Microsoft.Xna.Framework;

    public class CameraBlockTriggerReadWriter : GameObject2dReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Triggers.CameraBlockTrigger).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1310699423;
            }
        }

        public override void Read(BinaryReader reader, ref object obj) 
        {
            if (obj == null)
            {
                obj = new Paris.Game.Triggers.CameraBlockTrigger();
            }
            base.Read(reader, ref obj);
            Paris.Game.Triggers.CameraBlockTrigger data_obj = (Paris.Game.Triggers.CameraBlockTrigger)obj;
			
			// The handle's ID is stored as text and parsed back with new Guid; a string that is
			// not a GUID makes the constructor throw a FormatException.
			data_obj.CameoToFreeHandle = new Paris.Engine.GameObject.GameObjectHandle(new Guid(reader.ReadString()));
            data_obj.DelayStart = reader.ReadSingle();
            
                {
                // A 32-bit count comes before the items; a count of zero adds nothing. Items are
                // appended to whatever the list already holds, because nothing here clears it.
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++) 
            {
                // BinaryContentManager reads one whole nested object, and the cast fails with
                // InvalidCastException if that object is not an EndBlockInfo.
                Paris.Game.Triggers.EndBlockInfo item = (Paris.Game.Triggers.EndBlockInfo)BinaryContentManager.Singleton.Read(reader);
                data_obj.EndOfBlockActivation.Add(item);
            }
                    
};
            data_obj.HasSurvivalBoss = reader.ReadBoolean();
            {
                // Read as X, Y, Width, Height to match the order in which Write emits
                // InstanceZone.
                int x = reader.ReadInt32();
                int y = reader.ReadInt32();
                int width = reader.ReadInt32();
                int height = reader.ReadInt32();
                data_obj.InstanceZone = new Rectangle(x,y,width,height);
            }
            data_obj.IsManagedManually = reader.ReadBoolean();
            data_obj.MaxFlightDelay = reader.ReadSingle();
            data_obj.MaxInFlight = reader.ReadInt32();
            data_obj.MinFlightDelay = reader.ReadSingle();
            data_obj.NeverUnlockCamera = reader.ReadBoolean();
            // The enum is stored as its underlying integer, so changing the numeric values of
            // TriggeredAt would change what older data loads as.
            data_obj.TriggerPoint = (Paris.Game.Triggers.CameraBlockTrigger.TriggeredAt)reader.ReadInt32();
            data_obj.WanderScreenOffsetPositionBottom = reader.ReadSingle();
            data_obj.WanderScreenOffsetPositionMiddle = reader.ReadSingle();
            data_obj.WanderScreenOffsetPositionTop = reader.ReadSingle();
            
                {
                // This uses the same count-then-items layout as the EndOfBlockActivation list,
                // this time for WaveInfo items.
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++) 
            {
                Paris.Game.Triggers.WaveInfo item = (Paris.Game.Triggers.WaveInfo)BinaryContentManager.Singleton.Read(reader);
                data_obj.Waves.Add(item);
            }
                    
}
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, (object)obj, writeType);
            Paris.Game.Triggers.CameraBlockTrigger data_obj = (Paris.Game.Triggers.CameraBlockTrigger)obj;
            // BinaryWriter writes the string with a length prefix, which is what reader.ReadString
            // expects on the Read side.
            writer.Write(data_obj.CameoToFreeHandle.ID.ToString());
            writer.Write(data_obj.DelayStart);
            // The count is written before the items so that Read knows how many nested objects to
            // pull back.
            writer.Write(data_obj.EndOfBlockActivation.Count);
            for(int i = 0; i < data_obj.EndOfBlockActivation.Count; i++)
            {
                BinaryContentManager.Singleton.Save(writer, data_obj.EndOfBlockActivation[i], null);
            }
            
            writer.Write(data_obj.HasSurvivalBoss);
            writer.Write(data_obj.InstanceZone.X);
            writer.Write(data_obj.InstanceZone.Y);
            writer.Write(data_obj.InstanceZone.Width);
            writer.Write(data_obj.InstanceZone.Height);
            writer.Write(data_obj.IsManagedManually);
            writer.Write(data_obj.MaxFlightDelay);
            writer.Write(data_obj.MaxInFlight);
            writer.Write(data_obj.MinFlightDelay);
            writer.Write(data_obj.NeverUnlockCamera);
            // The cast to int mirrors the ReadInt32 in Read.
            writer.Write((int)data_obj.TriggerPoint);
            writer.Write(data_obj.WanderScreenOffsetPositionBottom);
            writer.Write(data_obj.WanderScreenOffsetPositionMiddle);
            writer.Write(data_obj.WanderScreenOffsetPositionTop);
            writer.Write(data_obj.Waves.Count);
            for(int i = 0; i < data_obj.Waves.Count; i++)
            {
                BinaryContentManager.Singleton.Save(writer, data_obj.Waves[i], null);
            }
            
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Triggers.CameraBlockTrigger data_obj = (Paris.Game.Triggers.CameraBlockTrigger)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(CameraBlockTriggerReadWriter).AssemblyQualifiedName);
            // The TriggeredAt enum type is listed because its integer values are part of this
            // layout.
            dependencies.Add(typeof(Paris.Game.Triggers.CameraBlockTrigger.TriggeredAt).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
