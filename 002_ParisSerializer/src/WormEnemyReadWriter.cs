/*
 * Serializes a WormEnemy on top of EnemyReadWriter's data. It mixes inline numbers and a string
 * with animation and attack IDs that BinaryContentManager.Singleton encodes and decodes. Read and
 * Write follow one fixed sequence of thirteen fields, ordered by field name, so a field added or
 * moved on one side must be mirrored on the other. Otherwise every later value is misread.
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
using Paris.Engine.Graphics.Animations;
using Paris.Game.Attacks;


namespace ParisSerializer
{
	public class WormEnemyReadWriter : EnemyReadWriter
	{
        public override string LinkedClass()
        {
            return (typeof(WormEnemy).AssemblyQualifiedName);
        }
        public override Int32 VERSION
        {
            get
            {
                return (-1285044732);
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new WormEnemy();
            }
            base.Read(reader, ref obj);
            WormEnemy objCast = (WormEnemy)obj;
                
                // BumpCount is the only field here read with ReadInt32, matching the int it is
                // written as.
                objCast.BumpCount = reader.ReadInt32();
                objCast.BumpDelay = reader.ReadSingle();
                // A null BumpHazard is written as "", so it comes back as an empty string.
                objCast.BumpHazard = reader.ReadString();
                // Each animation and attack ID is one call to BinaryContentManager.Singleton. The
                // cast must match the type Write saved at the same position; for example, the
                // fourth field is an AnimationID.
                objCast.DownGoingUndergroundAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
                objCast.EmergeAnticAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
                objCast.EmergeAnticTime = reader.ReadSingle();
                objCast.EmergingAttackID = (AttackID)BinaryContentManager.Singleton.Read(reader);
                objCast.GoingUndergroundAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
                objCast.GrenadeAttackID = (AttackID)BinaryContentManager.Singleton.Read(reader);
                objCast.IdleDuration = reader.ReadSingle();
                // SpawnOffset takes 12 bytes, X, Y and Z as floats, and is rebuilt here as a
                // Vector3.
                float spawnOffset_X = reader.ReadSingle();
                float spawnOffset_Y = reader.ReadSingle();
                float spawnOffset_Z = reader.ReadSingle();
                objCast.SpawnOffset = new Vector3(spawnOffset_X, spawnOffset_Y, spawnOffset_Z);
                objCast.StrongAttackID = (AttackID)BinaryContentManager.Singleton.Read(reader);
                objCast.TimeBeforeEmerging = reader.ReadSingle();
        

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            WormEnemy objCast = (WormEnemy)obj;
                
                writer.Write(objCast.BumpCount);
                writer.Write(objCast.BumpDelay);
                writer.Write(objCast.BumpHazard == null ? "" : objCast.BumpHazard);
                // DownGoingUndergroundAnim and EmergeAnticAnim are saved before EmergeAnticTime,
                // and GoingUndergroundAnim falls between the emerging and grenade attacks, exactly
                // as Read expects.
                BinaryContentManager.Singleton.Save(writer, objCast.DownGoingUndergroundAnim, null);
                BinaryContentManager.Singleton.Save(writer, objCast.EmergeAnticAnim, null);
                writer.Write(objCast.EmergeAnticTime);
                BinaryContentManager.Singleton.Save(writer, objCast.EmergingAttackID, null);
                BinaryContentManager.Singleton.Save(writer, objCast.GoingUndergroundAnim, null);
                BinaryContentManager.Singleton.Save(writer, objCast.GrenadeAttackID, null);
                writer.Write(objCast.IdleDuration);
                writer.Write(objCast.SpawnOffset.X);
                writer.Write(objCast.SpawnOffset.Y);
                writer.Write(objCast.SpawnOffset.Z);
                BinaryContentManager.Singleton.Save(writer, objCast.StrongAttackID, null);
                writer.Write(objCast.TimeBeforeEmerging);
        

		}
		public override List<string> GetDependencies(Object obj)
		{
			WormEnemy objCast = (WormEnemy)obj;
			List<string> ret = base.GetDependencies(obj);
			// Adds this reader-writer's assembly-qualified name to the enemy base list.
			ret.Add(typeof(WormEnemyReadWriter).AssemblyQualifiedName);
			return (ret);
		}
	}
}
