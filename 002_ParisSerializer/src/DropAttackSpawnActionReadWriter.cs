/*
 * Serializes a DropAttackSpawnAction after the spawn-action base data: a flag, a drop actor name,
 * two attack IDs handed to BinaryContentManager.Singleton, and two floats. Read and Write must
 * list these in the same order. The attack IDs sit between inline fields, so a shift would misread
 * everything after them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Paris.Game.Actor;
using Paris.Game.Attacks;


namespace ParisSerializer
{
	public class DropAttackSpawnActionReadWriter : SpawnActionReadWriter
	{
        public override string LinkedClass()
        {
            return (typeof(DropAttackSpawnAction).AssemblyQualifiedName);
        }
        public override Int32 VERSION
        {
            get
            {
                return (-1871412873);
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new DropAttackSpawnAction();
            }
            base.Read(reader, ref obj);
            DropAttackSpawnAction objCast = (DropAttackSpawnAction)obj;
                
                objCast.DespawnActorOnImpact = reader.ReadBoolean();
                // An actor stored as null comes back as an empty string, because Write substitutes
                // "" for null.
                objCast.DropActor = reader.ReadString();
                // The attack IDs are decoded by BinaryContentManager.Singleton and cast to
                // AttackID. The cast fails at runtime if the stream holds a different type at this
                // position.
                objCast.DropAttack = (AttackID)(object)BinaryContentManager.Singleton.Read(reader);
                objCast.ImpactAttack = (AttackID)(object)BinaryContentManager.Singleton.Read(reader);
                objCast.ImpactRadius = reader.ReadSingle();
                objCast.Speed = reader.ReadSingle();
        

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            DropAttackSpawnAction objCast = (DropAttackSpawnAction)obj;
                
                writer.Write(objCast.DespawnActorOnImpact);
                writer.Write(objCast.DropActor == null ? "" : objCast.DropActor);
                // DropAttack is saved before ImpactAttack, matching the read order above.
                BinaryContentManager.Singleton.Save(writer, objCast.DropAttack, null);
                BinaryContentManager.Singleton.Save(writer, objCast.ImpactAttack, null);
                writer.Write(objCast.ImpactRadius);
                writer.Write(objCast.Speed);
        

		}
		public override List<string> GetDependencies(Object obj)
		{
			DropAttackSpawnAction objCast = (DropAttackSpawnAction)obj;
			List<string> ret = base.GetDependencies(obj);
			// Returns the base dependencies plus this reader-writer's assembly-qualified name.
			ret.Add(typeof(DropAttackSpawnActionReadWriter).AssemblyQualifiedName);
			return (ret);
		}
	}
}
