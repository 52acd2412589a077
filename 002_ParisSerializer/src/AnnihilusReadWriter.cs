/*
 * Serializes the Annihilus boss to and from a binary stream on top of the boss-level
 * reader-writer. Each method first hands off to the base, so the inherited fields come first, and
 * then handles the fields declared here in one fixed order. Read and Write must list those fields
 * in exactly the same sequence and with the same encodings, because the stream carries no field
 * names; a single swapped or missing entry shifts every later value. Plain numbers and strings go
 * straight through BinaryReader and BinaryWriter, while ID-typed and voice-info values go through
 * the shared BinaryContentManager singleton. GetDependencies extends the base list with this
 * reader-writer's own type name.
 */
using Paris;
using Paris.Game.Actor;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Scene;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Attacks;
using Paris.Game.Camera;
using Paris.Game.Data;
using Paris.Engine.Audio;
using Paris.Engine.Input;
using Paris.Engine.Types;
using Paris.Engine.Graphics;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.IO;

namespace ParisSerializer
{
    public class AnnihilusReadWriter : BossReadWriter
    {
        /// <summary>
        /// Returns the assembly-qualified name of the Annihilus actor type, so the link carries the
        /// assembly identity as well as the type's full name.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.Annihilus).AssemblyQualifiedName;
        }

        /// <summary>
        /// The value is a fixed constant. It is not derived from the fields below, so it does not
        /// change by itself when they do.
        /// </summary>
        public override int VERSION
        {
            get
            {
                return 18832708;
            }
        }

