using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine.BinaryContent;
using Paris.Engine.Data;
using Paris.Engine.Localisation;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Game.System.Attacks;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Stats;
using Paris.Engine.Types;
using Paris.Engine.Scene;
using Paris.Engine.Audio;

namespace ParisSerializer
{
    /// <summary>
    /// Defines how to Save and Load BinaryReader and Binary writer.
    /// </summary>
    public class EnemyBrawlerReadWriter : EnemyReadWriter
    {
        /// <summary>
        /// The full class name that this serializer is used for.
        /// </summary>
        public override string LinkedClass()
        {
            // Registers this writer for EnemyBrawler objects.
            return typeof(EnemyBrawler).AssemblyQualifiedName;
        }

        /// <summary>
        /// The static version that was used to help ensure save and load with Deltas doesn't cause problems later.
        /// </summary>
        public override int VERSION
        {
            get
            {
                // Opaque layout number for this writer. Keep it paired with the field order below.
                return -1661813815;
            }
        }

        /// <summary>
        /// Reads data from the BinaryReader and then populates the given parameter.
        /// </summary>
        /// <param name="reader">The stream to read from.</param>
        /// <param name="obj">The underlying object to load.</param>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // Creates the object when none is passed, so base.Read fills a real EnemyBrawler.
            if (obj == null)
            {
                obj = new EnemyBrawler();
            }
            // Shared Enemy fields come before the brawler fields in the stream.
            base.Read(reader, ref obj);
            EnemyBrawler objAsEnemyBrawler = (EnemyBrawler)obj;
            // The animation ID is read through the content manager, matching the Save call in
            // Write.
            objAsEnemyBrawler.DodgeAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            // DifficultyFloat is three floats in Easy, Normal, Hard order, 12 bytes. The
            // constructor takes them in that same order.
            float dodgeChance_easy = reader.ReadSingle();
            float dodgeChance_normal = reader.ReadSingle();
            float dodgeChance_hard = reader.ReadSingle();
            objAsEnemyBrawler.DodgeChance = new DifficultyFloat(dodgeChance_easy, dodgeChance_normal, dodgeChance_hard);
            // Derived attack IDs go through the content manager. Their byte size is set by that
            // manager, not here.
            objAsEnemyBrawler.DodgeCounterAttack = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.MeleeAttackStats>)BinaryContentManager.Singleton.Read(reader);
            // The dodge impulse is a Vector3 stored X, Y, Z.
            float dodgeImpulse_x = reader.ReadSingle();
            float dodgeImpulse_y = reader.ReadSingle();
            float dodgeImpulse_z = reader.ReadSingle();
            objAsEnemyBrawler.DodgeImpulse = new Vector3(dodgeImpulse_x, dodgeImpulse_y, dodgeImpulse_z);
            objAsEnemyBrawler.GetUpGrudgeAttack = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.MeleeAttackStats>)BinaryContentManager.Singleton.Read(reader);
            objAsEnemyBrawler.JumpMoveAttack = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.MeleeAttackStats>)BinaryContentManager.Singleton.Read(reader);
            // Same three-float Easy, Normal, Hard layout as DodgeChance.
            float jumpToNewCombatRingChance_easy = reader.ReadSingle();
            float jumpToNewCombatRingChance_normal = reader.ReadSingle();
            float jumpToNewCombatRingChance_hard = reader.ReadSingle();
            objAsEnemyBrawler.JumpToNewCombatRingChance = new DifficultyFloat(jumpToNewCombatRingChance_easy, jumpToNewCombatRingChance_normal, jumpToNewCombatRingChance_hard);
        }

        /// <summary>
        /// Save the given variables out to the BinaryWriter.
        /// </summary>
        /// <param name="writer">The stream to save.</param>
        /// <param name="obj">The object to save.</param>
        /// <param name="writeType">If set to <c>true</c> write the type in first.</param>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Base first, mirroring Read.
            base.Write(writer, obj, writeType);
            EnemyBrawler objAsEnemyBrawler = (EnemyBrawler)obj;
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsEnemyBrawler.DodgeAnim, null);
            // Difficulty values are written Easy, Normal, Hard to match the constructor order used
            // in Read.
            writer.Write(objAsEnemyBrawler.DodgeChance.Easy);
            writer.Write(objAsEnemyBrawler.DodgeChance.Normal);
            writer.Write(objAsEnemyBrawler.DodgeChance.Hard);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsEnemyBrawler.DodgeCounterAttack, null);
            writer.Write(objAsEnemyBrawler.DodgeImpulse.X);
            writer.Write(objAsEnemyBrawler.DodgeImpulse.Y);
            writer.Write(objAsEnemyBrawler.DodgeImpulse.Z);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsEnemyBrawler.GetUpGrudgeAttack, null);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsEnemyBrawler.JumpMoveAttack, null);
            writer.Write(objAsEnemyBrawler.JumpToNewCombatRingChance.Easy);
            writer.Write(objAsEnemyBrawler.JumpToNewCombatRingChance.Normal);
            writer.Write(objAsEnemyBrawler.JumpToNewCombatRingChance.Hard);
        }

        /// <summary>
        /// Gets a list of dependent serializers for this object.
        /// </summary>
        /// <param name="obj">The object to examine.</param>
        /// <returns>The list of dependent serializers.</returns>
        public override List<string> GetDependencies(object obj)
        {
            EnemyBrawler objAsEnemyBrawler = (EnemyBrawler)obj;
            List<string> result = base.GetDependencies(obj);
            // Appends this writer's name to the base list of dependencies.
            result.Add(typeof(EnemyBrawlerReadWriter).AssemblyQualifiedName);
            return result;
        }
    }
}
