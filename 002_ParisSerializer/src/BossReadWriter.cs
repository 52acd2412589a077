/*
 * Saves and loads a Boss's tuning data in binary form, one layer above EnemyReadWriter: Read and
 * Write first call the base class, which handles the inherited enemy fields, and then handle the
 * Boss fields in one fixed order. The two methods must stay in step field for field, because the
 * stream holds no field names and a reader that drifts by even one value misreads everything after
 * it. Plain numbers, flags and strings go straight through BinaryReader and BinaryWriter. Typed
 * values such as animation, sound, group and attack references go through
 * BinaryContentManager.Singleton. The three summon lists are stored as a count followed by that
 * many entries.
 */
using System;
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
using Paris.Engine.Types;
using Paris.Engine.Scene;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Audio;

namespace ParisSerializer
{
    /// <summary>
    /// Defines how to Save and Load BinaryReader and Binary writer.
    /// </summary>
    public class BossReadWriter : EnemyReadWriter
    {
        /// <summary>
        /// The full class name that this serializer is used for.
        /// </summary>
        public override string LinkedClass()
        {
            // Gives the assembly-qualified name of Boss, tying this serializer to that exact type
            // and assembly rather than to a short class name.
            return typeof(Boss).AssemblyQualifiedName;
        }

        /// <summary>
        /// The static version that was used to help ensure save and load with Deltas doesn't cause problems later.
        /// </summary>
        public override int VERSION
        {
            get
            {
                // A fixed constant returned on every call; nothing in this class computes it or
                // compares it against the stream.
                return -764924817;
            }
        }