        /// <summary>
        /// When obj is null, a fresh Annihilus is created and, since obj is passed by ref, handed
        /// back to the caller; otherwise the given object is filled in place. A non-null obj that
        /// is not an Annihilus cannot pass the cast below.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Game.Actor.Annihilus();
            }

            // This must run before any own field is read. Write emits the base fields first, so
            // the reader is positioned at the Annihilus fields only once this returns.
            base.Read(reader, ref obj);

            Paris.Game.Actor.Annihilus annihilus = (Paris.Game.Actor.Annihilus)obj;

            // From here on the order mirrors Write field for field; each int and float takes four
            // bytes.
            annihilus.DamageMultiplierVulnerableAttack = reader.ReadInt32();
            // ID values are read by the shared content manager and its result is cast. If the
            // stream is out of step, the returned object may not be an AnimationID and the cast
            // throws InvalidCastException.
            annihilus.DownToVulnerableAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            annihilus.GrabAttack = (AttackID)BinaryContentManager.Singleton.Read(reader);
            annihilus.GrabStealthDuration = reader.ReadSingle();
            annihilus.GrabStealthHealAmount = reader.ReadInt32();
            annihilus.GrabStealthHurtAmount = reader.ReadInt32();
            annihilus.NegativeBlastAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            annihilus.NegativeBlastAttack = (AttackID)BinaryContentManager.Singleton.Read(reader);
            annihilus.NegativeBombAttack = (AttackID)BinaryContentManager.Singleton.Read(reader);
            annihilus.NegativeBombBreakAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            annihilus.NegativeBombChargeDuration = reader.ReadSingle();
            annihilus.NegativeBombSoundLoop = (SoundID)BinaryContentManager.Singleton.Read(reader);
            annihilus.NegativeLeechStartOffsetX = reader.ReadInt32();
            annihilus.NegativeRainCount = reader.ReadInt32();
            annihilus.NegativeRainDelayMeteor = reader.ReadSingle();
            annihilus.NegativeRainEndDelay = reader.ReadSingle();
            annihilus.NegativeRainEnragedCount = reader.ReadInt32();
            annihilus.NegativeRainEnragedDelayMeteor = reader.ReadSingle();
            // Write stores an empty string in place of null, so a null marker name comes back as
            // an empty string, not null.
            annihilus.NegativeRainGroundMarkerFX = reader.ReadString();
            // The impact zone is four ints in X, Y, Width, Height order, 16 bytes in all. For
            // example, a zone written as 10, 20, 300, 40 is rebuilt as Rectangle(10, 20, 300, 40),
            // because the constructor takes the same order.
            int impactZoneX = reader.ReadInt32();
            int impactZoneY = reader.ReadInt32();
            int impactZoneWidth = reader.ReadInt32();
            int impactZoneHeight = reader.ReadInt32();
            annihilus.NegativeRainImpactZone = new Microsoft.Xna.Framework.Rectangle(impactZoneX, impactZoneY, impactZoneWidth, impactZoneHeight);
            annihilus.NegativeRainMeteorSpawnDistance = reader.ReadInt32();
            annihilus.NegativeRainSoundLoop = (SoundID)BinaryContentManager.Singleton.Read(reader);
            annihilus.NegativeRainStartDelay = reader.ReadSingle();
            annihilus.NegativeRushAngleSkip = reader.ReadSingle();
            annihilus.NegativeRushChangeDirectionDelay = reader.ReadSingle();
            annihilus.NegativeRushDirectionCount = reader.ReadInt32();
            annihilus.NegativeWaveCount = reader.ReadInt32();
            annihilus.NegativeWaveDelayWaves = reader.ReadSingle();
            annihilus.NegativeWaveEnragedCount = reader.ReadInt32();
            annihilus.NegativeWaveEnragedDelayWaves = reader.ReadSingle();
            annihilus.NegativeWaveOffsetXBetweenProj = reader.ReadSingle();
            annihilus.NegativeWavePosOffsetX = reader.ReadInt32();
            annihilus.NegativeWaveProjPerWave = reader.ReadInt32();
            // Each range is two floats, Min then Max, matching the order Write uses; the two
            // ranges together take 16 bytes.
            float projRangeXMin = reader.ReadSingle();
            float projRangeXMax = reader.ReadSingle();
            annihilus.NegativeWaveProjRangeX = new Paris.Engine.Types.Range(projRangeXMin, projRangeXMax);
            float projRangeYMin = reader.ReadSingle();
            float projRangeYMax = reader.ReadSingle();
            annihilus.NegativeWaveProjRangeY = new Paris.Engine.Types.Range(projRangeYMin, projRangeYMax);
            annihilus.NegativeWaveProjStartOffsetX = reader.ReadInt32();
            annihilus.NegativeWaveSoundLoop = (SoundID)BinaryContentManager.Singleton.Read(reader);
            annihilus.RainBombVOCooldownDuration = reader.ReadSingle();
            // The voice list is stored as a count followed by that many items, and a count of zero
            // skips the loop. Items are appended to the list the object already holds rather than
            // to a new one.
            int rainBombVOCount = reader.ReadInt32();
            for (int i = 0; i < rainBombVOCount; i++)
            {
                CharacterVOInfo item = (CharacterVOInfo)BinaryContentManager.Singleton.Read(reader);
                annihilus.RainBombVOs.Add(item);
            }

            // The remaining fields follow the voice items, so a wrong count or a misread item
            // misplaces all of them.
            annihilus.StandingToVulnerableAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            annihilus.TauntAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            annihilus.TauntDelay = reader.ReadSingle();
            annihilus.VulnerableAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            annihilus.VulnerableDamageThreshold = reader.ReadInt32();
            annihilus.VulnerableDuration = reader.ReadSingle();
            annihilus.VulnerableHitstunAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            annihilus.VulnerableToIdleAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
        }

        /// <summary>
        /// writeType is only passed on to the base; the Annihilus fields below are written the same
        /// way either way.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Base fields are written first so that Read, which calls base.Read first, finds them
            // at the start.
            base.Write(writer, obj, writeType);

            Paris.Game.Actor.Annihilus annihilus = (Paris.Game.Actor.Annihilus)obj;

            writer.Write(annihilus.DamageMultiplierVulnerableAttack);
            BinaryContentManager.Singleton.Save(writer, annihilus.DownToVulnerableAnim);
            BinaryContentManager.Singleton.Save(writer, annihilus.GrabAttack);
            writer.Write(annihilus.GrabStealthDuration);
            writer.Write(annihilus.GrabStealthHealAmount);
            writer.Write(annihilus.GrabStealthHurtAmount);
            BinaryContentManager.Singleton.Save(writer, annihilus.NegativeBlastAnim);
            BinaryContentManager.Singleton.Save(writer, annihilus.NegativeBlastAttack);
            BinaryContentManager.Singleton.Save(writer, annihilus.NegativeBombAttack);
            BinaryContentManager.Singleton.Save(writer, annihilus.NegativeBombBreakAnim);
            writer.Write(annihilus.NegativeBombChargeDuration);
            BinaryContentManager.Singleton.Save(writer, annihilus.NegativeBombSoundLoop);
            writer.Write(annihilus.NegativeLeechStartOffsetX);
            writer.Write(annihilus.NegativeRainCount);
            writer.Write(annihilus.NegativeRainDelayMeteor);
            writer.Write(annihilus.NegativeRainEndDelay);
            writer.Write(annihilus.NegativeRainEnragedCount);
            writer.Write(annihilus.NegativeRainEnragedDelayMeteor);
            // BinaryWriter.Write(string) throws ArgumentNullException on null, so null is replaced
            // with an empty string. The value is stored length-prefixed.
            writer.Write(annihilus.NegativeRainGroundMarkerFX == null ? "" : annihilus.NegativeRainGroundMarkerFX);
            writer.Write(annihilus.NegativeRainImpactZone.X);
            writer.Write(annihilus.NegativeRainImpactZone.Y);
            writer.Write(annihilus.NegativeRainImpactZone.Width);
            writer.Write(annihilus.NegativeRainImpactZone.Height);
            writer.Write(annihilus.NegativeRainMeteorSpawnDistance);
            BinaryContentManager.Singleton.Save(writer, annihilus.NegativeRainSoundLoop);
            writer.Write(annihilus.NegativeRainStartDelay);
            writer.Write(annihilus.NegativeRushAngleSkip);
            writer.Write(annihilus.NegativeRushChangeDirectionDelay);
            writer.Write(annihilus.NegativeRushDirectionCount);
            writer.Write(annihilus.NegativeWaveCount);
            writer.Write(annihilus.NegativeWaveDelayWaves);
            writer.Write(annihilus.NegativeWaveEnragedCount);
            writer.Write(annihilus.NegativeWaveEnragedDelayWaves);
            writer.Write(annihilus.NegativeWaveOffsetXBetweenProj);
            writer.Write(annihilus.NegativeWavePosOffsetX);
            writer.Write(annihilus.NegativeWaveProjPerWave);
            writer.Write(annihilus.NegativeWaveProjRangeX.Min);
            writer.Write(annihilus.NegativeWaveProjRangeX.Max);
            writer.Write(annihilus.NegativeWaveProjRangeY.Min);
            writer.Write(annihilus.NegativeWaveProjRangeY.Max);
            writer.Write(annihilus.NegativeWaveProjStartOffsetX);
            BinaryContentManager.Singleton.Save(writer, annihilus.NegativeWaveSoundLoop);
            writer.Write(annihilus.RainBombVOCooldownDuration);
            // The count goes first so Read knows how many items to load. For example, a list of
            // three voice entries writes 3 and then three manager records.
            writer.Write(annihilus.RainBombVOs.Count);
            for (int i = 0; i < annihilus.RainBombVOs.Count; i++)
            {
                BinaryContentManager.Singleton.Save(writer, annihilus.RainBombVOs[i]);
            }

            BinaryContentManager.Singleton.Save(writer, annihilus.StandingToVulnerableAnim);
            BinaryContentManager.Singleton.Save(writer, annihilus.TauntAnim);
            writer.Write(annihilus.TauntDelay);
            BinaryContentManager.Singleton.Save(writer, annihilus.VulnerableAnim);
            writer.Write(annihilus.VulnerableDamageThreshold);
            writer.Write(annihilus.VulnerableDuration);
            BinaryContentManager.Singleton.Save(writer, annihilus.VulnerableHitstunAnim);
            BinaryContentManager.Singleton.Save(writer, annihilus.VulnerableToIdleAnim);
        }

        /// <summary>
        /// Takes the list built by the base and appends this reader-writer's assembly-qualified
        /// name, so the result holds every base entry plus this one.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Actor.Annihilus annihilus = (Paris.Game.Actor.Annihilus)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(AnnihilusReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
