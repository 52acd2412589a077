/*
 * Converts a GameSettings object to and from a flat binary stream, as an extension of
 * GlobalSettingsReadWriter. Read and Write each pass the stream to the base class first and then
 * walk the GameSettings values in one fixed order, so the base part always comes before the
 * GameSettings part. The format stores no field names or tags. Scalars are written as raw values,
 * composite values (colors, vectors, ranges, difficulty triples, impulses, rectangles) are split
 * into their parts, and lists are written as an Int32 count followed by the items. Nested content
 * objects are handed to BinaryContentManager.Singleton. Because of this, any change to one method
 * must be made in the other at the same position. GetDependencies adds this class and the
 * shadow-type enum to the base class's list by assembly-qualified name.
 */
#pragma warning disable 1591 // ignore missing documentation warning

using System;
using System.IO;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Engine.Data;
using Paris.Game.Data;
using Paris.Game.System.Attacks;
using Paris.Game.Menu;
using Paris.Engine.Types;
using Microsoft.Xna.Framework;
using Paris.Game.Effects;
using Paris.Engine.Networking;

namespace ParisSerializer
{
    /// <summary>
    /// This class declares no fields of its own. All state lives in the stream and in the object
    /// passed in, so one instance can serve any number of Read, Write and GetDependencies calls.
    /// The byte layout it produces is the base class's layout followed directly by the GameSettings
    /// values in the order shown below.
    /// </summary>
    public class GameSettingsReadWriter : GlobalSettingsReadWriter
    {
        /// <summary>
        /// Returns the assembly-qualified name of GameSettings, the type that Read creates and that
        /// Write and GetDependencies cast to. The string includes the assembly name, version and
        /// culture as well as the namespace and type name. Moving GameSettings to another assembly
        /// or namespace therefore changes the string this method returns.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(GameSettings).AssemblyQualifiedName;
        }

        /// <summary>
        /// Returns a fixed Int32 constant that overrides the base class member. Nothing in this
        /// class compares it with anything in the stream. Read and Write do not write or check it,
        /// so keeping it in step with the field layout below is up to whatever code consumes
        /// VERSION.
        /// </summary>
        public override int VERSION
        {
            get
            {
                return -596556254;
            }
        }

        /// <summary>
        /// Fills a GameSettings object from the stream. When obj is null, a new instance is created
        /// and handed back through the ref parameter. When obj is not null, the object is filled in
        /// place: scalar and struct values are overwritten, and list values are added to whatever
        /// the lists already hold. Every value is read positionally, so the stream must have been
        /// produced by Write with the same field order and types.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null obj is the case where the caller has no object yet. The new instance is
            // stored back into obj before base.Read runs, so the base class receives the same
            // object that the rest of this method fills.
            if (obj == null)
            {
                obj = new GameSettings();
            }

            // The base class consumes its part of the stream first. This call must stay ahead of
            // every read below, because Write also emits the base part first. If the two were
            // swapped, every GameSettings value would be taken from the base class's bytes.
            base.Read(reader, ref obj);

            // The cast throws InvalidCastException if the caller passed a non-null object of
            // another type. That happens only after base.Read has already consumed its share of
            // the stream.
            var dest = (GameSettings)obj;

            // This is the first GameSettings value. The stream position here is right after the
            // last byte consumed by base.Read.
            dest.ArcadeScoreForContinue = reader.ReadInt32();
            {
                // A difficulty triple is stored as three Int32 values in Easy, Normal, Hard order,
                // 12 bytes in all, matching the three Write calls on the Easy, Normal and Hard
                // members. For example, the values 3, 2, 1 become Easy=3, Normal=2, Hard=1. The
                // reader always takes 4-byte integers here, so the written members must serialize
                // as Int32.
                var arcadeStartingContinueCountEasy = reader.ReadInt32();
                var arcadeStartingContinueCountNormal = reader.ReadInt32();
                var arcadeStartingContinueCountHard = reader.ReadInt32();
                dest.ArcadeStartingContinueCount = new DifficultyInt(arcadeStartingContinueCountEasy, arcadeStartingContinueCountNormal, arcadeStartingContinueCountHard);
            }
            // Four single-precision floats in a row, 4 bytes each, 16 bytes total. The writer
            // emits the same four properties in the same order.
            dest.ArmoredShakeAmplitude = reader.ReadSingle();
            dest.ArmoredShakeDuration = reader.ReadSingle();
            dest.ArmoredShakeFrequency = reader.ReadSingle();
            dest.ArmorFadeOutDuration = reader.ReadSingle();
            {
                // Colors are stored as four single bytes in R, G, B, A order, with each channel
                // from 0 to 255. For example, the bytes 255, 128, 0, 255 rebuild a color with
                // R=255, G=128, B=0 and A=255. Changing the channel order here without changing it
                // in Write would swap channels on load.
                var armorFlashColorRed = reader.ReadByte();
                var armorFlashColorGreen = reader.ReadByte();
                var armorFlashColorBlue = reader.ReadByte();
                var armorFlashColorAlpha = reader.ReadByte();
                dest.ArmorFlashColor = new Microsoft.Xna.Framework.Color(armorFlashColorRed, armorFlashColorGreen, armorFlashColorBlue, armorFlashColorAlpha);
            }

            // Lists are stored as an Int32 count followed by that many items. A count of zero
            // reads nothing more. A negative count also reads nothing, because the loop condition
            // fails at once. Items are added to the list already held by dest, so reading into a
            // pre-filled object makes the list longer instead of replacing its contents.
            int attackGroupsCount = reader.ReadInt32();
            for (int i = 0; i < attackGroupsCount; i++)
            {
                // Each item is read through BinaryContentManager.Singleton, the same manager Write
                // uses through Save. The explicit cast throws InvalidCastException if the object
                // read from the stream is not an EnemyAttackGroupSettings.
                var attackGroupsListItem = (EnemyAttackGroupSettings)BinaryContentManager.Singleton.Read(reader);
                dest.AttackGroups.Add(attackGroupsListItem);
            }
            dest.AttackRisingInputBufferDuration = reader.ReadSingle();
            {
                // A range is stored as two floats, Min then Max, 8 bytes. The values are passed to
                // the Range constructor in that order, and nothing here checks that Min is not
                // greater than Max.
                var backAttackBackDetectionDepthMin = reader.ReadSingle();
                var backAttackBackDetectionDepthMax = reader.ReadSingle();
                dest.BackAttackBackDetectionDepth = new Range(backAttackBackDetectionDepthMin, backAttackBackDetectionDepthMax);
            }
            // A plain float between two ranges. The front-detection range that follows uses the
            // same Min-then-Max layout.
            dest.BackAttackBackDetectionLength = reader.ReadSingle();
            {
                var backAttackFrontDetectionDepthMin = reader.ReadSingle();
                var backAttackFrontDetectionDepthMax = reader.ReadSingle();
                dest.BackAttackFrontDetectionDepth = new Range(backAttackFrontDetectionDepthMin, backAttackFrontDetectionDepthMax);
            }
            dest.BackAttackFrontDetectionLength = reader.ReadSingle();

            // This uses the same count-then-items pattern as AttackGroups. Each element is read
            // through the content manager and must cast to MoveListInfo.
            int basicMoveListCount = reader.ReadInt32();
            for (int i = 0; i < basicMoveListCount; i++)
            {
                var basicMoveListListItem = (MoveListInfo)BinaryContentManager.Singleton.Read(reader);
                dest.BasicMoveList.Add(basicMoveListListItem);
            }
            {
                // A difficulty triple of floats, Easy, Normal, Hard, 12 bytes. It uses the same
                // layout as the integer triples, but with ReadSingle, so the written members must
                // be 4-byte floats for the following bytes to stay aligned.
                var blockParryWindowDurationEasy = reader.ReadSingle();
                var blockParryWindowDurationNormal = reader.ReadSingle();
                var blockParryWindowDurationHard = reader.ReadSingle();
                dest.BlockParryWindowDuration = new DifficultyFloat(blockParryWindowDurationEasy, blockParryWindowDurationNormal, blockParryWindowDurationHard);
            }
            dest.BlockShakeAmplitude = reader.ReadSingle();
            dest.BlockShakeDuration = reader.ReadSingle();
            dest.BlockShakeFrequency = reader.ReadSingle();
            // BinaryReader.ReadBoolean consumes one byte and treats any nonzero value as true.
            // This matches the single byte that BinaryWriter writes for a bool.
            dest.BossHUDEnabled = reader.ReadBoolean();
            dest.BossPostDeathWaitDuration = reader.ReadSingle();
            dest.BurningFlashBlendDuration = reader.ReadSingle();
            {
                // The end color of this effect comes before its durations, and the start color
                // comes after them. The stream follows the order of the statements, not any
                // grouping by meaning, so the positions must match Write exactly.
                var burningFlashEndColorRed = reader.ReadByte();
                var burningFlashEndColorGreen = reader.ReadByte();
                var burningFlashEndColorBlue = reader.ReadByte();
                var burningFlashEndColorAlpha = reader.ReadByte();
                dest.BurningFlashEndColor = new Microsoft.Xna.Framework.Color(burningFlashEndColorRed, burningFlashEndColorGreen, burningFlashEndColorBlue, burningFlashEndColorAlpha);
            }
            dest.BurningFlashEndDuration = reader.ReadSingle();
            dest.BurningFlashHoldDuration = reader.ReadSingle();
            {
                var burningFlashStartColorRed = reader.ReadByte();
                var burningFlashStartColorGreen = reader.ReadByte();
                var burningFlashStartColorBlue = reader.ReadByte();
                var burningFlashStartColorAlpha = reader.ReadByte();
                dest.BurningFlashStartColor = new Microsoft.Xna.Framework.Color(burningFlashStartColorRed, burningFlashStartColorGreen, burningFlashStartColorBlue, burningFlashStartColorAlpha);
            }
            dest.BurningFlashStartDuration = reader.ReadSingle();
            {
                // The attack slots are stored as an integer difficulty triple, Easy, Normal, Hard,
                // read as three Int32 values.
                var combatRingAttackSlotsEasy = reader.ReadInt32();
                var combatRingAttackSlotsNormal = reader.ReadInt32();
                var combatRingAttackSlotsHard = reader.ReadInt32();
                dest.CombatRingAttackSlots = new DifficultyInt(combatRingAttackSlotsEasy, combatRingAttackSlotsNormal, combatRingAttackSlotsHard);
            }
            {
                // A rectangle is stored as four Int32 values, X, Y, Width, Height, 16 bytes. For
                // example, 10, 20, 300, 40 rebuild a rectangle at (10,20) that is 300 wide and 40
                // high.
                var combatRingBuzzAreaX = reader.ReadInt32();
                var combatRingBuzzAreaY = reader.ReadInt32();
                var combatRingBuzzAreaWidth = reader.ReadInt32();
                var combatRingBuzzAreaHeight = reader.ReadInt32();
                dest.CombatRingBuzzArea = new Microsoft.Xna.Framework.Rectangle(combatRingBuzzAreaX, combatRingBuzzAreaY, combatRingBuzzAreaWidth, combatRingBuzzAreaHeight);
            }
            dest.CombatRingBuzzMinDistFromOtherSlots = reader.ReadSingle();
            dest.CombatRingBuzzMinDistFromOwner = reader.ReadSingle();
            dest.CombatRingSlotCloseOffset = reader.ReadSingle();
            dest.CombatRingSlotFarOffset = reader.ReadSingle();
            dest.CombatRingSlotMediumOffset = reader.ReadSingle();
            {
                // The base cooldown is a float difficulty triple. The four per-HP cooldowns after
                // it are plain floats, and they are written in High, Low, Max, Med order, not in
                // order of size.
                var combatRingTokenBaseCooldownEasy = reader.ReadSingle();
                var combatRingTokenBaseCooldownNormal = reader.ReadSingle();
                var combatRingTokenBaseCooldownHard = reader.ReadSingle();
                dest.CombatRingTokenBaseCooldown = new DifficultyFloat(combatRingTokenBaseCooldownEasy, combatRingTokenBaseCooldownNormal, combatRingTokenBaseCooldownHard);
            }
            dest.CombatRingTokenPlayerHighHPCooldown = reader.ReadSingle();
            dest.CombatRingTokenPlayerLowHPCooldown = reader.ReadSingle();
            dest.CombatRingTokenPlayerMaxHPCooldown = reader.ReadSingle();
            dest.CombatRingTokenPlayerMedHPCooldown = reader.ReadSingle();
            {
                // This integer triple sits between float values. A mistaken float read here would
                // reinterpret the integer bits and shift nothing, but it would give meaningless
                // values.
                var combatRingTokensEasy = reader.ReadInt32();
                var combatRingTokensNormal = reader.ReadInt32();
                var combatRingTokensHard = reader.ReadInt32();
                dest.CombatRingTokens = new DifficultyInt(combatRingTokensEasy, combatRingTokensNormal, combatRingTokensHard);
            }
            {
                // A two-dimensional vector is stored as two floats, X then Y, 8 bytes.
                var combatRingWaitSlotOffsetX = reader.ReadSingle();
                var combatRingWaitSlotOffsetY = reader.ReadSingle();
                dest.CombatRingWaitSlotOffset = new Microsoft.Xna.Framework.Vector2(combatRingWaitSlotOffsetX, combatRingWaitSlotOffsetY);
            }
            dest.ComboExpirationTime = reader.ReadSingle();
            dest.ComboExpirationWarningBlinkFrequency = reader.ReadSingle();
            dest.ComboExpirationWarningTime = reader.ReadSingle();
            // This Int32 follows three floats. Each value's width and type must match the writer's
            // call exactly, because BinaryReader simply takes the next 4 bytes in whatever form is
            // asked for.
            dest.ComboStringToReach = reader.ReadInt32();

