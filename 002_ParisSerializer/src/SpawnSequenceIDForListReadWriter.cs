/*
 * Serializes SpawnSequenceIDForList, whose only field, Sequence, is handed to
 * BinaryContentManager.Singleton rather than written as primitives. Read creates the instance when
 * it is null, reads the base part, then casts the manager's result to SpawnSequenceID. Write
 * mirrors that order, and GetDependencies appends this read-writer's name to the base list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Game.Actor;

namespace ParisSerializer
{
    public class SpawnSequenceIDForListReadWriter : BinaryReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(SpawnSequenceIDForList).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1825062168; }
        }

        /******************************
         * Read
         ******************************/
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new SpawnSequenceIDForList();
            }

            base.Read(reader, ref obj);

            SpawnSequenceIDForList realObj = (SpawnSequenceIDForList)obj;

            // The manager returns an object that this line casts to SpawnSequenceID, so it relies
            // on the matching Save in Write occupying this position.
            realObj.Sequence = (SpawnSequenceID)BinaryContentManager.Singleton.Read(reader);
        }

        /******************************
         * Save
         ******************************/
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            SpawnSequenceIDForList realObj = (SpawnSequenceIDForList)obj;

            // Written after the base part, so Read finds it in the same place.
            BinaryContentManager.Singleton.Save(writer, realObj.Sequence);
        }

        public override List<String> GetDependencies(object obj)
        {
            SpawnSequenceIDForList realObj = (SpawnSequenceIDForList)obj;
            List<String> dependency = base.GetDependencies(obj);

            dependency.Add(typeof(SpawnSequenceIDForListReadWriter).AssemblyQualifiedName);

            return dependency;
        }
    }
}
