/*
 * Copies a Nova player to and from a binary stream, on top of the player read-writer's fields.
 * After the base, both directions handle a count-prefixed list of attack entries and then a
 * duration float. Each entry goes through the shared content manager, and the count tells Read how
 * many entries come next. GetDependencies adds this read-writer's type name to the base list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Paris.Game.Actor;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class NovaReadWriter : PlayerReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Nova).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 401404521; }
        }
        public override void Read(BinaryReader reader, ref Object obj)
        {
            //If the object's being deserialised for the first time we must create the object.
            if ( obj == null )
            {
                obj = new Nova();
            }
            
            base.Read(reader, ref obj );
            Nova data = ( Nova ) ( obj );
            // The count comes first. For example, 3 means three content-manager entries follow and
            // then the duration, while 0 skips the loop.
            int _count = reader.ReadInt32();
            for ( int i = 0; i < _count; ++i )
            {
                Paris.Game.Data.CharacterAttackInfo _local1 = ( Paris.Game.Data.CharacterAttackInfo ) ( BinaryContentManager.Singleton.Read( reader ) );
                // Each entry is added to the list the object already holds; the list is not
                // replaced.
                data.NovaForceAttacks.Add(_local1);
            }
            data.NovaForceDuration = reader.ReadSingle(); 
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
        base.Write(writer, obj, writeType);
        Nova data = ( Nova ) ( obj );
            // The count written here must equal the number of entries saved below, or Read would
            // take the duration bytes as an entry.
            writer.Write(data.NovaForceAttacks.Count);
            for (int i = 0; i < data.NovaForceAttacks.Count; ++i )
            {
                BinaryContentManager.Singleton.Save(writer, data.NovaForceAttacks[i], null);
            }
            writer.Write(data.NovaForceDuration);
        }

        public override List<string> GetDependencies(Object obj)
        {
            Nova data = ( Nova ) ( obj );
        List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(NovaReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

    }
}