            // CorpsFiles uses the count-then-items pattern. Each item is read through the content
            // manager and cast to CorpsFileInfo.
            int corpsFilesCount = reader.ReadInt32();
            for (int i = 0; i < corpsFilesCount; i++)
            {
                var corpsFilesListItem = (CorpsFileInfo)BinaryContentManager.Singleton.Read(reader);
                dest.CorpsFiles.Add(corpsFilesListItem);
            }

            // String lists store a count followed by length-prefixed strings. BinaryWriter writes
            // each string as a 7-bit-encoded byte length followed by UTF-8 bytes. For example, a
            // list holding "ab" and "c" takes 4 count bytes + (1+2) + (1+1) = 9 bytes. Write turns
            // null entries into empty strings, so an entry read back is never null.
            int cosmicCubePickupsCount = reader.ReadInt32();
            for (int i = 0; i < cosmicCubePickupsCount; i++)
            {
                var cosmicCubePickupsListItem = reader.ReadString();
                dest.CosmicCubePickups.Add(cosmicCubePickupsListItem);
            }
            // Two plain scalars, an Int32 and then a float, between two lists.
            dest.CosmicDamageAdditionalHits = reader.ReadInt32();
            dest.CosmicDamageInterval = reader.ReadSingle();

            // CosmicVaultItems uses the same manager-based count-then-items pattern, cast to
            // CosmicVaultItem.
            int cosmicVaultItemsCount = reader.ReadInt32();
            for (int i = 0; i < cosmicVaultItemsCount; i++)
            {
                var cosmicVaultItemsListItem = (CosmicVaultItem)BinaryContentManager.Singleton.Read(reader);
                dest.CosmicVaultItems.Add(cosmicVaultItemsListItem);
            }
            dest.DamageCriticalMultiplier = reader.ReadSingle();
            {
                // The damage multiplier is a float difficulty triple, 12 bytes, Easy first.
                var damageDifficultyMultiplierEasy = reader.ReadSingle();
                var damageDifficultyMultiplierNormal = reader.ReadSingle();
                var damageDifficultyMultiplierHard = reader.ReadSingle();
                dest.DamageDifficultyMultiplier = new DifficultyFloat(damageDifficultyMultiplierEasy, damageDifficultyMultiplierNormal, damageDifficultyMultiplierHard);
            }
            {
                // This starts a run of fourteen consecutive colors, 56 bytes with no separators.
                // Inserting or removing one color on only one side would shift every later value
                // by 4 bytes.
                var damageDisplayPlayerAttackerArmorColorRed = reader.ReadByte();
                var damageDisplayPlayerAttackerArmorColorGreen = reader.ReadByte();
                var damageDisplayPlayerAttackerArmorColorBlue = reader.ReadByte();
                var damageDisplayPlayerAttackerArmorColorAlpha = reader.ReadByte();
                dest.DamageDisplayPlayerAttackerArmorColor = new Microsoft.Xna.Framework.Color(damageDisplayPlayerAttackerArmorColorRed, damageDisplayPlayerAttackerArmorColorGreen, damageDisplayPlayerAttackerArmorColorBlue, damageDisplayPlayerAttackerArmorColorAlpha);
            }
            {
                var damageDisplayPlayerAttackerArmorOutlineColorRed = reader.ReadByte();
                var damageDisplayPlayerAttackerArmorOutlineColorGreen = reader.ReadByte();
                var damageDisplayPlayerAttackerArmorOutlineColorBlue = reader.ReadByte();
                var damageDisplayPlayerAttackerArmorOutlineColorAlpha = reader.ReadByte();
                dest.DamageDisplayPlayerAttackerArmorOutlineColor = new Microsoft.Xna.Framework.Color(damageDisplayPlayerAttackerArmorOutlineColorRed, damageDisplayPlayerAttackerArmorOutlineColorGreen, damageDisplayPlayerAttackerArmorOutlineColorBlue, damageDisplayPlayerAttackerArmorOutlineColorAlpha);
            }
            {
                var damageDisplayPlayerAttackerBurnColorRed = reader.ReadByte();
                var damageDisplayPlayerAttackerBurnColorGreen = reader.ReadByte();
                var damageDisplayPlayerAttackerBurnColorBlue = reader.ReadByte();
                var damageDisplayPlayerAttackerBurnColorAlpha = reader.ReadByte();
                dest.DamageDisplayPlayerAttackerBurnColor = new Microsoft.Xna.Framework.Color(damageDisplayPlayerAttackerBurnColorRed, damageDisplayPlayerAttackerBurnColorGreen, damageDisplayPlayerAttackerBurnColorBlue, damageDisplayPlayerAttackerBurnColorAlpha);
            }
            {
                var damageDisplayPlayerAttackerBurnOutlineColorRed = reader.ReadByte();
                var damageDisplayPlayerAttackerBurnOutlineColorGreen = reader.ReadByte();
                var damageDisplayPlayerAttackerBurnOutlineColorBlue = reader.ReadByte();
                var damageDisplayPlayerAttackerBurnOutlineColorAlpha = reader.ReadByte();
                dest.DamageDisplayPlayerAttackerBurnOutlineColor = new Microsoft.Xna.Framework.Color(damageDisplayPlayerAttackerBurnOutlineColorRed, damageDisplayPlayerAttackerBurnOutlineColorGreen, damageDisplayPlayerAttackerBurnOutlineColorBlue, damageDisplayPlayerAttackerBurnOutlineColorAlpha);
            }
            {
                var damageDisplayPlayerAttackerColorRed = reader.ReadByte();
                var damageDisplayPlayerAttackerColorGreen = reader.ReadByte();
                var damageDisplayPlayerAttackerColorBlue = reader.ReadByte();
                var damageDisplayPlayerAttackerColorAlpha = reader.ReadByte();
                dest.DamageDisplayPlayerAttackerColor = new Microsoft.Xna.Framework.Color(damageDisplayPlayerAttackerColorRed, damageDisplayPlayerAttackerColorGreen, damageDisplayPlayerAttackerColorBlue, damageDisplayPlayerAttackerColorAlpha);
            }
            {
                var damageDisplayPlayerAttackerCosmicColorRed = reader.ReadByte();
                var damageDisplayPlayerAttackerCosmicColorGreen = reader.ReadByte();
                var damageDisplayPlayerAttackerCosmicColorBlue = reader.ReadByte();
                var damageDisplayPlayerAttackerCosmicColorAlpha = reader.ReadByte();
                dest.DamageDisplayPlayerAttackerCosmicColor = new Microsoft.Xna.Framework.Color(damageDisplayPlayerAttackerCosmicColorRed, damageDisplayPlayerAttackerCosmicColorGreen, damageDisplayPlayerAttackerCosmicColorBlue, damageDisplayPlayerAttackerCosmicColorAlpha);
            }
            {
                var damageDisplayPlayerAttackerCosmicOutlineColorRed = reader.ReadByte();
                var damageDisplayPlayerAttackerCosmicOutlineColorGreen = reader.ReadByte();
                var damageDisplayPlayerAttackerCosmicOutlineColorBlue = reader.ReadByte();
                var damageDisplayPlayerAttackerCosmicOutlineColorAlpha = reader.ReadByte();
                dest.DamageDisplayPlayerAttackerCosmicOutlineColor = new Microsoft.Xna.Framework.Color(damageDisplayPlayerAttackerCosmicOutlineColorRed, damageDisplayPlayerAttackerCosmicOutlineColorGreen, damageDisplayPlayerAttackerCosmicOutlineColorBlue, damageDisplayPlayerAttackerCosmicOutlineColorAlpha);
            }
            {
                var damageDisplayPlayerAttackerCritColorRed = reader.ReadByte();
                var damageDisplayPlayerAttackerCritColorGreen = reader.ReadByte();
                var damageDisplayPlayerAttackerCritColorBlue = reader.ReadByte();
                var damageDisplayPlayerAttackerCritColorAlpha = reader.ReadByte();
                dest.DamageDisplayPlayerAttackerCritColor = new Microsoft.Xna.Framework.Color(damageDisplayPlayerAttackerCritColorRed, damageDisplayPlayerAttackerCritColorGreen, damageDisplayPlayerAttackerCritColorBlue, damageDisplayPlayerAttackerCritColorAlpha);
            }
            {
                var damageDisplayPlayerAttackerShockColorRed = reader.ReadByte();
                var damageDisplayPlayerAttackerShockColorGreen = reader.ReadByte();
                var damageDisplayPlayerAttackerShockColorBlue = reader.ReadByte();
                var damageDisplayPlayerAttackerShockColorAlpha = reader.ReadByte();
                dest.DamageDisplayPlayerAttackerShockColor = new Microsoft.Xna.Framework.Color(damageDisplayPlayerAttackerShockColorRed, damageDisplayPlayerAttackerShockColorGreen, damageDisplayPlayerAttackerShockColorBlue, damageDisplayPlayerAttackerShockColorAlpha);
            }
            {
                var damageDisplayPlayerAttackerShockOutlineColorRed = reader.ReadByte();
                var damageDisplayPlayerAttackerShockOutlineColorGreen = reader.ReadByte();
                var damageDisplayPlayerAttackerShockOutlineColorBlue = reader.ReadByte();
                var damageDisplayPlayerAttackerShockOutlineColorAlpha = reader.ReadByte();
                dest.DamageDisplayPlayerAttackerShockOutlineColor = new Microsoft.Xna.Framework.Color(damageDisplayPlayerAttackerShockOutlineColorRed, damageDisplayPlayerAttackerShockOutlineColorGreen, damageDisplayPlayerAttackerShockOutlineColorBlue, damageDisplayPlayerAttackerShockOutlineColorAlpha);
            }
            {
                var damageDisplayPlayerAttackerSonicColorRed = reader.ReadByte();
                var damageDisplayPlayerAttackerSonicColorGreen = reader.ReadByte();
                var damageDisplayPlayerAttackerSonicColorBlue = reader.ReadByte();
                var damageDisplayPlayerAttackerSonicColorAlpha = reader.ReadByte();
                dest.DamageDisplayPlayerAttackerSonicColor = new Microsoft.Xna.Framework.Color(damageDisplayPlayerAttackerSonicColorRed, damageDisplayPlayerAttackerSonicColorGreen, damageDisplayPlayerAttackerSonicColorBlue, damageDisplayPlayerAttackerSonicColorAlpha);
            }
            {
                var damageDisplayPlayerAttackerSonicOutlineColorRed = reader.ReadByte();
                var damageDisplayPlayerAttackerSonicOutlineColorGreen = reader.ReadByte();
                var damageDisplayPlayerAttackerSonicOutlineColorBlue = reader.ReadByte();
                var damageDisplayPlayerAttackerSonicOutlineColorAlpha = reader.ReadByte();
                dest.DamageDisplayPlayerAttackerSonicOutlineColor = new Microsoft.Xna.Framework.Color(damageDisplayPlayerAttackerSonicOutlineColorRed, damageDisplayPlayerAttackerSonicOutlineColorGreen, damageDisplayPlayerAttackerSonicOutlineColorBlue, damageDisplayPlayerAttackerSonicOutlineColorAlpha);
            }
            {
                // The two defender colors close the run of damage-display colors. Each is 4 bytes
                // in R, G, B, A order.
                var damageDisplayPlayerDefenderColorRed = reader.ReadByte();
                var damageDisplayPlayerDefenderColorGreen = reader.ReadByte();
                var damageDisplayPlayerDefenderColorBlue = reader.ReadByte();
                var damageDisplayPlayerDefenderColorAlpha = reader.ReadByte();
                dest.DamageDisplayPlayerDefenderColor = new Microsoft.Xna.Framework.Color(damageDisplayPlayerDefenderColorRed, damageDisplayPlayerDefenderColorGreen, damageDisplayPlayerDefenderColorBlue, damageDisplayPlayerDefenderColorAlpha);
            }
            {
                var damageDisplayPlayerDefenderCritColorRed = reader.ReadByte();
                var damageDisplayPlayerDefenderCritColorGreen = reader.ReadByte();
                var damageDisplayPlayerDefenderCritColorBlue = reader.ReadByte();
                var damageDisplayPlayerDefenderCritColorAlpha = reader.ReadByte();
                dest.DamageDisplayPlayerDefenderCritColor = new Microsoft.Xna.Framework.Color(damageDisplayPlayerDefenderCritColorRed, damageDisplayPlayerDefenderCritColorGreen, damageDisplayPlayerDefenderCritColorBlue, damageDisplayPlayerDefenderCritColorAlpha);
            }
            // Two floats follow the color run directly.
            dest.DamagedTargetMaxRange = reader.ReadSingle();
            dest.DamageResistMultiplier = reader.ReadSingle();