        /// <summary>
        /// Reads data from the BinaryReader and then populates the given parameter.
        /// </summary>
        /// <param name="reader">The stream to read from.</param>
        /// <param name="obj">The underlying object to load.</param>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // The base class must consume its fields first, since Write emits the enemy fields
            // before any Boss field. After it returns, obj has to hold a Boss, because the cast
            // and every assignment below depend on it.
            base.Read(reader, ref obj);
            Boss objAsBoss = (Boss)obj;
            // Each Vector2 is stored as two floats, X then Y. The corners come in the order
            // BottomLeft, BottomRight, TopLeft, TopRight, the same order Write uses.
            float attackPositionBottomLeft_x = reader.ReadSingle();
            float attackPositionBottomLeft_y = reader.ReadSingle();
            objAsBoss.AttackPositionBottomLeft = new Vector2(attackPositionBottomLeft_x, attackPositionBottomLeft_y);
            float attackPositionBottomRight_x = reader.ReadSingle();
            float attackPositionBottomRight_y = reader.ReadSingle();
            objAsBoss.AttackPositionBottomRight = new Vector2(attackPositionBottomRight_x, attackPositionBottomRight_y);
            float attackPositionTopLeft_x = reader.ReadSingle();
            float attackPositionTopLeft_y = reader.ReadSingle();
            objAsBoss.AttackPositionTopLeft = new Vector2(attackPositionTopLeft_x, attackPositionTopLeft_y);
            float attackPositionTopRight_x = reader.ReadSingle();
            float attackPositionTopRight_y = reader.ReadSingle();
            objAsBoss.AttackPositionTopRight = new Vector2(attackPositionTopRight_x, attackPositionTopRight_y);
            // The content manager reads a value it saved itself and returns it as object, so the
            // cast must name the type that Write passed to Save at this position; a mismatch
            // throws InvalidCastException.
            objAsBoss.BlockEndAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            objAsBoss.BlockStartAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            // The bounce count is a 32-bit int and the deceleration after it is a float. Swapping
            // the read calls would shift every later value, even though both take four bytes.
            objAsBoss.BossDeathBounceCount = reader.ReadInt32();
            objAsBoss.BossDeathBounceDecelX = reader.ReadSingle();
            // Vector3 values are stored as three floats in X, Y, Z order, matching Write.
            float bossDeathBounceHorizontalReboundMultiplier_x = reader.ReadSingle();
            float bossDeathBounceHorizontalReboundMultiplier_y = reader.ReadSingle();
            float bossDeathBounceHorizontalReboundMultiplier_z = reader.ReadSingle();
            objAsBoss.BossDeathBounceHorizontalReboundMultiplier = new Vector3(bossDeathBounceHorizontalReboundMultiplier_x, bossDeathBounceHorizontalReboundMultiplier_y, bossDeathBounceHorizontalReboundMultiplier_z);
            objAsBoss.BossDeathBounceVerticalReboundExtraFactor = reader.ReadSingle();
            objAsBoss.BossDeathBounceVerticalReboundMinSpeedX = reader.ReadSingle();
            objAsBoss.BossDeathBounceVerticalReboundMultiplierX = reader.ReadSingle();
            objAsBoss.BossDeathBounceVerticalReboundZ = reader.ReadSingle();
            objAsBoss.BossDeathCameraBoundsOffsetHorizontal = reader.ReadInt32();
            objAsBoss.BossDeathFallImpulseX = reader.ReadSingle();
            objAsBoss.BossDeathFallImpulseZ = reader.ReadSingle();
            objAsBoss.BossDeathShakeAmplitude = reader.ReadSingle();
            objAsBoss.BossDeathShakeDuration = reader.ReadSingle();
            objAsBoss.BossDeathShakeFrequency = reader.ReadSingle();
            // Sound references round-trip through the content manager in the same way as animation
            // references.
            objAsBoss.BossDeathStaggerStartSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            objAsBoss.EnragedHPRatio = reader.ReadSingle();
            objAsBoss.EnragedMovementSpeedFactor = reader.ReadSingle();
            // The enraged trigger attack is a nested settings object, so the content manager
            // handles its whole layout; this class only casts the result.
            objAsBoss.EnragedTriggerAttack = (Paris.Game.Data.EnemyAttackSettings)BinaryContentManager.Singleton.Read(reader);
            objAsBoss.GrabBreakDuration = reader.ReadSingle();
            float grabBreakHPRange_x = reader.ReadSingle();
            float grabBreakHPRange_y = reader.ReadSingle();
            // A Range is rebuilt from two floats in the order written, Min first and then Max. If
            // Write stored Min 0.2 and Max 0.5, the stream holds 0.2 then 0.5, and those reach the
            // Range constructor in that order.
            objAsBoss.GrabBreakHPRange = new Range(grabBreakHPRange_x, grabBreakHPRange_y);
            // The multiplayer int and float values are delegated to the content manager instead of
            // being read field by field here.
            objAsBoss.GrudgeHitCountEnraged = (Paris.Engine.Data.MultiplayerInt)BinaryContentManager.Singleton.Read(reader);
            objAsBoss.GrudgeRememberDurationEnraged = (Paris.Engine.Data.MultiplayerFloat)BinaryContentManager.Singleton.Read(reader);
            objAsBoss.HopDurationFar = reader.ReadSingle();
            objAsBoss.HopDurationNear = reader.ReadSingle();
            objAsBoss.HopIntensityFar = reader.ReadSingle();
            objAsBoss.HopIntensityNear = reader.ReadSingle();
            // Only the LocID's ID string is stored; a new LocID is built from it on load.
            objAsBoss.HUDName = new LocID(reader.ReadString());
            float initialSummonCooldown_x = reader.ReadSingle();
            float initialSummonCooldown_y = reader.ReadSingle();
            objAsBoss.InitialSummonCooldown = new Range(initialSummonCooldown_x, initialSummonCooldown_y);
            // Write turns a null string into an empty one, so a name that was null before saving
            // comes back as "" after a round trip.
            objAsBoss.InternalName = reader.ReadString();
            objAsBoss.IntroCutsceneObjectName = reader.ReadString();
            objAsBoss.KOFallAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            objAsBoss.KOSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            objAsBoss.KOVOSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            objAsBoss.MaxHPGainPerAdditionalPlayer = reader.ReadInt32();
            objAsBoss.MaxReinforcedHPGainPerAdditionalPlayer = reader.ReadInt32();
            // One BinaryReader boolean, matching the single bool that Write emits.
            objAsBoss.MidBoss = reader.ReadBoolean();
            objAsBoss.OutroCutsceneObjectName = reader.ReadString();
            objAsBoss.PostCreditCutsceneObjectName = reader.ReadString();
            objAsBoss.ProximityClearDelay = reader.ReadSingle();
            objAsBoss.ProximityReactionActivateDelay = reader.ReadSingle();
            // A Rectangle is stored as four ints in X, Y, Width, Height order and rebuilt with the
            // constructor in that same order.
            int proximityReactionZone_x = reader.ReadInt32();
            int proximityReactionZone_y = reader.ReadInt32();
            int proximityReactionZone_width = reader.ReadInt32();
            int proximityReactionZone_height = reader.ReadInt32();
            objAsBoss.ProximityReactionZone = new Rectangle(proximityReactionZone_x, proximityReactionZone_y, proximityReactionZone_width, proximityReactionZone_height);
            objAsBoss.ReinforcedHPRepairDamageThresholdGainPerAdditionalPlayer = reader.ReadInt32();
            objAsBoss.RunEndAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            objAsBoss.RunStartAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            objAsBoss.SummonMaxCount = reader.ReadInt32();
            objAsBoss.SummonMaxCountGainPerAdditionalPlayer = reader.ReadInt32();
            // Each summon list starts with an int count. Entries are appended to the list the Boss
            // already holds, so that list must exist, and any entries already in it stay ahead of
            // the loaded ones. A count of 0 reads nothing more for this list.
            int summons1pCount = reader.ReadInt32();
            for (int i = 0; i < summons1pCount; i++)
            {
                // Every entry is read as a float HPRatio, two floats for SpawnCooldown (Min, Max),
                // a GroupID through the content manager, and a bool SummonOnce. For a count of 2,
                // this sequence runs twice before the 2p count is read.
                Paris.Game.Actor.BossSummonInfo summons1ptemp = new Paris.Game.Actor.BossSummonInfo();
                summons1ptemp.HPRatio = reader.ReadSingle();
                float summons1ptemp_SpawnCooldown_X = reader.ReadSingle();
                float summons1ptemp_SpawnCooldown_Y = reader.ReadSingle();
                summons1ptemp.SpawnCooldown = new Paris.Engine.Types.Range(summons1ptemp_SpawnCooldown_X, summons1ptemp_SpawnCooldown_Y);
                summons1ptemp.SpawnGroup = (Paris.Engine.Scene.GroupID)BinaryContentManager.Singleton.Read(reader);
                summons1ptemp.SummonOnce = reader.ReadBoolean();
                objAsBoss.Summons1p.Add(summons1ptemp);
            }
            // The 2p list uses the same entry layout as the 1p list and has to be read second,
            // because Write emits the lists in 1p, 2p, 4p order.
            int summons2pCount = reader.ReadInt32();
            for (int i = 0; i < summons2pCount; i++)
            {
                Paris.Game.Actor.BossSummonInfo summons2ptemp = new Paris.Game.Actor.BossSummonInfo();
                summons2ptemp.HPRatio = reader.ReadSingle();
                float summons2ptemp_SpawnCooldown_X = reader.ReadSingle();
                float summons2ptemp_SpawnCooldown_Y = reader.ReadSingle();
                summons2ptemp.SpawnCooldown = new Paris.Engine.Types.Range(summons2ptemp_SpawnCooldown_X, summons2ptemp_SpawnCooldown_Y);
                summons2ptemp.SpawnGroup = (Paris.Engine.Scene.GroupID)BinaryContentManager.Singleton.Read(reader);
                summons2ptemp.SummonOnce = reader.ReadBoolean();
                objAsBoss.Summons2p.Add(summons2ptemp);
            }
            // The 4p list comes last; after its entries the reader sits just past this object's
            // data.
            int summons4pCount = reader.ReadInt32();
            for (int i = 0; i < summons4pCount; i++)
            {
                Paris.Game.Actor.BossSummonInfo summons4ptemp = new Paris.Game.Actor.BossSummonInfo();
                summons4ptemp.HPRatio = reader.ReadSingle();
                float summons4ptemp_SpawnCooldown_X = reader.ReadSingle();
                float summons4ptemp_SpawnCooldown_Y = reader.ReadSingle();
                summons4ptemp.SpawnCooldown = new Paris.Engine.Types.Range(summons4ptemp_SpawnCooldown_X, summons4ptemp_SpawnCooldown_Y);
                summons4ptemp.SpawnGroup = (Paris.Engine.Scene.GroupID)BinaryContentManager.Singleton.Read(reader);
                summons4ptemp.SummonOnce = reader.ReadBoolean();
                objAsBoss.Summons4p.Add(summons4ptemp);
            }
        }

