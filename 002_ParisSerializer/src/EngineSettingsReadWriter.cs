/*
 * Serializes EngineSettings as a flat, untagged sequence after the GlobalSettings base data. Read
 * and Write walk the same properties in the same order, alphabetical by name with case ignored, so
 * a value's position is its only identity. Scalars go through BinaryWriter directly, vectors as X
 * then Y floats, colors as R, G, B, A bytes, enums as Int32, and lists as an Int32 count followed
 * by the items. Optional colors and template colors go through BinaryContentManager.Singleton.
 * Adding, removing or reordering a property in one method without the other breaks every value
 * read after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Paris.Engine.BinaryContent;
using Paris.Engine.Data;

namespace ParisSerializer
{
    public class EngineSettingsReadWriter : GlobalSettingsReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(EngineSettings).AssemblyQualifiedName;
        }
        public override int VERSION { get { return -62976932; } }

        /// <summary>
        /// Fills obj in place after the base has consumed its part; a null obj is first replaced
        /// with a new EngineSettings so the caller receives it through ref. Reading stops after
        /// VideoVolumeFactor, leaving the stream positioned at whatever follows this object.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                obj = new EngineSettings();
            }
            base.Read(reader, ref obj);

            EngineSettings target = (EngineSettings)obj;
            // Strings come back exactly as written; a property that was null at write time reads
            // back as an empty string, because Write stores null as "".
            target.ActionSets = reader.ReadString();
            // Booleans are one byte each from ReadBoolean, paired with the bool overload of Write.
            target.AllowHotswappingInputsOnPC = reader.ReadBoolean();
            target.AssertOnPlayfieldCollisionStepTooSmall = reader.ReadBoolean();
            target.AttackFreezeDuration = reader.ReadSingle();
            target.AutoScrollActiveCharacterSpeedFactor = reader.ReadSingle();
            target.AutoScrollAirHazardSpeedFactor = reader.ReadSingle();
            target.AutoScrollDeadCharacterSpeedFactor = reader.ReadSingle();
            target.AutoScrollDespawnBorder = reader.ReadSingle();
            target.AutoScrollEdgeSpawnOffset = reader.ReadSingle();
            target.AutoScrollGroundHazardSpeedFactor = reader.ReadSingle();
            target.AutoScrollHazardWarningTimeThreshold = reader.ReadSingle();
            target.AutoScrollParticleSpeedFactor = reader.ReadSingle();
            target.AutoScrollPickupScrollSpeedFactor = reader.ReadSingle();
            target.BigRumble = reader.ReadSingle();
            // A Vector2 takes two consecutive floats, X first: an offset of (4, -2) is 8 bytes,
            // 4.0f then -2.0f, rebuilt here from the two locals.
            var ButtonDisplayButtonOffsetPart1 = reader.ReadSingle();
            var ButtonDisplayButtonOffsetPart2 = reader.ReadSingle();
            target.ButtonDisplayButtonOffset = new Microsoft.Xna.Framework.Vector2(ButtonDisplayButtonOffsetPart1, ButtonDisplayButtonOffsetPart2);
            target.ButtonDisplayButtonVerticalCenter = reader.ReadBoolean();
            // Optional colors are not inline bytes; the manager reads them, so their length
            // depends on what it wrote, and the cast must match the type Save was given.
            target.ButtonDisplayDropShadowColor = (Paris.Engine.Types.OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            var ButtonDisplayIconOffsetPart1 = reader.ReadSingle();
            var ButtonDisplayIconOffsetPart2 = reader.ReadSingle();
            target.ButtonDisplayIconOffset = new Microsoft.Xna.Framework.Vector2(ButtonDisplayIconOffsetPart1, ButtonDisplayIconOffsetPart2);
            target.ButtonDisplayIgnoreButtonSize = reader.ReadBoolean();
            target.ButtonDisplayOutlineColor = (Paris.Engine.Types.OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            // Enums travel as their Int32 value; the cast accepts any integer, including one with
            // no named member.
            target.ButtonDisplayTextCase = (Paris.Engine.Menu.TextCase)reader.ReadInt32();
            target.ButtonDisplayTextColor = (Paris.Engine.Types.OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            target.ButtonDisplayTextGradientColor = (Paris.Engine.Types.OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            var ButtonDisplayTextOffsetPart1 = reader.ReadSingle();
            var ButtonDisplayTextOffsetPart2 = reader.ReadSingle();
            target.ButtonDisplayTextOffset = new Microsoft.Xna.Framework.Vector2(ButtonDisplayTextOffsetPart1, ButtonDisplayTextOffsetPart2);
            var CameraDeadzoneHorizontalPart1 = reader.ReadSingle();
            var CameraDeadzoneHorizontalPart2 = reader.ReadSingle();
            target.CameraDeadzoneHorizontal = new Microsoft.Xna.Framework.Vector2(CameraDeadzoneHorizontalPart1, CameraDeadzoneHorizontalPart2);
            var CameraDeadzoneVerticalPart1 = reader.ReadSingle();
            var CameraDeadzoneVerticalPart2 = reader.ReadSingle();
            target.CameraDeadzoneVertical = new Microsoft.Xna.Framework.Vector2(CameraDeadzoneVerticalPart1, CameraDeadzoneVerticalPart2);
            // CircleDegreeIncrement and the other int settings are plain 4-byte Int32 values with
            // no range check here.
            target.CircleDegreeIncrement = reader.ReadInt32();
            target.DamageTakerInvulnerabilityBlinkFrequency = reader.ReadSingle();
            target.DamageTakerInvulnerabilityHurtDuration = reader.ReadSingle();
            target.Default3DScenes = reader.ReadBoolean();
            target.DefaultCameraTemplate = reader.ReadString();
            // Colors take four single bytes in R, G, B, A order, matching the four writes in
            // Write; opaque orange (255, 128, 0, 255) is bytes FF 80 00 FF.
            var DefaultFontGradientColorPart1 = reader.ReadByte();
            var DefaultFontGradientColorPart2 = reader.ReadByte();
            var DefaultFontGradientColorPart3 = reader.ReadByte();
            var DefaultFontGradientColorPart4 = reader.ReadByte();
            target.DefaultFontGradientColor = new Microsoft.Xna.Framework.Color(DefaultFontGradientColorPart1, DefaultFontGradientColorPart2, DefaultFontGradientColorPart3, DefaultFontGradientColorPart4);
            var DefaultFontGradientColor2Part1 = reader.ReadByte();
            var DefaultFontGradientColor2Part2 = reader.ReadByte();
            var DefaultFontGradientColor2Part3 = reader.ReadByte();
            var DefaultFontGradientColor2Part4 = reader.ReadByte();
            target.DefaultFontGradientColor2 = new Microsoft.Xna.Framework.Color(DefaultFontGradientColor2Part1, DefaultFontGradientColor2Part2, DefaultFontGradientColor2Part3, DefaultFontGradientColor2Part4);
            target.DefaultFontGradientSmooth = reader.ReadBoolean();
            target.DefaultHUD = reader.ReadString();
            target.DefaultMusicVolume = reader.ReadSingle();
            target.DefaultSoundVolume = reader.ReadSingle();
            target.DefaultVoiceOverVolume = reader.ReadSingle();
            // Lists are prefixed with an Int32 count, and each item read is appended with Add, so
            // entries already in DefinedColors stay ahead of the ones read here.
            Int32 DefinedColorsCount = reader.ReadInt32();
            for(int i=0; i < DefinedColorsCount; ++i)
            {
                // Each entry is read through the manager and cast to TemplateColors; the count
                // bounds the loop, so a count of 0 or a negative count reads nothing.
                var object0 = (Paris.Engine.Types.TemplateColors)BinaryContentManager.Singleton.Read(reader);
                target.DefinedColors.Add(object0);
            }
            // An Int64 field, 8 bytes, unlike the 4-byte Int32 counts and settings around it.
            target.DiscordClientID = reader.ReadInt64();
            target.DLCMissingPopupOverlayFadeDuration = reader.ReadSingle();
            target.DoubleTapTime = reader.ReadSingle();
            // A run of string settings in name order; each is one length-prefixed string, and an
            // empty one still occupies its prefix.
            target.EpicClientID = reader.ReadString();
            target.EpicClientSecret = reader.ReadString();
            target.EpicDevIDDev = reader.ReadString();
            target.EpicDevIDRetail = reader.ReadString();
            target.EpicDevIDStaging = reader.ReadString();
            target.EpicProductID = reader.ReadString();
            target.EpicSandboxID = reader.ReadString();
            target.EpicSandboxIDDev = reader.ReadString();
            target.EpicSandboxIDStaging = reader.ReadString();
            target.GAApiKey = reader.ReadString();
            target.GAGameKey = reader.ReadString();
            target.GameCursor = reader.ReadString();
            target.GameFontList = reader.ReadString();
            // GameResolution sits between GameFontList and GASecretKey because the order is by
            // name with case ignored, not by kind of value.
            var GameResolutionPart1 = reader.ReadSingle();
            var GameResolutionPart2 = reader.ReadSingle();
            target.GameResolution = new Microsoft.Xna.Framework.Vector2(GameResolutionPart1, GameResolutionPart2);
            target.GASecretKey = reader.ReadString();
            target.HasOnlineMultiplayer = reader.ReadBoolean();
            target.HasUGC = reader.ReadBoolean();
            target.LightRumble = reader.ReadSingle();
            target.LocalPlayersAuthoritative = reader.ReadBoolean();
            target.MaxPlayers = reader.ReadInt32();
            target.MenuAllowMouse = reader.ReadBoolean();
            target.MidRumble = reader.ReadSingle();
            target.NetworkActorPositionCorrectionThreshold = reader.ReadSingle();
            target.SaveSlots = reader.ReadInt32();
            target.SaveSystemFilename = reader.ReadString();
            target.SceneSectorReach = reader.ReadInt32();
            var SceneSectorSizePart1 = reader.ReadSingle();
            var SceneSectorSizePart2 = reader.ReadSingle();
            target.SceneSectorSize = new Microsoft.Xna.Framework.Vector2(SceneSectorSizePart1, SceneSectorSizePart2);
            target.ShadowOpacity = reader.ReadSingle();
            target.ShadowPriority = reader.ReadString();
            target.ShareSavePerAccount = reader.ReadBoolean();
            target.ShouldSpawnDropFromCeiling = reader.ReadBoolean();
            target.SoundsSettings = reader.ReadString();
            target.StartTriggeredFadeDuration = reader.ReadSingle();
            target.StopTriggeredFadeDuration = reader.ReadSingle();
            target.ToastSetAchievementName = reader.ReadBoolean();
            target.ToastShowDuration = reader.ReadSingle();
            target.ToastSlideInDuration = reader.ReadSingle();
            target.ToastSlideOutDuration = reader.ReadSingle();
            // Stored as the Int32 of the Direction enum, mirroring the cast in Write.
            target.ToastStartDirection = (Paris.Engine.Data.Direction)reader.ReadInt32();
            target.UGCLimitToKeepIfNotOwner = reader.ReadInt32();
            // Tag list: an Int32 count, then that many strings, each appended to UGCTagsToKeep.
            Int32 UGCTagsToKeepCount = reader.ReadInt32();
            for(int i=0; i < UGCTagsToKeepCount; ++i)
            {
                var object1 = reader.ReadString();
                target.UGCTagsToKeep.Add(object1);
            }
            // VideoVolumeFactor is the final field; Write ends with the same property.
            target.VideoVolumeFactor = reader.ReadSingle();

        }

        /// <summary>
        /// Writes the base part first, then each property in the order Read consumes them; no field
        /// names or lengths are stored, so the two methods must change together.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            EngineSettings source = (EngineSettings)obj;
            // BinaryWriter.Write(string) throws on null, so each null string property is replaced
            // by ""; null and empty therefore cannot be told apart after a round trip.
            writer.Write(source.ActionSets == null ? "" : source.ActionSets);
            writer.Write(source.AllowHotswappingInputsOnPC);
            writer.Write(source.AssertOnPlayfieldCollisionStepTooSmall);
            writer.Write(source.AttackFreezeDuration);
            writer.Write(source.AutoScrollActiveCharacterSpeedFactor);
            writer.Write(source.AutoScrollAirHazardSpeedFactor);
            writer.Write(source.AutoScrollDeadCharacterSpeedFactor);
            writer.Write(source.AutoScrollDespawnBorder);
            writer.Write(source.AutoScrollEdgeSpawnOffset);
            writer.Write(source.AutoScrollGroundHazardSpeedFactor);
            writer.Write(source.AutoScrollHazardWarningTimeThreshold);
            writer.Write(source.AutoScrollParticleSpeedFactor);
            writer.Write(source.AutoScrollPickupScrollSpeedFactor);
            writer.Write(source.BigRumble);
            // The Vector2 is split into X then Y floats, the order Read reassembles.
            writer.Write(source.ButtonDisplayButtonOffset.X);
            writer.Write(source.ButtonDisplayButtonOffset.Y);
            writer.Write(source.ButtonDisplayButtonVerticalCenter);
            // Saved through the manager so the matching manager Read in Read can restore the
            // OptionalColorID.
            BinaryContentManager.Singleton.Save(writer, source.ButtonDisplayDropShadowColor);
            writer.Write(source.ButtonDisplayIconOffset.X);
            writer.Write(source.ButtonDisplayIconOffset.Y);
            writer.Write(source.ButtonDisplayIgnoreButtonSize);
            BinaryContentManager.Singleton.Save(writer, source.ButtonDisplayOutlineColor);
            // The enum is cast to int so the Int32 overload writes it as 4 bytes.
            writer.Write((int)source.ButtonDisplayTextCase);
            BinaryContentManager.Singleton.Save(writer, source.ButtonDisplayTextColor);
            BinaryContentManager.Singleton.Save(writer, source.ButtonDisplayTextGradientColor);
            writer.Write(source.ButtonDisplayTextOffset.X);
            writer.Write(source.ButtonDisplayTextOffset.Y);
            writer.Write(source.CameraDeadzoneHorizontal.X);
            writer.Write(source.CameraDeadzoneHorizontal.Y);
            writer.Write(source.CameraDeadzoneVertical.X);
            writer.Write(source.CameraDeadzoneVertical.Y);
            writer.Write(source.CircleDegreeIncrement);
            writer.Write(source.DamageTakerInvulnerabilityBlinkFrequency);
            writer.Write(source.DamageTakerInvulnerabilityHurtDuration);
            writer.Write(source.Default3DScenes);
            writer.Write(source.DefaultCameraTemplate == null ? "" : source.DefaultCameraTemplate);
            // Each color channel is a byte, so the byte overload writes exactly one byte per
            // channel.
            writer.Write(source.DefaultFontGradientColor.R);
            writer.Write(source.DefaultFontGradientColor.G);
            writer.Write(source.DefaultFontGradientColor.B);
            writer.Write(source.DefaultFontGradientColor.A);
            writer.Write(source.DefaultFontGradientColor2.R);
            writer.Write(source.DefaultFontGradientColor2.G);
            writer.Write(source.DefaultFontGradientColor2.B);
            writer.Write(source.DefaultFontGradientColor2.A);
            writer.Write(source.DefaultFontGradientSmooth);
            writer.Write(source.DefaultHUD == null ? "" : source.DefaultHUD);
            writer.Write(source.DefaultMusicVolume);
            writer.Write(source.DefaultSoundVolume);
            writer.Write(source.DefaultVoiceOverVolume);
            // The count comes first so Read knows how many items to pull; the prefix and the loop
            // use the same list, so they agree.
            writer.Write(source.DefinedColors.Count);
            for (int i = 0; i < source.DefinedColors.Count; ++i)
            {
                // Items are saved one by one through the manager in list order, which is the order
                // Read appends them.
                BinaryContentManager.Singleton.Save(writer, source.DefinedColors[i]);
            }
            // Written with the Int64 overload because Read takes it back with ReadInt64.
            writer.Write(source.DiscordClientID);
            writer.Write(source.DLCMissingPopupOverlayFadeDuration);
            writer.Write(source.DoubleTapTime);
            writer.Write(source.EpicClientID == null ? "" : source.EpicClientID);
            writer.Write(source.EpicClientSecret == null ? "" : source.EpicClientSecret);
            writer.Write(source.EpicDevIDDev == null ? "" : source.EpicDevIDDev);
            writer.Write(source.EpicDevIDRetail == null ? "" : source.EpicDevIDRetail);
            writer.Write(source.EpicDevIDStaging == null ? "" : source.EpicDevIDStaging);
            writer.Write(source.EpicProductID == null ? "" : source.EpicProductID);
            writer.Write(source.EpicSandboxID == null ? "" : source.EpicSandboxID);
            writer.Write(source.EpicSandboxIDDev == null ? "" : source.EpicSandboxIDDev);
            writer.Write(source.EpicSandboxIDStaging == null ? "" : source.EpicSandboxIDStaging);
            writer.Write(source.GAApiKey == null ? "" : source.GAApiKey);
            writer.Write(source.GAGameKey == null ? "" : source.GAGameKey);
            writer.Write(source.GameCursor == null ? "" : source.GameCursor);
            writer.Write(source.GameFontList == null ? "" : source.GameFontList);
            // GameResolution of 1920 by 1080 goes out as 1920.0f then 1080.0f.
            writer.Write(source.GameResolution.X);
            writer.Write(source.GameResolution.Y);
            writer.Write(source.GASecretKey == null ? "" : source.GASecretKey);
            writer.Write(source.HasOnlineMultiplayer);
            writer.Write(source.HasUGC);
            writer.Write(source.LightRumble);
            writer.Write(source.LocalPlayersAuthoritative);
            writer.Write(source.MaxPlayers);
            writer.Write(source.MenuAllowMouse);
            writer.Write(source.MidRumble);
            writer.Write(source.NetworkActorPositionCorrectionThreshold);
            writer.Write(source.SaveSlots);
            writer.Write(source.SaveSystemFilename == null ? "" : source.SaveSystemFilename);
            writer.Write(source.SceneSectorReach);
            writer.Write(source.SceneSectorSize.X);
            writer.Write(source.SceneSectorSize.Y);
            writer.Write(source.ShadowOpacity);
            writer.Write(source.ShadowPriority == null ? "" : source.ShadowPriority);
            writer.Write(source.ShareSavePerAccount);
            writer.Write(source.ShouldSpawnDropFromCeiling);
            writer.Write(source.SoundsSettings == null ? "" : source.SoundsSettings);
            writer.Write(source.StartTriggeredFadeDuration);
            writer.Write(source.StopTriggeredFadeDuration);
            writer.Write(source.ToastSetAchievementName);
            writer.Write(source.ToastShowDuration);
            writer.Write(source.ToastSlideInDuration);
            writer.Write(source.ToastSlideOutDuration);
            // Direction is written as its Int32 value and read back by the matching cast in Read.
            writer.Write((int)source.ToastStartDirection);
            writer.Write(source.UGCLimitToKeepIfNotOwner);
            // Tag strings get the same null-to-empty treatment as the scalar strings, so a null
            // tag reads back as "".
            writer.Write(source.UGCTagsToKeep.Count);
            for (int i = 0; i < source.UGCTagsToKeep.Count; ++i)
            {
                writer.Write(source.UGCTagsToKeep[i] == null ? "" : source.UGCTagsToKeep[i]);
            }
            writer.Write(source.VideoVolumeFactor);

        }

        /// <summary>
        /// Returns the base list plus this read-writer's name and the assembly-qualified names of
        /// TextCase and Direction, the two enums stored as raw integers; no other nested types are
        /// added here.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            EngineSettings source = (EngineSettings)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(EngineSettingsReadWriter).AssemblyQualifiedName);
            dependencies.Add(typeof(Paris.Engine.Menu.TextCase).AssemblyQualifiedName);
            dependencies.Add(typeof(Paris.Engine.Data.Direction).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