            // DamageTypes uses the manager-based list pattern. Each item must cast to DamageType.
            int damageTypesCount = reader.ReadInt32();
            for (int i = 0; i < damageTypesCount; i++)
            {
                var damageTypesListItem = (DamageType)BinaryContentManager.Singleton.Read(reader);
                dest.DamageTypes.Add(damageTypesListItem);
            }
            dest.DeathBlinkDuration = reader.ReadSingle();
            dest.DeathBlinkInterval = reader.ReadSingle();
            {
                // The default attack depth is a Min-then-Max range of two floats.
                var defaultAttackDepthMin = reader.ReadSingle();
                var defaultAttackDepthMax = reader.ReadSingle();
                dest.DefaultAttackDepth = new Range(defaultAttackDepthMin, defaultAttackDepthMax);
            }

            // A string list of default characters. A null entry written by Write comes back as an
            // empty string.
            int defaultCharactersCount = reader.ReadInt32();
            for (int i = 0; i < defaultCharactersCount; i++)
            {
                var defaultCharactersListItem = reader.ReadString();
                dest.DefaultCharacters.Add(defaultCharactersListItem);
            }
            dest.DefaultHurtDuration = reader.ReadSingle();
            {
                // An impulse is stored as two floats, Speed then Deceleration, 8 bytes. They go to
                // the Impulse constructor in that order.
                var defaultPushbackImpulseSpeed = reader.ReadSingle();
                var defaultPushbackImpulseDeceleration = reader.ReadSingle();
                dest.DefaultPushbackImpulse = new Impulse(defaultPushbackImpulseSpeed, defaultPushbackImpulseDeceleration);
            }
            {
                // The default vulnerability depth is another Min-then-Max float range.
                var defaultVulnerabilityDepthMin = reader.ReadSingle();
                var defaultVulnerabilityDepthMax = reader.ReadSingle();
                dest.DefaultVulnerabilityDepth = new Range(defaultVulnerabilityDepthMin, defaultVulnerabilityDepthMax);
            }
            dest.DiveKickGravity = reader.ReadSingle();
            dest.DiveKickGroundImpactFreeze = reader.ReadSingle();
            dest.DiveKickGroundImpactHeight = reader.ReadSingle();
            {
                // The reach and shake-intensity values in this block are X-then-Y vectors,
                // separated by a single float shake duration.
                var diveKickGroundImpactReachX = reader.ReadSingle();
                var diveKickGroundImpactReachY = reader.ReadSingle();
                dest.DiveKickGroundImpactReach = new Microsoft.Xna.Framework.Vector2(diveKickGroundImpactReachX, diveKickGroundImpactReachY);
            }
            dest.DiveKickGroundImpactShakeDuration = reader.ReadSingle();
            {
                var diveKickGroundImpactShakeIntensityX = reader.ReadSingle();
                var diveKickGroundImpactShakeIntensityY = reader.ReadSingle();
                dest.DiveKickGroundImpactShakeIntensity = new Microsoft.Xna.Framework.Vector2(diveKickGroundImpactShakeIntensityX, diveKickGroundImpactShakeIntensityY);
            }
            dest.DiveKickInitialVerticalSpeed = reader.ReadSingle();
            dest.DodgeAcceleration = reader.ReadSingle();
            dest.DodgeDeceleration = reader.ReadSingle();
            dest.DodgePerfectWindowDuration = reader.ReadSingle();
            dest.DodgeSpeed = reader.ReadSingle();
            // An Int32 placed among floats. Its 4 bytes are taken as an integer, in step with the
            // writer's integer property.
            dest.DoubleHPMultiplier = reader.ReadInt32();
            dest.EnemyComboLungeAccel = reader.ReadSingle();
            dest.EnemyComboLungeExtraReach = reader.ReadSingle();
            dest.EnemyComboLungeSpeed = reader.ReadSingle();
            {
                var enemyDeathDimEndColorRed = reader.ReadByte();
                var enemyDeathDimEndColorGreen = reader.ReadByte();
                var enemyDeathDimEndColorBlue = reader.ReadByte();
                var enemyDeathDimEndColorAlpha = reader.ReadByte();
                dest.EnemyDeathDimEndColor = new Microsoft.Xna.Framework.Color(enemyDeathDimEndColorRed, enemyDeathDimEndColorGreen, enemyDeathDimEndColorBlue, enemyDeathDimEndColorAlpha);
            }
            dest.EnemyDeathDimFadeInDuration = reader.ReadSingle();
            {
                var enemyDeathDimStartColorRed = reader.ReadByte();
                var enemyDeathDimStartColorGreen = reader.ReadByte();
                var enemyDeathDimStartColorBlue = reader.ReadByte();
                var enemyDeathDimStartColorAlpha = reader.ReadByte();
                dest.EnemyDeathDimStartColor = new Microsoft.Xna.Framework.Color(enemyDeathDimStartColorRed, enemyDeathDimStartColorGreen, enemyDeathDimStartColorBlue, enemyDeathDimStartColorAlpha);
            }
            dest.EnemyDeathFlashBlendDuration = reader.ReadSingle();
            // The blend and end step counts are Int32 values that alternate with float durations.
            // The order is duration, count, duration, count, which is the order Write uses.
            dest.EnemyDeathFlashBlendStepCount = reader.ReadInt32();
            dest.EnemyDeathFlashEndDuration = reader.ReadSingle();
            dest.EnemyDeathFlashEndStepCount = reader.ReadInt32();
            {
                // The end color and start color of the death flash are read back to back, end
                // first.
                var enemyDeathFlashFlashEndColorRed = reader.ReadByte();
                var enemyDeathFlashFlashEndColorGreen = reader.ReadByte();
                var enemyDeathFlashFlashEndColorBlue = reader.ReadByte();
                var enemyDeathFlashFlashEndColorAlpha = reader.ReadByte();
                dest.EnemyDeathFlashFlashEndColor = new Microsoft.Xna.Framework.Color(enemyDeathFlashFlashEndColorRed, enemyDeathFlashFlashEndColorGreen, enemyDeathFlashFlashEndColorBlue, enemyDeathFlashFlashEndColorAlpha);
            }
            {
                var enemyDeathFlashFlashStartColorRed = reader.ReadByte();
                var enemyDeathFlashFlashStartColorGreen = reader.ReadByte();
                var enemyDeathFlashFlashStartColorBlue = reader.ReadByte();
                var enemyDeathFlashFlashStartColorAlpha = reader.ReadByte();
                dest.EnemyDeathFlashFlashStartColor = new Microsoft.Xna.Framework.Color(enemyDeathFlashFlashStartColorRed, enemyDeathFlashFlashStartColorGreen, enemyDeathFlashFlashStartColorBlue, enemyDeathFlashFlashStartColorAlpha);
            }
            dest.EnemyDeathFlashHoldDuration = reader.ReadSingle();
            {
                var enemyDeathFlashPreFlashColorRed = reader.ReadByte();
                var enemyDeathFlashPreFlashColorGreen = reader.ReadByte();
                var enemyDeathFlashPreFlashColorBlue = reader.ReadByte();
                var enemyDeathFlashPreFlashColorAlpha = reader.ReadByte();
                dest.EnemyDeathFlashPreFlashColor = new Microsoft.Xna.Framework.Color(enemyDeathFlashPreFlashColorRed, enemyDeathFlashPreFlashColorGreen, enemyDeathFlashPreFlashColorBlue, enemyDeathFlashPreFlashColorAlpha);
            }
            dest.EnemyDeathFlashStartDuration = reader.ReadSingle();
            dest.EnemyDeathFlashStartStepCount = reader.ReadInt32();
            // This begins a long stretch of plain scalars. Each is read with the method that
            // matches the writer's property type: ReadSingle for floats and ReadInt32 for
            // integers.
            dest.EnemyReachableHeight = reader.ReadSingle();
            dest.EnemyStrongGrabReactionDuration = reader.ReadSingle();
            dest.EnemyWeakGrabReactionDuration = reader.ReadSingle();
            dest.EnergyPerBar = reader.ReadInt32();
            dest.EnergyRegenConcentrationMultiplier = reader.ReadInt32();
            dest.EnergyRegenCount = reader.ReadInt32();
            dest.EnergyRegenInterval = reader.ReadSingle();
            dest.ExtraJumpDoubleTapTime = reader.ReadSingle();
            dest.FallInHoleDamage = reader.ReadInt32();
            dest.FallInHoleDuration = reader.ReadSingle();
            dest.FallInHoleMessageDelay = reader.ReadSingle();
            dest.FasterEnemiesDefaultMoveSpeedFactor = reader.ReadSingle();
            // A single string setting. Write replaces null with an empty string, so this property
            // is never null after a read.
            dest.FirstStageName = reader.ReadString();
            dest.FlightFloorOffset = reader.ReadSingle();
            dest.FlightHomingLengthScale = reader.ReadSingle();
            dest.FlightHomingRadiusScale = reader.ReadSingle();
            dest.FlightHomingSpeedScale = reader.ReadSingle();
            dest.FlyingDragAcceleration = reader.ReadSingle();
            dest.FlyingDragDeceleration = reader.ReadSingle();
            dest.FlyingZAcceleration = reader.ReadSingle();
            dest.FlyingZMaxSpeed = reader.ReadSingle();
            // Three length-prefixed strings read in a row. Each is null-guarded the same way on
            // the write side.
            dest.GameContextEntryPoint = reader.ReadString();
            dest.GameContextLogo = reader.ReadString();
            dest.GameContextMainMenu = reader.ReadString();
            dest.GrabFacingDistanceThreshold = reader.ReadSingle();
            dest.GrabHUDFlashInterval = reader.ReadSingle();
            {
                // The HUD offset is an X-then-Y float vector.
                var grabHUDOffsetX = reader.ReadSingle();
                var grabHUDOffsetY = reader.ReadSingle();
                dest.GrabHUDOffset = new Microsoft.Xna.Framework.Vector2(grabHUDOffsetX, grabHUDOffsetY);
            }
            dest.GrabReactionLengthReductionPerInput = reader.ReadSingle();
            dest.GrabReactionMinimumLengthFactor = reader.ReadSingle();
            dest.GrabReactionPushAwayShakeAmplitude = reader.ReadSingle();
            dest.GrabReactionPushAwayShakeDuration = reader.ReadSingle();
            dest.GrabReactionPushAwayShakeFrequency = reader.ReadSingle();
            dest.GrabReactionShakeAmplitude = reader.ReadSingle();
            dest.GrabReactionShakeDuration = reader.ReadSingle();
            dest.GrabReactionShakeFrequency = reader.ReadSingle();
            dest.GrabTriggerDelay = reader.ReadSingle();
            dest.GravityAcceleration = reader.ReadSingle();
            dest.GravityMaxSpeed = reader.ReadSingle();

            // HeroRanks uses the manager-based list pattern. Each item must cast to HeroRank.
            int heroRanksCount = reader.ReadInt32();
            for (int i = 0; i < heroRanksCount; i++)
            {
                var heroRanksListItem = (HeroRank)BinaryContentManager.Singleton.Read(reader);
                dest.HeroRanks.Add(heroRanksListItem);
            }
            // An Int32 reward is followed by two floats and then an Int32 cost. The mixed types
            // must match the writer one for one.
            dest.HeroSwapAttackHitComboPointEnergyReward = reader.ReadInt32();
            dest.HeroSwapAttackLinkTimeWindow = reader.ReadSingle();
            dest.HeroSwapCancelIntoPowerAttackTimeWindow = reader.ReadSingle();
            dest.HeroSwapEnergyCost = reader.ReadInt32();
            {
                // The fade color and flash color of the hero swap are two colors in a row, 8
                // bytes.
                var heroSwapFadeColorRed = reader.ReadByte();
                var heroSwapFadeColorGreen = reader.ReadByte();
                var heroSwapFadeColorBlue = reader.ReadByte();
                var heroSwapFadeColorAlpha = reader.ReadByte();
                dest.HeroSwapFadeColor = new Microsoft.Xna.Framework.Color(heroSwapFadeColorRed, heroSwapFadeColorGreen, heroSwapFadeColorBlue, heroSwapFadeColorAlpha);
            }
            {
                var heroSwapFlashColorRed = reader.ReadByte();
                var heroSwapFlashColorGreen = reader.ReadByte();
                var heroSwapFlashColorBlue = reader.ReadByte();
                var heroSwapFlashColorAlpha = reader.ReadByte();
                dest.HeroSwapFlashColor = new Microsoft.Xna.Framework.Color(heroSwapFlashColorRed, heroSwapFlashColorGreen, heroSwapFlashColorBlue, heroSwapFlashColorAlpha);
            }
            dest.HeroSwapFreezeFrameSpriteFlashDuration = reader.ReadSingle();
            dest.HeroSwapFreezeFrameSwapAnimationDuration = reader.ReadSingle();
            dest.HeroSwapFXDuration = reader.ReadSingle();
            dest.HitShakeAmplitude = reader.ReadSingle();
            dest.HitShakeDuration = reader.ReadSingle();
            dest.HitShakeFrequency = reader.ReadSingle();
            {
                // The HP refill tick time is a float difficulty triple, Easy, Normal, Hard.
                var hPRefillTickTimeEasy = reader.ReadSingle();
                var hPRefillTickTimeNormal = reader.ReadSingle();
                var hPRefillTickTimeHard = reader.ReadSingle();
                dest.HPRefillTickTime = new DifficultyFloat(hPRefillTickTimeEasy, hPRefillTickTimeNormal, hPRefillTickTimeHard);
            }
            dest.InCombatTimer = reader.ReadSingle();
            dest.InputBackBufferDuration = reader.ReadSingle();
            dest.InputMenuPauseBackBufferDuration = reader.ReadSingle();
            dest.JumpGravityAcceleration = reader.ReadSingle();
            dest.JumpImpulse = reader.ReadSingle();
            dest.JumpMoveAcceleration = reader.ReadSingle();
            dest.JumpPeakRequiredSpeed = reader.ReadSingle();