        /// <summary>
        /// Save the given variables out to the BinaryWriter.
        /// </summary>
        /// <param name="writer">The stream to save.</param>
        /// <param name="obj">The object to save.</param>
        /// <param name="writeType">If set to <c>true</c> write the type in first.</param>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // The base class writes the inherited enemy fields first, and writeType is passed to
            // it unchanged; this method itself writes no type information.
            base.Write(writer, obj, writeType);
            // obj must be a Boss, or the cast throws before any Boss field is written.
            Boss objAsBoss = (Boss)obj;
            // Each vector is split into its float components, in the same order that Read rebuilds
            // them.
            writer.Write(objAsBoss.AttackPositionBottomLeft.X);
            writer.Write(objAsBoss.AttackPositionBottomLeft.Y);
            writer.Write(objAsBoss.AttackPositionBottomRight.X);
            writer.Write(objAsBoss.AttackPositionBottomRight.Y);
            writer.Write(objAsBoss.AttackPositionTopLeft.X);
            writer.Write(objAsBoss.AttackPositionTopLeft.Y);
            writer.Write(objAsBoss.AttackPositionTopRight.X);
            writer.Write(objAsBoss.AttackPositionTopRight.Y);
            // Typed references go through the content manager with null as the third argument, and
            // Read reads them back with Singleton.Read at the matching position.
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsBoss.BlockEndAnim, null);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsBoss.BlockStartAnim, null);
            // The bounce count is written as a 32-bit int, which is why Read uses ReadInt32 here
            // and not ReadSingle.
            writer.Write(objAsBoss.BossDeathBounceCount);
            writer.Write(objAsBoss.BossDeathBounceDecelX);
            writer.Write(objAsBoss.BossDeathBounceHorizontalReboundMultiplier.X);
            writer.Write(objAsBoss.BossDeathBounceHorizontalReboundMultiplier.Y);
            writer.Write(objAsBoss.BossDeathBounceHorizontalReboundMultiplier.Z);
            writer.Write(objAsBoss.BossDeathBounceVerticalReboundExtraFactor);
            writer.Write(objAsBoss.BossDeathBounceVerticalReboundMinSpeedX);
            writer.Write(objAsBoss.BossDeathBounceVerticalReboundMultiplierX);
            writer.Write(objAsBoss.BossDeathBounceVerticalReboundZ);
            writer.Write(objAsBoss.BossDeathCameraBoundsOffsetHorizontal);
            writer.Write(objAsBoss.BossDeathFallImpulseX);
            writer.Write(objAsBoss.BossDeathFallImpulseZ);
            writer.Write(objAsBoss.BossDeathShakeAmplitude);
            writer.Write(objAsBoss.BossDeathShakeDuration);
            writer.Write(objAsBoss.BossDeathShakeFrequency);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsBoss.BossDeathStaggerStartSound, null);
            writer.Write(objAsBoss.EnragedHPRatio);
            writer.Write(objAsBoss.EnragedMovementSpeedFactor);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsBoss.EnragedTriggerAttack, null);
            writer.Write(objAsBoss.GrabBreakDuration);
            // Range values are written as Min then Max, the order Read passes them back to the
            // Range constructor.
            writer.Write(objAsBoss.GrabBreakHPRange.Min);
            writer.Write(objAsBoss.GrabBreakHPRange.Max);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsBoss.GrudgeHitCountEnraged, null);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsBoss.GrudgeRememberDurationEnraged, null);
            writer.Write(objAsBoss.HopDurationFar);
            writer.Write(objAsBoss.HopDurationNear);
            writer.Write(objAsBoss.HopIntensityFar);
            writer.Write(objAsBoss.HopIntensityNear);
            // Only the ID string of HUDName is written, and Read wraps it back into a LocID.
            writer.Write(objAsBoss.HUDName.ID);
            writer.Write(objAsBoss.InitialSummonCooldown.Min);
            writer.Write(objAsBoss.InitialSummonCooldown.Max);
            // Null strings are written as empty strings, so BinaryWriter always receives a string
            // value; on load they become "".
            writer.Write(objAsBoss.InternalName == null ? "" : objAsBoss.InternalName);
            writer.Write(objAsBoss.IntroCutsceneObjectName == null ? "" : objAsBoss.IntroCutsceneObjectName);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsBoss.KOFallAnim, null);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsBoss.KOSound, null);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsBoss.KOVOSound, null);
            writer.Write(objAsBoss.MaxHPGainPerAdditionalPlayer);
            writer.Write(objAsBoss.MaxReinforcedHPGainPerAdditionalPlayer);
            // A single bool; Read takes it back with ReadBoolean.
            writer.Write(objAsBoss.MidBoss);
            writer.Write(objAsBoss.OutroCutsceneObjectName == null ? "" : objAsBoss.OutroCutsceneObjectName);
            writer.Write(objAsBoss.PostCreditCutsceneObjectName == null ? "" : objAsBoss.PostCreditCutsceneObjectName);
            writer.Write(objAsBoss.ProximityClearDelay);
            writer.Write(objAsBoss.ProximityReactionActivateDelay);
            // Four ints in X, Y, Width, Height order, matching the Rectangle constructor call in
            // Read.
            writer.Write(objAsBoss.ProximityReactionZone.X);
            writer.Write(objAsBoss.ProximityReactionZone.Y);
            writer.Write(objAsBoss.ProximityReactionZone.Width);
            writer.Write(objAsBoss.ProximityReactionZone.Height);
            writer.Write(objAsBoss.ReinforcedHPRepairDamageThresholdGainPerAdditionalPlayer);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsBoss.RunEndAnim, null);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsBoss.RunStartAnim, null);
            writer.Write(objAsBoss.SummonMaxCount);
            writer.Write(objAsBoss.SummonMaxCountGainPerAdditionalPlayer);
            // The count goes first so Read knows how many entries follow. An empty list writes
            // just 0, and Read's loop then does not run.
            writer.Write(objAsBoss.Summons1p.Count);
            for (int i = 0; i < objAsBoss.Summons1p.Count; i++)
            {
                // The five per-entry values must keep this order, because Read fills a new
                // BossSummonInfo in exactly this sequence.
                writer.Write(objAsBoss.Summons1p[i].HPRatio);
                writer.Write(objAsBoss.Summons1p[i].SpawnCooldown.Min);
                writer.Write(objAsBoss.Summons1p[i].SpawnCooldown.Max);
                Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsBoss.Summons1p[i].SpawnGroup, null);
                writer.Write(objAsBoss.Summons1p[i].SummonOnce);
            }
            // The 2p list follows the 1p list with the same count-plus-entries layout.
            writer.Write(objAsBoss.Summons2p.Count);
            for (int i = 0; i < objAsBoss.Summons2p.Count; i++)
            {
                writer.Write(objAsBoss.Summons2p[i].HPRatio);
                writer.Write(objAsBoss.Summons2p[i].SpawnCooldown.Min);
                writer.Write(objAsBoss.Summons2p[i].SpawnCooldown.Max);
                Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsBoss.Summons2p[i].SpawnGroup, null);
                writer.Write(objAsBoss.Summons2p[i].SummonOnce);
            }
            // The 4p list is written last, matching the final loop in Read.
            writer.Write(objAsBoss.Summons4p.Count);
            for (int i = 0; i < objAsBoss.Summons4p.Count; i++)
            {
                writer.Write(objAsBoss.Summons4p[i].HPRatio);
                writer.Write(objAsBoss.Summons4p[i].SpawnCooldown.Min);
                writer.Write(objAsBoss.Summons4p[i].SpawnCooldown.Max);
                Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsBoss.Summons4p[i].SpawnGroup, null);
                writer.Write(objAsBoss.Summons4p[i].SummonOnce);
            }
        }

        /// <summary>
        /// Gets a list of dependent serializers for this object.
        /// </summary>
        /// <param name="obj">The object to examine.</param>
        /// <returns>The list of dependent serializers.</returns>
        public override List<string> GetDependencies(object obj)
        {
            Boss objAsBoss = (Boss)obj;
            // The base list already holds the serializers named by the enemy layers below. This
            // class adds its own name at the end, so the list grows by one at each level of the
            // hierarchy.
            List<string> result = base.GetDependencies(obj);
            result.Add(typeof(BossReadWriter).AssemblyQualifiedName);
            return result;
        }
    }
}
