/*
 * Serializes a TrooperShield on top of the enemy data that EnemyReadWriter handles. It adds one
 * attack reference passed to BinaryContentManager.Singleton and two flags, read in the order they
 * are written.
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
using Paris.Game.System.Attacks;


namespace ParisSerializer
{
	public class TrooperShieldReadWriter : EnemyReadWriter
	{
        public override string LinkedClass()
        {
            return (typeof(TrooperShield).AssemblyQualifiedName);
        }
        public override Int32 VERSION
        {
            get
            {
                return (-1619789092);
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new TrooperShield();
            }
            // The enemy base fields come before this type's fields in the stream, so the base read
            // must run first.
            base.Read(reader, ref obj);
            TrooperShield objCast = (TrooperShield)obj;
                
                // The decoded value is cast to DerivedAttackID<MeleeAttackStats>, so a different
                // type stored at this position fails the cast at runtime.
                objCast.CreatorDamageAttack = (DerivedAttackID<MeleeAttackStats>)(object)BinaryContentManager.Singleton.Read(reader);
                objCast.DamageCreatorOnKO = reader.ReadBoolean();
                objCast.StopChargingOnCollideWithPlayfield = reader.ReadBoolean();
        

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            TrooperShield objCast = (TrooperShield)obj;
                
                // Saved first so it lines up with the first read after the base data.
                BinaryContentManager.Singleton.Save(writer, objCast.CreatorDamageAttack, null);
                writer.Write(objCast.DamageCreatorOnKO);
                writer.Write(objCast.StopChargingOnCollideWithPlayfield);
        

		}
		public override List<string> GetDependencies(Object obj)
		{
			TrooperShield objCast = (TrooperShield)obj;
			List<string> ret = base.GetDependencies(obj);
			// Appends this reader-writer's assembly-qualified name to the enemy base list.
			ret.Add(typeof(TrooperShieldReadWriter).AssemblyQualifiedName);
			return (ret);
		}
	}
}