            // KnockdownTypes uses the manager-based list pattern, cast to KnockdownType.
            int knockdownTypesCount = reader.ReadInt32();
            for (int i = 0; i < knockdownTypesCount; i++)
            {
                var knockdownTypesListItem = (KnockdownType)BinaryContentManager.Singleton.Read(reader);
                dest.KnockdownTypes.Add(knockdownTypesListItem);
            }
            dest.KODurationMulti = reader.ReadSingle();
            dest.KODurationSingle = reader.ReadSingle();
            // A path string among numbers. It is null-guarded on the write side and so is never
            // null after a read.
            dest.KOFallenHeroPath = reader.ReadString();
            dest.MaxEnergyBarCount = reader.ReadInt32();
            dest.MaxHeroLimitPerPlayer = reader.ReadInt32();
            dest.MaxHopStepSize = reader.ReadSingle();

            // Network channels do not go through the content manager. Each entry is written inline
            // as one byte followed by one string. For example, channel 2 named "chat" takes 1 +
            // (1+4) = 6 bytes after the list's 4-byte count.
            int networkChannelsCount = reader.ReadInt32();
            for (int i = 0; i < networkChannelsCount; i++)
            {
                // A fresh NetworkChannelInfo is built for every entry, and Channel is set before
                // Name to follow the stream order.
                var networkChannelsListItem = new NetworkChannelInfo();
                networkChannelsListItem.Channel = reader.ReadByte();
                networkChannelsListItem.Name = reader.ReadString();
                dest.NetworkChannels.Add(networkChannelsListItem);
            }
            dest.OldSchoolSuperCost = reader.ReadInt32();
            // Another null-guarded path string.
            dest.OpeningVideoPath = reader.ReadString();
            dest.ParryShakeAmplitude = reader.ReadSingle();
            dest.ParryShakeDuration = reader.ReadSingle();
            dest.ParryShakeFrequency = reader.ReadSingle();
            {
                // The parry stagger impulse is stored as Speed then Deceleration.
                var parryStaggerImpulseSpeed = reader.ReadSingle();
                var parryStaggerImpulseDeceleration = reader.ReadSingle();
                dest.ParryStaggerImpulse = new Impulse(parryStaggerImpulseSpeed, parryStaggerImpulseDeceleration);
            }
            dest.ParryStaggerRange = reader.ReadSingle();

            // This starts eight string lists in a row. Each one is a separate Int32 count followed
            // by its strings. An empty list costs only its 4 count bytes, so all eight empty lists
            // take 32 bytes.
            int particleHitBlockedVFXPathCount = reader.ReadInt32();
            for (int i = 0; i < particleHitBlockedVFXPathCount; i++)
            {
                var particleHitBlockedVFXPathListItem = reader.ReadString();
                dest.ParticleHitBlockedVFXPath.Add(particleHitBlockedVFXPathListItem);
            }

            int particleHitCosmicFXPathCount = reader.ReadInt32();
            for (int i = 0; i < particleHitCosmicFXPathCount; i++)
            {
                var particleHitCosmicFXPathListItem = reader.ReadString();
                dest.ParticleHitCosmicFXPath.Add(particleHitCosmicFXPathListItem);
            }

            int particleHitElectricVFXPathCount = reader.ReadInt32();
            for (int i = 0; i < particleHitElectricVFXPathCount; i++)
            {
                var particleHitElectricVFXPathListItem = reader.ReadString();
                dest.ParticleHitElectricVFXPath.Add(particleHitElectricVFXPathListItem);
            }

            int particleHitFireFXPathCount = reader.ReadInt32();
            for (int i = 0; i < particleHitFireFXPathCount; i++)
            {
                var particleHitFireFXPathListItem = reader.ReadString();
                dest.ParticleHitFireFXPath.Add(particleHitFireFXPathListItem);
            }

            int particleHitFocusVFXPathCount = reader.ReadInt32();
            for (int i = 0; i < particleHitFocusVFXPathCount; i++)
            {
                var particleHitFocusVFXPathListItem = reader.ReadString();
                dest.ParticleHitFocusVFXPath.Add(particleHitFocusVFXPathListItem);
            }

            int particleHitLightVFXPathCount = reader.ReadInt32();
            for (int i = 0; i < particleHitLightVFXPathCount; i++)
            {
                var particleHitLightVFXPathListItem = reader.ReadString();
                dest.ParticleHitLightVFXPath.Add(particleHitLightVFXPathListItem);
            }

            int particleHitParryFXPathCount = reader.ReadInt32();
            for (int i = 0; i < particleHitParryFXPathCount; i++)
            {
                var particleHitParryFXPathListItem = reader.ReadString();
                dest.ParticleHitParryFXPath.Add(particleHitParryFXPathListItem);
            }

            int particleHitSonicFXPathCount = reader.ReadInt32();
            for (int i = 0; i < particleHitSonicFXPathCount; i++)
            {
                var particleHitSonicFXPathListItem = reader.ReadString();
                dest.ParticleHitSonicFXPath.Add(particleHitSonicFXPathListItem);
            }
            // A single Int32 comes before the passive-ability default flash color.
            dest.PassiveAbilitiesUnlockRank = reader.ReadInt32();
            {
                var passiveAbilityDefaultFlashColorRed = reader.ReadByte();
                var passiveAbilityDefaultFlashColorGreen = reader.ReadByte();
                var passiveAbilityDefaultFlashColorBlue = reader.ReadByte();
                var passiveAbilityDefaultFlashColorAlpha = reader.ReadByte();
                dest.PassiveAbilityDefaultFlashColor = new Microsoft.Xna.Framework.Color(passiveAbilityDefaultFlashColorRed, passiveAbilityDefaultFlashColorGreen, passiveAbilityDefaultFlashColorBlue, passiveAbilityDefaultFlashColorAlpha);
            }
            dest.PassiveAbilityFlashDefaultFadeInDuration = reader.ReadSingle();
            dest.PassiveAbilityFlashDefaultFadeOutDuration = reader.ReadSingle();
            // This opacity step count is an Int32 that follows two float fade durations.
            dest.PassiveAbilityFlashDefaultOpacityStepCount = reader.ReadInt32();
            // The actor template name is a null-guarded string.
            dest.PlayerDefaultActorTemplate = reader.ReadString();
            // This is a single content object, not a list. BinaryContentManager reads it, and it
            // must cast to KnockdownTypeID. It pairs with the one Save call that Write makes for
            // the same property.
            dest.PlayerFallbackKnockdownType = (KnockdownTypeID)BinaryContentManager.Singleton.Read(reader);
            dest.PlayerGetUpInvulnerabilityDuration = reader.ReadSingle();
            dest.PlayerMoveSpeedFactorWhenReversing = reader.ReadSingle();
            {
                // The pickup collection depth is a Min-then-Max float range.
                var playerPickupCollectionDepthMin = reader.ReadSingle();
                var playerPickupCollectionDepthMax = reader.ReadSingle();
                dest.PlayerPickupCollectionDepth = new Range(playerPickupCollectionDepthMin, playerPickupCollectionDepthMax);
            }
            dest.PlayerRespawnInvulnerabilityDuration = reader.ReadSingle();
            // An Int32 hit count is followed by a float window duration.
            dest.QuickHitCountForPlayerKnockdown = reader.ReadInt32();
            dest.QuickHitWindowDurationForPlayerKnockdown = reader.ReadSingle();
            {
                // Regen, slow and stagger effects each store a color, an Int32 opacity step count
                // and float fade durations. The exact sequence differs per effect, so each block
                // must be kept as written.
                var regenFxFlashColorRed = reader.ReadByte();
                var regenFxFlashColorGreen = reader.ReadByte();
                var regenFxFlashColorBlue = reader.ReadByte();
                var regenFxFlashColorAlpha = reader.ReadByte();
                dest.RegenFxFlashColor = new Microsoft.Xna.Framework.Color(regenFxFlashColorRed, regenFxFlashColorGreen, regenFxFlashColorBlue, regenFxFlashColorAlpha);
            }
            dest.RegenFxFlashDefaultOpacityStepCount = reader.ReadInt32();
            dest.RegenSlashFadeInDuration = reader.ReadSingle();
            dest.RegenSlashFadeOutDuration = reader.ReadSingle();
            {
                var reinforcedBreakFlashColorRed = reader.ReadByte();
                var reinforcedBreakFlashColorGreen = reader.ReadByte();
                var reinforcedBreakFlashColorBlue = reader.ReadByte();
                var reinforcedBreakFlashColorAlpha = reader.ReadByte();
                dest.ReinforcedBreakFlashColor = new Microsoft.Xna.Framework.Color(reinforcedBreakFlashColorRed, reinforcedBreakFlashColorGreen, reinforcedBreakFlashColorBlue, reinforcedBreakFlashColorAlpha);
            }
            dest.ReinforcedBreakFlashFadeOutDuration = reader.ReadSingle();
            // The break effect path is a string stored in the middle of the float shake values.
            dest.ReinforcedBreakFXPath = reader.ReadString();
            dest.ReinforcedBreakShakeAmplitude = reader.ReadSingle();
            dest.ReinforcedBreakShakeDuration = reader.ReadSingle();
            dest.ReinforcedBreakShakeFrequency = reader.ReadSingle();
            {
                var reinforcedFlashColorRed = reader.ReadByte();
                var reinforcedFlashColorGreen = reader.ReadByte();
                var reinforcedFlashColorBlue = reader.ReadByte();
                var reinforcedFlashColorAlpha = reader.ReadByte();
                dest.ReinforcedFlashColor = new Microsoft.Xna.Framework.Color(reinforcedFlashColorRed, reinforcedFlashColorGreen, reinforcedFlashColorBlue, reinforcedFlashColorAlpha);
            }
            dest.ReinforcedFlashFadeOutDuration = reader.ReadSingle();
            dest.RoundOffAcceleration = reader.ReadSingle();
            dest.RoundOffDeceleration = reader.ReadSingle();
            dest.RoundOffSpeed = reader.ReadSingle();
            // The shadow type is stored as its underlying Int32. The cast accepts any integer, so
            // a number with no named member in ShadowTypes still becomes a value of that enum
            // type.
            dest.ShadowType = (ShadowRenderer.ShadowTypes)reader.ReadInt32();
            dest.ShowPlayerIdDoubleTapTimer = reader.ReadSingle();
            dest.SlowedMovementSpeedFactor = reader.ReadSingle();
            {
                var slowFxFlashColorRed = reader.ReadByte();
                var slowFxFlashColorGreen = reader.ReadByte();
                var slowFxFlashColorBlue = reader.ReadByte();
                var slowFxFlashColorAlpha = reader.ReadByte();
                dest.SlowFxFlashColor = new Microsoft.Xna.Framework.Color(slowFxFlashColorRed, slowFxFlashColorGreen, slowFxFlashColorBlue, slowFxFlashColorAlpha);
            }
            dest.SlowFxFlashDefaultOpacityStepCount = reader.ReadInt32();
            dest.SlowFxFlashFadeInDuration = reader.ReadSingle();
            dest.SlowFxFlashFadeOutDuration = reader.ReadSingle();
            // This begins a run of special-attack timing floats and one X-then-Y HUD offset
            // vector.
            dest.SpecialActivationScreenDimInOutDuration = reader.ReadSingle();
            dest.SpecialActivationScreenDimOpacity = reader.ReadSingle();
            dest.SpecialAttackReminderBlinkInDuration = reader.ReadSingle();
            dest.SpecialAttackReminderBlinkInterval = reader.ReadSingle();
            dest.SpecialAttackReminderBlinkOutDuration = reader.ReadSingle();
            dest.SpecialAttackReminderDuration = reader.ReadSingle();
            {
                var specialAttackReminderHUDOffsetX = reader.ReadSingle();
                var specialAttackReminderHUDOffsetY = reader.ReadSingle();
                dest.SpecialAttackReminderHUDOffset = new Microsoft.Xna.Framework.Vector2(specialAttackReminderHUDOffsetX, specialAttackReminderHUDOffsetY);
            }
            dest.SpecialAttackReminderInitialDelay = reader.ReadSingle();
            dest.SpecialAttackReminderRepeatDelay = reader.ReadSingle();
            // The HUD animation set name is a null-guarded string.
            dest.SpecialHUDAnimationSet = reader.ReadString();
            dest.SpecialReleaseBufferDuration = reader.ReadSingle();
            dest.SpecialReleaseTimeOutDuration = reader.ReadSingle();
            dest.SpecialTeamUpHoldDelay = reader.ReadSingle();
            dest.SpecialTeamUpHoldDuration = reader.ReadSingle();
            // A run of sprint timing and speed floats, each 4 bytes.
            dest.SprintAnalogDoubleTapTime = reader.ReadSingle();
            dest.SprintAnalogFlickTime = reader.ReadSingle();
            dest.SprintDeceleration = reader.ReadSingle();
            dest.SprintDigitalDoubleTapTime = reader.ReadSingle();
            dest.SprintMaxVerticalSpeed = reader.ReadSingle();
            dest.SprintMinimumDuration = reader.ReadSingle();
            {
                var staggerFxFlashColorRed = reader.ReadByte();
                var staggerFxFlashColorGreen = reader.ReadByte();
                var staggerFxFlashColorBlue = reader.ReadByte();
                var staggerFxFlashColorAlpha = reader.ReadByte();
                dest.StaggerFxFlashColor = new Microsoft.Xna.Framework.Color(staggerFxFlashColorRed, staggerFxFlashColorGreen, staggerFxFlashColorBlue, staggerFxFlashColorAlpha);
            }
            // The stagger step count is an Int32 inside the stagger float values.
            dest.StaggerFxFlashDefaultOpacityStepCount = reader.ReadInt32();
            dest.StaggerFxFlashFadeInDuration = reader.ReadSingle();
            dest.StaggerFxFlashFadeOutDuration = reader.ReadSingle();
            dest.StaggerShakeAmplitude = reader.ReadSingle();
            dest.StaggerShakeDuration = reader.ReadSingle();
            dest.StaggerShakeFrequency = reader.ReadSingle();
            dest.StaggerVFXDuration = reader.ReadSingle();
            // Three Int32 starting values in a row: life count, max energy bar count and max HP.
            dest.StartingLifeCount = reader.ReadInt32();
            dest.StartingMaxEnergyBarCount = reader.ReadInt32();
            dest.StartingMaxHP = reader.ReadInt32();
            {
                // The strong-grab pushback impulse is stored as Speed then Deceleration.
                var strongGrabReactionPushbackImpulseSpeed = reader.ReadSingle();
                var strongGrabReactionPushbackImpulseDeceleration = reader.ReadSingle();
                dest.StrongGrabReactionPushbackImpulse = new Impulse(strongGrabReactionPushbackImpulseSpeed, strongGrabReactionPushbackImpulseDeceleration);
            }
            dest.SuperJumpImpulseSprint = reader.ReadSingle();

