/*
 * Serializes a QueenOfAnnihilation on top of the boss reader-writer. Base fields come first, then
 * attack and animation IDs through the shared BinaryContentManager, floats for chances, impulse
 * and thresholds, and the Character selector as a plain int. Read and Write list the same fields
 * in the same order, which the format depends on because nothing in the stream labels them.
 * GetDependencies adds both this reader-writer and the nested Queen enum type to the base list.
 */
using Paris;
using Paris.Game.Actor;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Scene;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Audio;
using Paris.Game.Attacks;
using Paris.Game.Camera;
using Paris.Game.Data;
using Paris.Engine.Input;
using Paris.Engine.Types;
using Paris.Engine.Graphics;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.IO;

namespace ParisSerializer
{
    public class QueenOfAnnihilationReadWriter : BossReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.QueenOfAnnihilation).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 1572938671;
            }
        }

        /// <summary>
        /// Creates the queen when obj is null and returns it through ref; base.Read then fills in
        /// the inherited boss fields before any field below is read.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Game.Actor.QueenOfAnnihilation();
            }

            base.Read(reader, ref obj);

            Paris.Game.Actor.QueenOfAnnihilation queenOfAnnihilation = (Paris.Game.Actor.QueenOfAnnihilation)obj;

            queenOfAnnihilation.CentipedeStrikeAttack = (EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
            // Character is read as an int32 and cast straight to the Queen enum with no range
            // check, so any stored number is accepted, including one that matches no named member.
            queenOfAnnihilation.Character = (Paris.Game.Actor.QueenOfAnnihilation.Queen)reader.ReadInt32();
            queenOfAnnihilation.DodgeAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            // This float and the ones that follow are raw four-byte values with no clamping, so a
            // stored chance or threshold comes back exactly as written.
            queenOfAnnihilation.DodgeRangedAttackChance = reader.ReadSingle();
            queenOfAnnihilation.JumpImpulse = reader.ReadSingle();
            queenOfAnnihilation.MeleeBodyCounterAttack = (EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
            queenOfAnnihilation.NegativeWhipAirAttack = (EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
            queenOfAnnihilation.NegativeWhipGroundAttack = (EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
            queenOfAnnihilation.PhaseThresholdHurtDurationFactor = reader.ReadSingle();
            queenOfAnnihilation.SummonExterminaHealthThreshold = reader.ReadSingle();
            queenOfAnnihilation.SummonExtirpiaHealthThreshold = reader.ReadSingle();
            queenOfAnnihilation.TargetSummonAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            queenOfAnnihilation.TargetSummonAttack = (EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
        }

        /// <summary>
        /// writeType only reaches the base; the queen fields are written after the base record
        /// either way.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            Paris.Game.Actor.QueenOfAnnihilation queenOfAnnihilation = (Paris.Game.Actor.QueenOfAnnihilation)obj;

            BinaryContentManager.Singleton.Save(writer, queenOfAnnihilation.CentipedeStrikeAttack);
            // The enum is written as its int value in four bytes, which Read casts back.
            // Renumbering the Queen members would therefore change what previously saved numbers
            // mean.
            writer.Write((int)queenOfAnnihilation.Character);
            BinaryContentManager.Singleton.Save(writer, queenOfAnnihilation.DodgeAnimation);
            writer.Write(queenOfAnnihilation.DodgeRangedAttackChance);
            writer.Write(queenOfAnnihilation.JumpImpulse);
            BinaryContentManager.Singleton.Save(writer, queenOfAnnihilation.MeleeBodyCounterAttack);
            BinaryContentManager.Singleton.Save(writer, queenOfAnnihilation.NegativeWhipAirAttack);
            BinaryContentManager.Singleton.Save(writer, queenOfAnnihilation.NegativeWhipGroundAttack);
            writer.Write(queenOfAnnihilation.PhaseThresholdHurtDurationFactor);
            writer.Write(queenOfAnnihilation.SummonExterminaHealthThreshold);
            writer.Write(queenOfAnnihilation.SummonExtirpiaHealthThreshold);
            BinaryContentManager.Singleton.Save(writer, queenOfAnnihilation.TargetSummonAnimation);
            BinaryContentManager.Singleton.Save(writer, queenOfAnnihilation.TargetSummonAttack);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Actor.QueenOfAnnihilation queenOfAnnihilation = (Paris.Game.Actor.QueenOfAnnihilation)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(QueenOfAnnihilationReadWriter).AssemblyQualifiedName);
            // The Queen enum's assembly-qualified name is listed as well, alongside this
            // reader-writer's own.
            dependencies.Add(typeof(Paris.Game.Actor.QueenOfAnnihilation.Queen).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