            // TeamRanks uses the manager-based list pattern, cast to TeamRank.
            int teamRanksCount = reader.ReadInt32();
            for (int i = 0; i < teamRanksCount; i++)
            {
                var teamRanksListItem = (TeamRank)BinaryContentManager.Singleton.Read(reader);
                dest.TeamRanks.Add(teamRanksListItem);
            }
            dest.TeamSpecialActivationFreezeFrameDuration = reader.ReadSingle();
            dest.TeamSwapTargetTimer = reader.ReadSingle();
            dest.ThrownBounceShakeDuration = reader.ReadSingle();
            {
                // The thrown-bounce shake intensity is an X-then-Y vector.
                var thrownBounceShakeIntensityX = reader.ReadSingle();
                var thrownBounceShakeIntensityY = reader.ReadSingle();
                dest.ThrownBounceShakeIntensity = new Microsoft.Xna.Framework.Vector2(thrownBounceShakeIntensityX, thrownBounceShakeIntensityY);
            }
            // Three Int32 values come before a float tick time.
            dest.VampireBossHitHealAmount = reader.ReadInt32();
            dest.VampireEnemyDefeatHealAmount = reader.ReadInt32();
            dest.VampireHPLoss = reader.ReadInt32();
            dest.VampireHPLossTickTime = reader.ReadSingle();
            {
                var weakGrabAbortPushbackImpulseSpeed = reader.ReadSingle();
                var weakGrabAbortPushbackImpulseDeceleration = reader.ReadSingle();
                dest.WeakGrabAbortPushbackImpulse = new Impulse(weakGrabAbortPushbackImpulseSpeed, weakGrabAbortPushbackImpulseDeceleration);
            }
            dest.WebPullBreakMissedAccelWeb = reader.ReadSingle();
            {
                // Both missed-break ranges are Min-then-Max float pairs, with a single float
                // between them.
                var webPullBreakMissedImpulseRangeMin = reader.ReadSingle();
                var webPullBreakMissedImpulseRangeMax = reader.ReadSingle();
                dest.WebPullBreakMissedImpulseRange = new Range(webPullBreakMissedImpulseRangeMin, webPullBreakMissedImpulseRangeMax);
            }
            dest.WebPullBreakMissedMaxSpeedWeb = reader.ReadSingle();
            {
                var webPullBreakMissedPartDelayRangeMin = reader.ReadSingle();
                var webPullBreakMissedPartDelayRangeMax = reader.ReadSingle();
                dest.WebPullBreakMissedPartDelayRange = new Range(webPullBreakMissedPartDelayRangeMin, webPullBreakMissedPartDelayRangeMax);
            }
            dest.WebPullBreakWobbleCycleIntensity = reader.ReadSingle();
            dest.WebPullBreakWobbleCycleLength = reader.ReadSingle();
            // Web-pull values mix Int32 and float from one line to the next. Each read must keep
            // the type the writer used at that position.
            dest.WebPullDamageWhenImmuneToGrabs = reader.ReadInt32();
            dest.WebPullDeliveredAttackRange = reader.ReadInt32();
            dest.WebPullDissolveFullDelay = reader.ReadSingle();
            dest.WebPullDissolveFullDuration = reader.ReadSingle();
            dest.WebPullDissolvePartDelay = reader.ReadSingle();
            dest.WebPullDissolvePartDuration = reader.ReadSingle();
            dest.WebPullExtendDuration = reader.ReadSingle();
            dest.WebPullGrabOffsetInFrontOfTarget = reader.ReadInt32();
            dest.WebPullGrabTargetAcceleration = reader.ReadSingle();
            dest.WebPullGrabTargetMaxSpeed = reader.ReadSingle();
            dest.WebPullRoperTaperLength = reader.ReadInt32();
            dest.WebPullUnrollCurveCycleLength = reader.ReadSingle();
            dest.WebPullUnrollCurveIntensity = reader.ReadSingle();
            dest.WebPullUnrollDuration = reader.ReadSingle();
            {
                // The web depth is a Min-then-Max range, followed by two Int32 values.
                var webPullWebDepthMin = reader.ReadSingle();
                var webPullWebDepthMax = reader.ReadSingle();
                dest.WebPullWebDepth = new Range(webPullWebDepthMin, webPullWebDepthMax);
            }
            dest.WebPullWebHeightFromGround = reader.ReadInt32();
            dest.WebPullWebReach = reader.ReadInt32();
            {
                // A three-dimensional vector is stored as three floats, X, Y, Z, 12 bytes. Two
                // such vectors are read back to back here.
                var webSwingAnchorOffsetX = reader.ReadSingle();
                var webSwingAnchorOffsetY = reader.ReadSingle();
                var webSwingAnchorOffsetZ = reader.ReadSingle();
                dest.WebSwingAnchorOffset = new Microsoft.Xna.Framework.Vector3(webSwingAnchorOffsetX, webSwingAnchorOffsetY, webSwingAnchorOffsetZ);
            }
            {
                var webSwingAnchorOffsetVisualX = reader.ReadSingle();
                var webSwingAnchorOffsetVisualY = reader.ReadSingle();
                var webSwingAnchorOffsetVisualZ = reader.ReadSingle();
                dest.WebSwingAnchorOffsetVisual = new Microsoft.Xna.Framework.Vector3(webSwingAnchorOffsetVisualX, webSwingAnchorOffsetVisualY, webSwingAnchorOffsetVisualZ);
            }
            dest.WebSwingAngleAccelDegrees = reader.ReadSingle();
            dest.WebSwingAngleMaxSpeedDegrees = reader.ReadSingle();
            dest.WebSwingAngleStartSpeedDegrees = reader.ReadSingle();
            // The boolean swing flags take one byte each, mixed in among the 4-byte floats.
            dest.WebSwingAutoInputEnabled = reader.ReadBoolean();
            dest.WebSwingAutoInputMinimumFallTime = reader.ReadSingle();
            dest.WebSwingCanLeanWithController = reader.ReadBoolean();
            dest.WebSwingDeceleration = reader.ReadSingle();
            dest.WebSwingDistanceAccel = reader.ReadSingle();
            dest.WebSwingDistanceMaxSpeed = reader.ReadSingle();
            dest.WebSwingDistanceStartSpeed = reader.ReadSingle();
            dest.WebSwingDoubleTapFallTimeLimit = reader.ReadSingle();
            dest.WebSwingEndDistanceFromAnchor = reader.ReadSingle();
            dest.WebSwingHitWallAutoInputCoooldown = reader.ReadSingle();
            dest.WebSwingHitWallSpeedX = reader.ReadSingle();
            dest.WebSwingInputBackInputBackBufferDuration = reader.ReadSingle();
            dest.WebSwingInterruptStateCooldown = reader.ReadSingle();
            dest.WebSwingKeepSpeedZWhenMovingTowardStart = reader.ReadBoolean();
            // The kick amount limit is an Int32. It is followed by the kick visual anchor offset,
            // another X, Y, Z vector.
            dest.WebSwingKickAmountLimit = reader.ReadInt32();
            {
                var webSwingKickAnchorOffsetVisualX = reader.ReadSingle();
                var webSwingKickAnchorOffsetVisualY = reader.ReadSingle();
                var webSwingKickAnchorOffsetVisualZ = reader.ReadSingle();
                dest.WebSwingKickAnchorOffsetVisual = new Microsoft.Xna.Framework.Vector3(webSwingKickAnchorOffsetVisualX, webSwingKickAnchorOffsetVisualY, webSwingKickAnchorOffsetVisualZ);
            }
            dest.WebSwingKickAngleAccelDegrees = reader.ReadSingle();
            dest.WebSwingKickAngleMaxSpeedDegrees = reader.ReadSingle();
            dest.WebSwingKickAngleStartSpeedDegrees = reader.ReadSingle();
            dest.WebSwingKickEndDistanceFromAnchor = reader.ReadSingle();
            // Four Int32 height and threshold values in a row, 16 bytes.
            dest.WebSwingKickFlyingStartHeightFromGround = reader.ReadInt32();
            dest.WebSwingKickFlyingThresholdFalling = reader.ReadInt32();
            dest.WebSwingKickFlyingThresholdRising = reader.ReadInt32();
            dest.WebSwingKickGroundStartHeightFromGround = reader.ReadInt32();
            dest.WebSwingKickReleaseSpeedZ = reader.ReadSingle();
            dest.WebSwingKickRepeatCooldown = reader.ReadSingle();
            dest.WebSwingLaunchImpulse = reader.ReadSingle();
            dest.WebSwingLeanSpeedMultiplier = reader.ReadSingle();
            dest.WebSwingMaxHeightFromGroundToStart = reader.ReadSingle();
            dest.WebSwingMaximumFallSpeedZToStart = reader.ReadSingle();
            dest.WebSwingMinHeightFromGround = reader.ReadInt32();
            dest.WebSwingMinimumDistanceFromTopToStart = reader.ReadSingle();
            dest.WebSwingPostStateCooldown = reader.ReadSingle();
            dest.WebSwingPreSwingAdjustTime = reader.ReadSingle();
            // Another one-byte boolean. A later boolean sits between two floats as well.
            dest.WebSwingPreventAutoInputAfterSwingEnded = reader.ReadBoolean();
            dest.WebSwingReleaseSpeedZ = reader.ReadSingle();
            dest.WebSwingRenderDebug = reader.ReadBoolean();
            dest.WebSwingReverseHeight = reader.ReadSingle();
            dest.WebSwingSpeedFactor = reader.ReadSingle();
            dest.WebSwingSpeedRatioMax = reader.ReadSingle();
            dest.WebSwingSpeedRatioMin = reader.ReadSingle();
            // The start height is an Int32 near the end of the layout.
            dest.WebSwingStartHeightFromGround = reader.ReadInt32();
            dest.WebSwingTimeWindowToSwingAgain = reader.ReadSingle();
            dest.WebSwingTurnAroundThresholdAngleDegrees = reader.ReadSingle();
            // This is the last value read. The stream is left positioned right after it, and
            // nothing here checks whether any bytes remain.
            dest.WebSwingTurnAroundThresholdX = reader.ReadSingle();
        }

        /// <summary>
        /// Writes the base part and then every GameSettings value in the exact order that Read
        /// expects. writeType is passed only to the base class; this method adds no type marker of
        /// its own. Nested content objects are written through BinaryContentManager.Singleton.Save,
        /// which Read undoes with Singleton.Read.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // The base part is written first, mirroring Read, where base.Read also runs before any
            // GameSettings value.
            base.Write(writer, obj, writeType);

            // obj must be a GameSettings. Any other type throws InvalidCastException here, after
            // base.Write has already written its bytes. If base.Write returns for a null obj, the
            // first property access below fails.
            var src = (GameSettings)obj;

            writer.Write(src.ArcadeScoreForContinue);

            // The triple is split into its members in Easy, Normal, Hard order. Read rebuilds it
            // from three ReadInt32 calls.
            writer.Write(src.ArcadeStartingContinueCount.Easy);
            writer.Write(src.ArcadeStartingContinueCount.Normal);
            writer.Write(src.ArcadeStartingContinueCount.Hard);
            writer.Write(src.ArmoredShakeAmplitude);
            writer.Write(src.ArmoredShakeDuration);
            writer.Write(src.ArmoredShakeFrequency);
            writer.Write(src.ArmorFadeOutDuration);
            // XNA Color channels are bytes, so each Write call emits exactly one byte. A color
            // costs 4 bytes in R, G, B, A order.
            writer.Write(src.ArmorFlashColor.R);
            writer.Write(src.ArmorFlashColor.G);
            writer.Write(src.ArmorFlashColor.B);
            writer.Write(src.ArmorFlashColor.A);

            // The count is written first so Read knows how many items follow. Count is read again
            // on every loop check, so the list must not change while it is being written.
            // Otherwise the items written would no longer match the stored count.
            writer.Write(src.AttackGroups.Count);
            for (int i = 0; i < src.AttackGroups.Count; i++)
            {
                // Each item is serialized by the content manager instead of inline. The bytes for
                // that item are whatever format the manager and the item's own read-writer define.
                BinaryContentManager.Singleton.Save(writer, src.AttackGroups[i]);
            }
            writer.Write(src.AttackRisingInputBufferDuration);
            // The range is split into Min then Max, the same order Read passes them to the Range
            // constructor.
            writer.Write(src.BackAttackBackDetectionDepth.Min);
            writer.Write(src.BackAttackBackDetectionDepth.Max);
            writer.Write(src.BackAttackBackDetectionLength);
            writer.Write(src.BackAttackFrontDetectionDepth.Min);
            writer.Write(src.BackAttackFrontDetectionDepth.Max);
            writer.Write(src.BackAttackFrontDetectionLength);

            writer.Write(src.BasicMoveList.Count);
            for (int i = 0; i < src.BasicMoveList.Count; i++)
            {
                BinaryContentManager.Singleton.Save(writer, src.BasicMoveList[i]);
            }
            writer.Write(src.BlockParryWindowDuration.Easy);
            writer.Write(src.BlockParryWindowDuration.Normal);
            writer.Write(src.BlockParryWindowDuration.Hard);
            writer.Write(src.BlockShakeAmplitude);
            writer.Write(src.BlockShakeDuration);
            writer.Write(src.BlockShakeFrequency);
            // A bool is written as a single byte, which ReadBoolean reads back.
            writer.Write(src.BossHUDEnabled);
            writer.Write(src.BossPostDeathWaitDuration);
            writer.Write(src.BurningFlashBlendDuration);
            writer.Write(src.BurningFlashEndColor.R);
            writer.Write(src.BurningFlashEndColor.G);
            writer.Write(src.BurningFlashEndColor.B);
            writer.Write(src.BurningFlashEndColor.A);
            writer.Write(src.BurningFlashEndDuration);
            writer.Write(src.BurningFlashHoldDuration);
            writer.Write(src.BurningFlashStartColor.R);
            writer.Write(src.BurningFlashStartColor.G);
            writer.Write(src.BurningFlashStartColor.B);
            writer.Write(src.BurningFlashStartColor.A);
            writer.Write(src.BurningFlashStartDuration);
            writer.Write(src.CombatRingAttackSlots.Easy);
            writer.Write(src.CombatRingAttackSlots.Normal);
            writer.Write(src.CombatRingAttackSlots.Hard);
            // The rectangle is split into X, Y, Width, Height, four Int32 values.
            writer.Write(src.CombatRingBuzzArea.X);
            writer.Write(src.CombatRingBuzzArea.Y);
            writer.Write(src.CombatRingBuzzArea.Width);
            writer.Write(src.CombatRingBuzzArea.Height);
            writer.Write(src.CombatRingBuzzMinDistFromOtherSlots);
            writer.Write(src.CombatRingBuzzMinDistFromOwner);
            writer.Write(src.CombatRingSlotCloseOffset);
            writer.Write(src.CombatRingSlotFarOffset);
            writer.Write(src.CombatRingSlotMediumOffset);
            writer.Write(src.CombatRingTokenBaseCooldown.Easy);
            writer.Write(src.CombatRingTokenBaseCooldown.Normal);
            writer.Write(src.CombatRingTokenBaseCooldown.Hard);
            writer.Write(src.CombatRingTokenPlayerHighHPCooldown);
            writer.Write(src.CombatRingTokenPlayerLowHPCooldown);
            writer.Write(src.CombatRingTokenPlayerMaxHPCooldown);
            writer.Write(src.CombatRingTokenPlayerMedHPCooldown);
            writer.Write(src.CombatRingTokens.Easy);
            writer.Write(src.CombatRingTokens.Normal);
            writer.Write(src.CombatRingTokens.Hard);
            // The vector is split into X then Y.
            writer.Write(src.CombatRingWaitSlotOffset.X);
            writer.Write(src.CombatRingWaitSlotOffset.Y);
            writer.Write(src.ComboExpirationTime);
            writer.Write(src.ComboExpirationWarningBlinkFrequency);
            writer.Write(src.ComboExpirationWarningTime);
            writer.Write(src.ComboStringToReach);

            writer.Write(src.CorpsFiles.Count);
            for (int i = 0; i < src.CorpsFiles.Count; i++)
            {
                BinaryContentManager.Singleton.Save(writer, src.CorpsFiles[i]);
            }

            writer.Write(src.CosmicCubePickups.Count);
            for (int i = 0; i < src.CosmicCubePickups.Count; i++)
            {
                // BinaryWriter.Write(string) throws ArgumentNullException on null, so null entries
                // are swapped for an empty string. The count written above still includes them, so
                // the number of entries is kept.
                writer.Write(src.CosmicCubePickups[i] == null ? "" : src.CosmicCubePickups[i]);
            }
            writer.Write(src.CosmicDamageAdditionalHits);
            writer.Write(src.CosmicDamageInterval);

            // The vault item count and items are written through the manager, matching the read
            // loop.
            writer.Write(src.CosmicVaultItems.Count);
            for (int i = 0; i < src.CosmicVaultItems.Count; i++)
            {
                BinaryContentManager.Singleton.Save(writer, src.CosmicVaultItems[i]);
            }
            writer.Write(src.DamageCriticalMultiplier);
            writer.Write(src.DamageDifficultyMultiplier.Easy);
            writer.Write(src.DamageDifficultyMultiplier.Normal);
            writer.Write(src.DamageDifficultyMultiplier.Hard);
            // The damage-display colors are written in the same sequence Read expects: armor,
            // armor outline, burn, burn outline, plain, cosmic, cosmic outline, crit, shock, shock
            // outline, sonic, sonic outline, then the two defender colors.
            writer.Write(src.DamageDisplayPlayerAttackerArmorColor.R);
            writer.Write(src.DamageDisplayPlayerAttackerArmorColor.G);
            writer.Write(src.DamageDisplayPlayerAttackerArmorColor.B);
            writer.Write(src.DamageDisplayPlayerAttackerArmorColor.A);
            writer.Write(src.DamageDisplayPlayerAttackerArmorOutlineColor.R);
            writer.Write(src.DamageDisplayPlayerAttackerArmorOutlineColor.G);
            writer.Write(src.DamageDisplayPlayerAttackerArmorOutlineColor.B);
            writer.Write(src.DamageDisplayPlayerAttackerArmorOutlineColor.A);
            writer.Write(src.DamageDisplayPlayerAttackerBurnColor.R);
            writer.Write(src.DamageDisplayPlayerAttackerBurnColor.G);
            writer.Write(src.DamageDisplayPlayerAttackerBurnColor.B);
            writer.Write(src.DamageDisplayPlayerAttackerBurnColor.A);
            writer.Write(src.DamageDisplayPlayerAttackerBurnOutlineColor.R);
            writer.Write(src.DamageDisplayPlayerAttackerBurnOutlineColor.G);
            writer.Write(src.DamageDisplayPlayerAttackerBurnOutlineColor.B);
            writer.Write(src.DamageDisplayPlayerAttackerBurnOutlineColor.A);
            writer.Write(src.DamageDisplayPlayerAttackerColor.R);
            writer.Write(src.DamageDisplayPlayerAttackerColor.G);
            writer.Write(src.DamageDisplayPlayerAttackerColor.B);
            writer.Write(src.DamageDisplayPlayerAttackerColor.A);
            writer.Write(src.DamageDisplayPlayerAttackerCosmicColor.R);
            writer.Write(src.DamageDisplayPlayerAttackerCosmicColor.G);
            writer.Write(src.DamageDisplayPlayerAttackerCosmicColor.B);
            writer.Write(src.DamageDisplayPlayerAttackerCosmicColor.A);
            writer.Write(src.DamageDisplayPlayerAttackerCosmicOutlineColor.R);
            writer.Write(src.DamageDisplayPlayerAttackerCosmicOutlineColor.G);
            writer.Write(src.DamageDisplayPlayerAttackerCosmicOutlineColor.B);
            writer.Write(src.DamageDisplayPlayerAttackerCosmicOutlineColor.A);
            writer.Write(src.DamageDisplayPlayerAttackerCritColor.R);
            writer.Write(src.DamageDisplayPlayerAttackerCritColor.G);
            writer.Write(src.DamageDisplayPlayerAttackerCritColor.B);
            writer.Write(src.DamageDisplayPlayerAttackerCritColor.A);
            writer.Write(src.DamageDisplayPlayerAttackerShockColor.R);
            writer.Write(src.DamageDisplayPlayerAttackerShockColor.G);
            writer.Write(src.DamageDisplayPlayerAttackerShockColor.B);
            writer.Write(src.DamageDisplayPlayerAttackerShockColor.A);
            writer.Write(src.DamageDisplayPlayerAttackerShockOutlineColor.R);
            writer.Write(src.DamageDisplayPlayerAttackerShockOutlineColor.G);
            writer.Write(src.DamageDisplayPlayerAttackerShockOutlineColor.B);
            writer.Write(src.DamageDisplayPlayerAttackerShockOutlineColor.A);
            writer.Write(src.DamageDisplayPlayerAttackerSonicColor.R);
            writer.Write(src.DamageDisplayPlayerAttackerSonicColor.G);
            writer.Write(src.DamageDisplayPlayerAttackerSonicColor.B);
            writer.Write(src.DamageDisplayPlayerAttackerSonicColor.A);
            writer.Write(src.DamageDisplayPlayerAttackerSonicOutlineColor.R);
            writer.Write(src.DamageDisplayPlayerAttackerSonicOutlineColor.G);
            writer.Write(src.DamageDisplayPlayerAttackerSonicOutlineColor.B);
            writer.Write(src.DamageDisplayPlayerAttackerSonicOutlineColor.A);
            writer.Write(src.DamageDisplayPlayerDefenderColor.R);
            writer.Write(src.DamageDisplayPlayerDefenderColor.G);
            writer.Write(src.DamageDisplayPlayerDefenderColor.B);
            writer.Write(src.DamageDisplayPlayerDefenderColor.A);
            writer.Write(src.DamageDisplayPlayerDefenderCritColor.R);
            writer.Write(src.DamageDisplayPlayerDefenderCritColor.G);
            writer.Write(src.DamageDisplayPlayerDefenderCritColor.B);
            writer.Write(src.DamageDisplayPlayerDefenderCritColor.A);
            writer.Write(src.DamagedTargetMaxRange);
            writer.Write(src.DamageResistMultiplier);

            // The damage type list follows the count-then-Save pattern.
            writer.Write(src.DamageTypes.Count);
            for (int i = 0; i < src.DamageTypes.Count; i++)
            {
                BinaryContentManager.Singleton.Save(writer, src.DamageTypes[i]);
            }
            writer.Write(src.DeathBlinkDuration);
            writer.Write(src.DeathBlinkInterval);
            writer.Write(src.DefaultAttackDepth.Min);
            writer.Write(src.DefaultAttackDepth.Max);

            writer.Write(src.DefaultCharacters.Count);
            for (int i = 0; i < src.DefaultCharacters.Count; i++)
            {
                // A null character name is written as an empty string, so the list length read
                // back equals the list length written.
                writer.Write(src.DefaultCharacters[i] == null ? "" : src.DefaultCharacters[i]);
            }
            writer.Write(src.DefaultHurtDuration);
            // The impulse is split into Speed then Deceleration.
            writer.Write(src.DefaultPushbackImpulse.Speed);
            writer.Write(src.DefaultPushbackImpulse.Deceleration);
            writer.Write(src.DefaultVulnerabilityDepth.Min);
            writer.Write(src.DefaultVulnerabilityDepth.Max);
            writer.Write(src.DiveKickGravity);
            writer.Write(src.DiveKickGroundImpactFreeze);
            writer.Write(src.DiveKickGroundImpactHeight);
            writer.Write(src.DiveKickGroundImpactReach.X);
            writer.Write(src.DiveKickGroundImpactReach.Y);
            writer.Write(src.DiveKickGroundImpactShakeDuration);
            writer.Write(src.DiveKickGroundImpactShakeIntensity.X);
            writer.Write(src.DiveKickGroundImpactShakeIntensity.Y);
            writer.Write(src.DiveKickInitialVerticalSpeed);
            writer.Write(src.DodgeAcceleration);
            writer.Write(src.DodgeDeceleration);
            writer.Write(src.DodgePerfectWindowDuration);
            writer.Write(src.DodgeSpeed);
            // An integer property written among floats. Its width must stay 4 bytes to match
            // ReadInt32.
            writer.Write(src.DoubleHPMultiplier);
            writer.Write(src.EnemyComboLungeAccel);
            writer.Write(src.EnemyComboLungeExtraReach);
            writer.Write(src.EnemyComboLungeSpeed);
            writer.Write(src.EnemyDeathDimEndColor.R);
            writer.Write(src.EnemyDeathDimEndColor.G);
            writer.Write(src.EnemyDeathDimEndColor.B);
            writer.Write(src.EnemyDeathDimEndColor.A);
            writer.Write(src.EnemyDeathDimFadeInDuration);
            writer.Write(src.EnemyDeathDimStartColor.R);
            writer.Write(src.EnemyDeathDimStartColor.G);
            writer.Write(src.EnemyDeathDimStartColor.B);
            writer.Write(src.EnemyDeathDimStartColor.A);
            writer.Write(src.EnemyDeathFlashBlendDuration);
            // Step counts are written as integers between the float durations, in the same
            // alternating order Read uses.
            writer.Write(src.EnemyDeathFlashBlendStepCount);
            writer.Write(src.EnemyDeathFlashEndDuration);
            writer.Write(src.EnemyDeathFlashEndStepCount);
            writer.Write(src.EnemyDeathFlashFlashEndColor.R);
            writer.Write(src.EnemyDeathFlashFlashEndColor.G);
            writer.Write(src.EnemyDeathFlashFlashEndColor.B);
            writer.Write(src.EnemyDeathFlashFlashEndColor.A);
            writer.Write(src.EnemyDeathFlashFlashStartColor.R);
            writer.Write(src.EnemyDeathFlashFlashStartColor.G);
            writer.Write(src.EnemyDeathFlashFlashStartColor.B);
            writer.Write(src.EnemyDeathFlashFlashStartColor.A);
            writer.Write(src.EnemyDeathFlashHoldDuration);
            writer.Write(src.EnemyDeathFlashPreFlashColor.R);
            writer.Write(src.EnemyDeathFlashPreFlashColor.G);
            writer.Write(src.EnemyDeathFlashPreFlashColor.B);
            writer.Write(src.EnemyDeathFlashPreFlashColor.A);
            writer.Write(src.EnemyDeathFlashStartDuration);
            writer.Write(src.EnemyDeathFlashStartStepCount);
            writer.Write(src.EnemyReachableHeight);
            writer.Write(src.EnemyStrongGrabReactionDuration);
            writer.Write(src.EnemyWeakGrabReactionDuration);
            writer.Write(src.EnergyPerBar);
            writer.Write(src.EnergyRegenConcentrationMultiplier);
            writer.Write(src.EnergyRegenCount);
            writer.Write(src.EnergyRegenInterval);
            writer.Write(src.ExtraJumpDoubleTapTime);
            writer.Write(src.FallInHoleDamage);
            writer.Write(src.FallInHoleDuration);
            writer.Write(src.FallInHoleMessageDelay);
            writer.Write(src.FasterEnemiesDefaultMoveSpeedFactor);
            // A null stage name is written as an empty string, avoiding the ArgumentNullException
            // from BinaryWriter.
            writer.Write(src.FirstStageName == null ? "" : src.FirstStageName);
            writer.Write(src.FlightFloorOffset);
            writer.Write(src.FlightHomingLengthScale);
            writer.Write(src.FlightHomingRadiusScale);
            writer.Write(src.FlightHomingSpeedScale);
            writer.Write(src.FlyingDragAcceleration);
            writer.Write(src.FlyingDragDeceleration);
            writer.Write(src.FlyingZAcceleration);
            writer.Write(src.FlyingZMaxSpeed);
            // All three context strings get the same null-to-empty substitution.
            writer.Write(src.GameContextEntryPoint == null ? "" : src.GameContextEntryPoint);
            writer.Write(src.GameContextLogo == null ? "" : src.GameContextLogo);
            writer.Write(src.GameContextMainMenu == null ? "" : src.GameContextMainMenu);
            writer.Write(src.GrabFacingDistanceThreshold);
            writer.Write(src.GrabHUDFlashInterval);
            writer.Write(src.GrabHUDOffset.X);
            writer.Write(src.GrabHUDOffset.Y);
            writer.Write(src.GrabReactionLengthReductionPerInput);
            writer.Write(src.GrabReactionMinimumLengthFactor);
            writer.Write(src.GrabReactionPushAwayShakeAmplitude);
            writer.Write(src.GrabReactionPushAwayShakeDuration);
            writer.Write(src.GrabReactionPushAwayShakeFrequency);
            writer.Write(src.GrabReactionShakeAmplitude);
            writer.Write(src.GrabReactionShakeDuration);
            writer.Write(src.GrabReactionShakeFrequency);
            writer.Write(src.GrabTriggerDelay);
            writer.Write(src.GravityAcceleration);
            writer.Write(src.GravityMaxSpeed);

            // Hero ranks are written by count and then saved one by one through the manager.
            writer.Write(src.HeroRanks.Count);
            for (int i = 0; i < src.HeroRanks.Count; i++)
            {
                BinaryContentManager.Singleton.Save(writer, src.HeroRanks[i]);
            }
            writer.Write(src.HeroSwapAttackHitComboPointEnergyReward);
            writer.Write(src.HeroSwapAttackLinkTimeWindow);
            writer.Write(src.HeroSwapCancelIntoPowerAttackTimeWindow);
            writer.Write(src.HeroSwapEnergyCost);
            writer.Write(src.HeroSwapFadeColor.R);
            writer.Write(src.HeroSwapFadeColor.G);
            writer.Write(src.HeroSwapFadeColor.B);
            writer.Write(src.HeroSwapFadeColor.A);
            writer.Write(src.HeroSwapFlashColor.R);
            writer.Write(src.HeroSwapFlashColor.G);
            writer.Write(src.HeroSwapFlashColor.B);
            writer.Write(src.HeroSwapFlashColor.A);
            writer.Write(src.HeroSwapFreezeFrameSpriteFlashDuration);
            writer.Write(src.HeroSwapFreezeFrameSwapAnimationDuration);
            writer.Write(src.HeroSwapFXDuration);
            writer.Write(src.HitShakeAmplitude);
            writer.Write(src.HitShakeDuration);
            writer.Write(src.HitShakeFrequency);
            // HP refill tick time members are written in Easy, Normal, Hard order.
            writer.Write(src.HPRefillTickTime.Easy);
            writer.Write(src.HPRefillTickTime.Normal);
            writer.Write(src.HPRefillTickTime.Hard);
            writer.Write(src.InCombatTimer);
            writer.Write(src.InputBackBufferDuration);
            writer.Write(src.InputMenuPauseBackBufferDuration);
            writer.Write(src.JumpGravityAcceleration);
            writer.Write(src.JumpImpulse);
            writer.Write(src.JumpMoveAcceleration);
            writer.Write(src.JumpPeakRequiredSpeed);

            // Knockdown types are written by count and then through the manager.
            writer.Write(src.KnockdownTypes.Count);
            for (int i = 0; i < src.KnockdownTypes.Count; i++)
            {
                BinaryContentManager.Singleton.Save(writer, src.KnockdownTypes[i]);
            }
            writer.Write(src.KODurationMulti);
            writer.Write(src.KODurationSingle);
            writer.Write(src.KOFallenHeroPath == null ? "" : src.KOFallenHeroPath);
            writer.Write(src.MaxEnergyBarCount);
            writer.Write(src.MaxHeroLimitPerPlayer);
            writer.Write(src.MaxHopStepSize);

            // Network channel entries are written inline: the Channel value and then the Name.
            // Read takes Channel with ReadByte, so Channel must serialize as one byte to keep the
            // stream aligned.
            writer.Write(src.NetworkChannels.Count);
            for (int i = 0; i < src.NetworkChannels.Count; i++)
            {
                writer.Write(src.NetworkChannels[i].Channel);
                // A null channel name becomes an empty string. Channel is still written before it.
                writer.Write(src.NetworkChannels[i].Name == null ? "" : src.NetworkChannels[i].Name);
            }
            writer.Write(src.OldSchoolSuperCost);
            writer.Write(src.OpeningVideoPath == null ? "" : src.OpeningVideoPath);
            writer.Write(src.ParryShakeAmplitude);
            writer.Write(src.ParryShakeDuration);
            writer.Write(src.ParryShakeFrequency);
            writer.Write(src.ParryStaggerImpulse.Speed);
            writer.Write(src.ParryStaggerImpulse.Deceleration);
            writer.Write(src.ParryStaggerRange);

            // Each of the eight particle path lists writes its own count followed by its strings,
            // with nulls replaced by empty strings. The lists come in the same sequence Read uses:
            // blocked, cosmic, electric, fire, focus, light, parry, sonic.
            writer.Write(src.ParticleHitBlockedVFXPath.Count);
            for (int i = 0; i < src.ParticleHitBlockedVFXPath.Count; i++)
            {
                writer.Write(src.ParticleHitBlockedVFXPath[i] == null ? "" : src.ParticleHitBlockedVFXPath[i]);
            }

            writer.Write(src.ParticleHitCosmicFXPath.Count);
            for (int i = 0; i < src.ParticleHitCosmicFXPath.Count; i++)
            {
                writer.Write(src.ParticleHitCosmicFXPath[i] == null ? "" : src.ParticleHitCosmicFXPath[i]);
            }

            writer.Write(src.ParticleHitElectricVFXPath.Count);
            for (int i = 0; i < src.ParticleHitElectricVFXPath.Count; i++)
            {
                writer.Write(src.ParticleHitElectricVFXPath[i] == null ? "" : src.ParticleHitElectricVFXPath[i]);
            }

            writer.Write(src.ParticleHitFireFXPath.Count);
            for (int i = 0; i < src.ParticleHitFireFXPath.Count; i++)
            {
                writer.Write(src.ParticleHitFireFXPath[i] == null ? "" : src.ParticleHitFireFXPath[i]);
            }

            writer.Write(src.ParticleHitFocusVFXPath.Count);
            for (int i = 0; i < src.ParticleHitFocusVFXPath.Count; i++)
            {
                writer.Write(src.ParticleHitFocusVFXPath[i] == null ? "" : src.ParticleHitFocusVFXPath[i]);
            }

            writer.Write(src.ParticleHitLightVFXPath.Count);
            for (int i = 0; i < src.ParticleHitLightVFXPath.Count; i++)
            {
                writer.Write(src.ParticleHitLightVFXPath[i] == null ? "" : src.ParticleHitLightVFXPath[i]);
            }

            writer.Write(src.ParticleHitParryFXPath.Count);
            for (int i = 0; i < src.ParticleHitParryFXPath.Count; i++)
            {
                writer.Write(src.ParticleHitParryFXPath[i] == null ? "" : src.ParticleHitParryFXPath[i]);
            }

            writer.Write(src.ParticleHitSonicFXPath.Count);
            for (int i = 0; i < src.ParticleHitSonicFXPath.Count; i++)
            {
                writer.Write(src.ParticleHitSonicFXPath[i] == null ? "" : src.ParticleHitSonicFXPath[i]);
            }
            writer.Write(src.PassiveAbilitiesUnlockRank);
            writer.Write(src.PassiveAbilityDefaultFlashColor.R);
            writer.Write(src.PassiveAbilityDefaultFlashColor.G);
            writer.Write(src.PassiveAbilityDefaultFlashColor.B);
            writer.Write(src.PassiveAbilityDefaultFlashColor.A);
            writer.Write(src.PassiveAbilityFlashDefaultFadeInDuration);
            writer.Write(src.PassiveAbilityFlashDefaultFadeOutDuration);
            writer.Write(src.PassiveAbilityFlashDefaultOpacityStepCount);
            writer.Write(src.PlayerDefaultActorTemplate == null ? "" : src.PlayerDefaultActorTemplate);
            // A single nested object saved through the manager. Read takes it back with one
            // Singleton.Read call at the same position.
            BinaryContentManager.Singleton.Save(writer, src.PlayerFallbackKnockdownType);
            writer.Write(src.PlayerGetUpInvulnerabilityDuration);
            writer.Write(src.PlayerMoveSpeedFactorWhenReversing);
            writer.Write(src.PlayerPickupCollectionDepth.Min);
            writer.Write(src.PlayerPickupCollectionDepth.Max);
            writer.Write(src.PlayerRespawnInvulnerabilityDuration);
            writer.Write(src.QuickHitCountForPlayerKnockdown);
            writer.Write(src.QuickHitWindowDurationForPlayerKnockdown);
            writer.Write(src.RegenFxFlashColor.R);
            writer.Write(src.RegenFxFlashColor.G);
            writer.Write(src.RegenFxFlashColor.B);
            writer.Write(src.RegenFxFlashColor.A);
            writer.Write(src.RegenFxFlashDefaultOpacityStepCount);
            writer.Write(src.RegenSlashFadeInDuration);
            writer.Write(src.RegenSlashFadeOutDuration);
            writer.Write(src.ReinforcedBreakFlashColor.R);
            writer.Write(src.ReinforcedBreakFlashColor.G);
            writer.Write(src.ReinforcedBreakFlashColor.B);
            writer.Write(src.ReinforcedBreakFlashColor.A);
            writer.Write(src.ReinforcedBreakFlashFadeOutDuration);
            writer.Write(src.ReinforcedBreakFXPath == null ? "" : src.ReinforcedBreakFXPath);
            writer.Write(src.ReinforcedBreakShakeAmplitude);
            writer.Write(src.ReinforcedBreakShakeDuration);
            writer.Write(src.ReinforcedBreakShakeFrequency);
            writer.Write(src.ReinforcedFlashColor.R);
            writer.Write(src.ReinforcedFlashColor.G);
            writer.Write(src.ReinforcedFlashColor.B);
            writer.Write(src.ReinforcedFlashColor.A);
            writer.Write(src.ReinforcedFlashFadeOutDuration);
            writer.Write(src.RoundOffAcceleration);
            writer.Write(src.RoundOffDeceleration);
            writer.Write(src.RoundOffSpeed);
            // The enum is narrowed to its Int32 value so it takes exactly the 4 bytes that Read
            // converts back with a cast.
            writer.Write((int)src.ShadowType);
            writer.Write(src.ShowPlayerIdDoubleTapTimer);
            writer.Write(src.SlowedMovementSpeedFactor);
            writer.Write(src.SlowFxFlashColor.R);
            writer.Write(src.SlowFxFlashColor.G);
            writer.Write(src.SlowFxFlashColor.B);
            writer.Write(src.SlowFxFlashColor.A);
            writer.Write(src.SlowFxFlashDefaultOpacityStepCount);
            writer.Write(src.SlowFxFlashFadeInDuration);
            writer.Write(src.SlowFxFlashFadeOutDuration);
            writer.Write(src.SpecialActivationScreenDimInOutDuration);
            writer.Write(src.SpecialActivationScreenDimOpacity);
            writer.Write(src.SpecialAttackReminderBlinkInDuration);
            writer.Write(src.SpecialAttackReminderBlinkInterval);
            writer.Write(src.SpecialAttackReminderBlinkOutDuration);
            writer.Write(src.SpecialAttackReminderDuration);
            writer.Write(src.SpecialAttackReminderHUDOffset.X);
            writer.Write(src.SpecialAttackReminderHUDOffset.Y);
            writer.Write(src.SpecialAttackReminderInitialDelay);
            writer.Write(src.SpecialAttackReminderRepeatDelay);
            // The HUD animation set string is null-guarded like the other single strings.
            writer.Write(src.SpecialHUDAnimationSet == null ? "" : src.SpecialHUDAnimationSet);
            writer.Write(src.SpecialReleaseBufferDuration);
            writer.Write(src.SpecialReleaseTimeOutDuration);
            writer.Write(src.SpecialTeamUpHoldDelay);
            writer.Write(src.SpecialTeamUpHoldDuration);
            writer.Write(src.SprintAnalogDoubleTapTime);
            writer.Write(src.SprintAnalogFlickTime);
            writer.Write(src.SprintDeceleration);
            writer.Write(src.SprintDigitalDoubleTapTime);
            writer.Write(src.SprintMaxVerticalSpeed);
            writer.Write(src.SprintMinimumDuration);
            writer.Write(src.StaggerFxFlashColor.R);
            writer.Write(src.StaggerFxFlashColor.G);
            writer.Write(src.StaggerFxFlashColor.B);
            writer.Write(src.StaggerFxFlashColor.A);
            writer.Write(src.StaggerFxFlashDefaultOpacityStepCount);
            writer.Write(src.StaggerFxFlashFadeInDuration);
            writer.Write(src.StaggerFxFlashFadeOutDuration);
            writer.Write(src.StaggerShakeAmplitude);
            writer.Write(src.StaggerShakeDuration);
            writer.Write(src.StaggerShakeFrequency);
            writer.Write(src.StaggerVFXDuration);
            writer.Write(src.StartingLifeCount);
            writer.Write(src.StartingMaxEnergyBarCount);
            writer.Write(src.StartingMaxHP);
            writer.Write(src.StrongGrabReactionPushbackImpulse.Speed);
            writer.Write(src.StrongGrabReactionPushbackImpulse.Deceleration);
            writer.Write(src.SuperJumpImpulseSprint);

            // Team ranks are written by count and then through the manager.
            writer.Write(src.TeamRanks.Count);
            for (int i = 0; i < src.TeamRanks.Count; i++)
            {
                BinaryContentManager.Singleton.Save(writer, src.TeamRanks[i]);
            }
            writer.Write(src.TeamSpecialActivationFreezeFrameDuration);
            writer.Write(src.TeamSwapTargetTimer);
            writer.Write(src.ThrownBounceShakeDuration);
            writer.Write(src.ThrownBounceShakeIntensity.X);
            writer.Write(src.ThrownBounceShakeIntensity.Y);
            writer.Write(src.VampireBossHitHealAmount);
            writer.Write(src.VampireEnemyDefeatHealAmount);
            writer.Write(src.VampireHPLoss);
            writer.Write(src.VampireHPLossTickTime);
            writer.Write(src.WeakGrabAbortPushbackImpulse.Speed);
            writer.Write(src.WeakGrabAbortPushbackImpulse.Deceleration);
            writer.Write(src.WebPullBreakMissedAccelWeb);
            // The two web-pull ranges are each written as Min then Max, with one float between
            // them.
            writer.Write(src.WebPullBreakMissedImpulseRange.Min);
            writer.Write(src.WebPullBreakMissedImpulseRange.Max);
            writer.Write(src.WebPullBreakMissedMaxSpeedWeb);
            writer.Write(src.WebPullBreakMissedPartDelayRange.Min);
            writer.Write(src.WebPullBreakMissedPartDelayRange.Max);
            writer.Write(src.WebPullBreakWobbleCycleIntensity);
            writer.Write(src.WebPullBreakWobbleCycleLength);
            writer.Write(src.WebPullDamageWhenImmuneToGrabs);
            writer.Write(src.WebPullDeliveredAttackRange);
            writer.Write(src.WebPullDissolveFullDelay);
            writer.Write(src.WebPullDissolveFullDuration);
            writer.Write(src.WebPullDissolvePartDelay);
            writer.Write(src.WebPullDissolvePartDuration);
            writer.Write(src.WebPullExtendDuration);
            writer.Write(src.WebPullGrabOffsetInFrontOfTarget);
            writer.Write(src.WebPullGrabTargetAcceleration);
            writer.Write(src.WebPullGrabTargetMaxSpeed);
            writer.Write(src.WebPullRoperTaperLength);
            writer.Write(src.WebPullUnrollCurveCycleLength);
            writer.Write(src.WebPullUnrollCurveIntensity);
            writer.Write(src.WebPullUnrollDuration);
            writer.Write(src.WebPullWebDepth.Min);
            writer.Write(src.WebPullWebDepth.Max);
            writer.Write(src.WebPullWebHeightFromGround);
            writer.Write(src.WebPullWebReach);
            // Each three-dimensional vector is written as X, Y, Z.
            writer.Write(src.WebSwingAnchorOffset.X);
            writer.Write(src.WebSwingAnchorOffset.Y);
            writer.Write(src.WebSwingAnchorOffset.Z);
            writer.Write(src.WebSwingAnchorOffsetVisual.X);
            writer.Write(src.WebSwingAnchorOffsetVisual.Y);
            writer.Write(src.WebSwingAnchorOffsetVisual.Z);
            writer.Write(src.WebSwingAngleAccelDegrees);
            writer.Write(src.WebSwingAngleMaxSpeedDegrees);
            writer.Write(src.WebSwingAngleStartSpeedDegrees);
            // Boolean flags are one byte each and are interleaved with floats exactly as Read
            // expects.
            writer.Write(src.WebSwingAutoInputEnabled);
            writer.Write(src.WebSwingAutoInputMinimumFallTime);
            writer.Write(src.WebSwingCanLeanWithController);
            writer.Write(src.WebSwingDeceleration);
            writer.Write(src.WebSwingDistanceAccel);
            writer.Write(src.WebSwingDistanceMaxSpeed);
            writer.Write(src.WebSwingDistanceStartSpeed);
            writer.Write(src.WebSwingDoubleTapFallTimeLimit);
            writer.Write(src.WebSwingEndDistanceFromAnchor);
            writer.Write(src.WebSwingHitWallAutoInputCoooldown);
            writer.Write(src.WebSwingHitWallSpeedX);
            writer.Write(src.WebSwingInputBackInputBackBufferDuration);
            writer.Write(src.WebSwingInterruptStateCooldown);
            writer.Write(src.WebSwingKeepSpeedZWhenMovingTowardStart);
            writer.Write(src.WebSwingKickAmountLimit);
            writer.Write(src.WebSwingKickAnchorOffsetVisual.X);
            writer.Write(src.WebSwingKickAnchorOffsetVisual.Y);
            writer.Write(src.WebSwingKickAnchorOffsetVisual.Z);
            writer.Write(src.WebSwingKickAngleAccelDegrees);
            writer.Write(src.WebSwingKickAngleMaxSpeedDegrees);
            writer.Write(src.WebSwingKickAngleStartSpeedDegrees);
            writer.Write(src.WebSwingKickEndDistanceFromAnchor);
            // Four integer values in a row, matching the four ReadInt32 calls on the read side.
            writer.Write(src.WebSwingKickFlyingStartHeightFromGround);
            writer.Write(src.WebSwingKickFlyingThresholdFalling);
            writer.Write(src.WebSwingKickFlyingThresholdRising);
            writer.Write(src.WebSwingKickGroundStartHeightFromGround);
            writer.Write(src.WebSwingKickReleaseSpeedZ);
            writer.Write(src.WebSwingKickRepeatCooldown);
            writer.Write(src.WebSwingLaunchImpulse);
            writer.Write(src.WebSwingLeanSpeedMultiplier);
            writer.Write(src.WebSwingMaxHeightFromGroundToStart);
            writer.Write(src.WebSwingMaximumFallSpeedZToStart);
            writer.Write(src.WebSwingMinHeightFromGround);
            writer.Write(src.WebSwingMinimumDistanceFromTopToStart);
            writer.Write(src.WebSwingPostStateCooldown);
            writer.Write(src.WebSwingPreSwingAdjustTime);
            writer.Write(src.WebSwingPreventAutoInputAfterSwingEnded);
            writer.Write(src.WebSwingReleaseSpeedZ);
            writer.Write(src.WebSwingRenderDebug);
            writer.Write(src.WebSwingReverseHeight);
            writer.Write(src.WebSwingSpeedFactor);
            writer.Write(src.WebSwingSpeedRatioMax);
            writer.Write(src.WebSwingSpeedRatioMin);
            writer.Write(src.WebSwingStartHeightFromGround);
            writer.Write(src.WebSwingTimeWindowToSwingAgain);
            writer.Write(src.WebSwingTurnAroundThresholdAngleDegrees);
            // This is the last value written. Read stops after reading the same value, so anything
            // appended after this line must be read at the end of Read as well.
            writer.Write(src.WebSwingTurnAroundThresholdX);
        }

        /// <summary>
        /// Builds the list of assembly-qualified type names this content depends on. It starts from
        /// the base class's list and adds two more entries.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var src = (GameSettings)obj;

            // The list returned by the base class is extended in place and returned, so the result
            // holds the base entries first and then the two added here.
            var dependencies = base.GetDependencies(obj);
            // Adds this read-writer's own assembly-qualified name.
            dependencies.Add(typeof(GameSettingsReadWriter).AssemblyQualifiedName);
            // ShadowTypes is the type this class writes directly as a raw Int32 rather than
            // through BinaryContentManager, and it is listed by assembly-qualified name alongside
            // this read-writer.
            dependencies.Add(typeof(ShadowRenderer.ShadowTypes).AssemblyQualifiedName);

            return dependencies;
        }
    }
}
