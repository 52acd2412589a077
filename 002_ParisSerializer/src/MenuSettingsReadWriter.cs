/*
 * Converts a MenuSettings object, which extends GlobalSettings, to and from a flat binary record.
 * Read and Write each hand the inherited part to GlobalSettingsReadWriter first. They then handle
 * the menu fields in one fixed sequence: four audio IDs, six challenge-description colors, one
 * more sound, six challenge-title colors and forty-one further sound and music IDs. Audio IDs go
 * through the shared BinaryContentManager singleton, while each color is stored inline as four raw
 * bytes. The record carries no field names or lengths, so Read and Write must list the same fields
 * in the same order, or every later field is decoded from the wrong bytes.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Engine.Audio;

namespace ParisSerializer
{
    /// <summary>
    /// Deriving from GlobalSettingsReadWriter rather than BinaryReadWriter means each base call
    /// below runs the GlobalSettings step first. As a result, the inherited part of the record
    /// always comes before the menu fields.
    /// </summary>
    public class MenuSettingsReadWriter : GlobalSettingsReadWriter
    {
        /// <summary>
        /// Overrides the inherited link so this read-writer is tied to MenuSettings. Read creates
        /// and casts to that type, so the name returned here has to stay in step with those casts.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Data.MenuSettings).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return 1320232093;
            }
        }
        /// <summary>
        /// Fills obj by consuming bytes in exactly the order Write produced them. If the record is
        /// cut short, a BinaryReader read throws EndOfStreamException partway through, and the
        /// fields assigned before that point stay set on obj.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null obj is replaced with a fresh MenuSettings before the base call. This way the
            // GlobalSettings step and every assignment below fill the same instance, and the
            // caller receives it through the ref parameter.
            if(obj == null)
            {
                obj = new Paris.Engine.Data.MenuSettings();
            }
            // This call has to come before any menu field is read, because Write's base call puts
            // the inherited GlobalSettings bytes at the front of the record.
            base.Read(reader, ref obj);
            // If the caller supplied an obj of another type, this cast throws
            // InvalidCastException, but only after the base step has already consumed its bytes
            // from the reader.
            Paris.Engine.Data.MenuSettings realObj = (Paris.Engine.Data.MenuSettings)obj;
                // Each audio field is decoded by BinaryContentManager.Singleton.Read. It returns
                // an object, which is cast to the enum type of the property it is stored in:
                // SoundID or MusicID.
                realObj.ArmoredBarDepletedSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                // BossFightMusic is a MusicID while its neighbours are SoundIDs; the cast follows
                // the property's type, not its position in the list.
                realObj.BossFightMusic = (Paris.Engine.Audio.MusicID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.BossIntroLetterboxSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.ChallengeCompletedSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                // Colors carry no type marker and skip the content manager. They are four single
                // bytes in R, G, B, A order, read straight from the stream. For example, the bytes
                // FF 80 00 FF rebuild a color with R=255, G=128, B=0, A=255. The twelve colors in
                // this record take 48 bytes together.
                byte colorR_level_ChallengeDescriptionColorCompleted = reader.ReadByte();
                byte colorG_level_ChallengeDescriptionColorCompleted = reader.ReadByte();
                byte colorB_level_ChallengeDescriptionColorCompleted = reader.ReadByte();
                byte colorA_level_ChallengeDescriptionColorCompleted = reader.ReadByte();
                // The bytes are widened to int only to select Color's int-component constructor.
                // Each value is already within 0–255, so no component is clamped or changed.
                realObj.ChallengeDescriptionColorCompleted = new Microsoft.Xna.Framework.Color((int)colorR_level_ChallengeDescriptionColorCompleted, (int)colorG_level_ChallengeDescriptionColorCompleted, (int)colorB_level_ChallengeDescriptionColorCompleted, (int)colorA_level_ChallengeDescriptionColorCompleted);
                // Same four-byte layout as the previous color. The Completed, Failed and Update
                // variants appear in that order because the property names are sorted
                // alphabetically.
                byte colorR_level_ChallengeDescriptionColorFailed = reader.ReadByte();
                byte colorG_level_ChallengeDescriptionColorFailed = reader.ReadByte();
                byte colorB_level_ChallengeDescriptionColorFailed = reader.ReadByte();
                byte colorA_level_ChallengeDescriptionColorFailed = reader.ReadByte();
                realObj.ChallengeDescriptionColorFailed = new Microsoft.Xna.Framework.Color((int)colorR_level_ChallengeDescriptionColorFailed, (int)colorG_level_ChallengeDescriptionColorFailed, (int)colorB_level_ChallengeDescriptionColorFailed, (int)colorA_level_ChallengeDescriptionColorFailed);
                byte colorR_level_ChallengeDescriptionColorUpdate = reader.ReadByte();
                byte colorG_level_ChallengeDescriptionColorUpdate = reader.ReadByte();
                byte colorB_level_ChallengeDescriptionColorUpdate = reader.ReadByte();
                byte colorA_level_ChallengeDescriptionColorUpdate = reader.ReadByte();
                realObj.ChallengeDescriptionColorUpdate = new Microsoft.Xna.Framework.Color((int)colorR_level_ChallengeDescriptionColorUpdate, (int)colorG_level_ChallengeDescriptionColorUpdate, (int)colorB_level_ChallengeDescriptionColorUpdate, (int)colorA_level_ChallengeDescriptionColorUpdate);
                // The three outline colors come after the three fill colors because "Outline"
                // sorts after "Color" within the property names.
                byte colorR_level_ChallengeDescriptionOutlineColorCompleted = reader.ReadByte();
                byte colorG_level_ChallengeDescriptionOutlineColorCompleted = reader.ReadByte();
                byte colorB_level_ChallengeDescriptionOutlineColorCompleted = reader.ReadByte();
                byte colorA_level_ChallengeDescriptionOutlineColorCompleted = reader.ReadByte();
                realObj.ChallengeDescriptionOutlineColorCompleted = new Microsoft.Xna.Framework.Color((int)colorR_level_ChallengeDescriptionOutlineColorCompleted, (int)colorG_level_ChallengeDescriptionOutlineColorCompleted, (int)colorB_level_ChallengeDescriptionOutlineColorCompleted, (int)colorA_level_ChallengeDescriptionOutlineColorCompleted);
                byte colorR_level_ChallengeDescriptionOutlineColorFailed = reader.ReadByte();
                byte colorG_level_ChallengeDescriptionOutlineColorFailed = reader.ReadByte();
                byte colorB_level_ChallengeDescriptionOutlineColorFailed = reader.ReadByte();
                byte colorA_level_ChallengeDescriptionOutlineColorFailed = reader.ReadByte();
                realObj.ChallengeDescriptionOutlineColorFailed = new Microsoft.Xna.Framework.Color((int)colorR_level_ChallengeDescriptionOutlineColorFailed, (int)colorG_level_ChallengeDescriptionOutlineColorFailed, (int)colorB_level_ChallengeDescriptionOutlineColorFailed, (int)colorA_level_ChallengeDescriptionOutlineColorFailed);
                byte colorR_level_ChallengeDescriptionOutlineColorUpdate = reader.ReadByte();
                byte colorG_level_ChallengeDescriptionOutlineColorUpdate = reader.ReadByte();
                byte colorB_level_ChallengeDescriptionOutlineColorUpdate = reader.ReadByte();
                byte colorA_level_ChallengeDescriptionOutlineColorUpdate = reader.ReadByte();
                realObj.ChallengeDescriptionOutlineColorUpdate = new Microsoft.Xna.Framework.Color((int)colorR_level_ChallengeDescriptionOutlineColorUpdate, (int)colorG_level_ChallengeDescriptionOutlineColorUpdate, (int)colorB_level_ChallengeDescriptionOutlineColorUpdate, (int)colorA_level_ChallengeDescriptionOutlineColorUpdate);
                // This sound sits between the description colors and the title colors because the
                // fields follow their property names in alphabetical order rather than being
                // grouped by kind. "ChallengeFailed" sorts between "ChallengeDescription" and
                // "ChallengeTitle". Write places it at the same spot.
                realObj.ChallengeFailedSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                // The six title colors follow, 24 bytes in all, laid out exactly like the six
                // description colors above.
                byte colorR_level_ChallengeTitleColorCompleted = reader.ReadByte();
                byte colorG_level_ChallengeTitleColorCompleted = reader.ReadByte();
                byte colorB_level_ChallengeTitleColorCompleted = reader.ReadByte();
                byte colorA_level_ChallengeTitleColorCompleted = reader.ReadByte();
                realObj.ChallengeTitleColorCompleted = new Microsoft.Xna.Framework.Color((int)colorR_level_ChallengeTitleColorCompleted, (int)colorG_level_ChallengeTitleColorCompleted, (int)colorB_level_ChallengeTitleColorCompleted, (int)colorA_level_ChallengeTitleColorCompleted);
                byte colorR_level_ChallengeTitleColorFailed = reader.ReadByte();
                byte colorG_level_ChallengeTitleColorFailed = reader.ReadByte();
                byte colorB_level_ChallengeTitleColorFailed = reader.ReadByte();
                byte colorA_level_ChallengeTitleColorFailed = reader.ReadByte();
                realObj.ChallengeTitleColorFailed = new Microsoft.Xna.Framework.Color((int)colorR_level_ChallengeTitleColorFailed, (int)colorG_level_ChallengeTitleColorFailed, (int)colorB_level_ChallengeTitleColorFailed, (int)colorA_level_ChallengeTitleColorFailed);
                byte colorR_level_ChallengeTitleColorUpdate = reader.ReadByte();
                byte colorG_level_ChallengeTitleColorUpdate = reader.ReadByte();
                byte colorB_level_ChallengeTitleColorUpdate = reader.ReadByte();
                byte colorA_level_ChallengeTitleColorUpdate = reader.ReadByte();
                realObj.ChallengeTitleColorUpdate = new Microsoft.Xna.Framework.Color((int)colorR_level_ChallengeTitleColorUpdate, (int)colorG_level_ChallengeTitleColorUpdate, (int)colorB_level_ChallengeTitleColorUpdate, (int)colorA_level_ChallengeTitleColorUpdate);
                byte colorR_level_ChallengeTitleOutlineColorCompleted = reader.ReadByte();
                byte colorG_level_ChallengeTitleOutlineColorCompleted = reader.ReadByte();
                byte colorB_level_ChallengeTitleOutlineColorCompleted = reader.ReadByte();
                byte colorA_level_ChallengeTitleOutlineColorCompleted = reader.ReadByte();
                realObj.ChallengeTitleOutlineColorCompleted = new Microsoft.Xna.Framework.Color((int)colorR_level_ChallengeTitleOutlineColorCompleted, (int)colorG_level_ChallengeTitleOutlineColorCompleted, (int)colorB_level_ChallengeTitleOutlineColorCompleted, (int)colorA_level_ChallengeTitleOutlineColorCompleted);
                byte colorR_level_ChallengeTitleOutlineColorFailed = reader.ReadByte();
                byte colorG_level_ChallengeTitleOutlineColorFailed = reader.ReadByte();
                byte colorB_level_ChallengeTitleOutlineColorFailed = reader.ReadByte();
                byte colorA_level_ChallengeTitleOutlineColorFailed = reader.ReadByte();
                realObj.ChallengeTitleOutlineColorFailed = new Microsoft.Xna.Framework.Color((int)colorR_level_ChallengeTitleOutlineColorFailed, (int)colorG_level_ChallengeTitleOutlineColorFailed, (int)colorB_level_ChallengeTitleOutlineColorFailed, (int)colorA_level_ChallengeTitleOutlineColorFailed);
                byte colorR_level_ChallengeTitleOutlineColorUpdate = reader.ReadByte();
                byte colorG_level_ChallengeTitleOutlineColorUpdate = reader.ReadByte();
                byte colorB_level_ChallengeTitleOutlineColorUpdate = reader.ReadByte();
                byte colorA_level_ChallengeTitleOutlineColorUpdate = reader.ReadByte();
                realObj.ChallengeTitleOutlineColorUpdate = new Microsoft.Xna.Framework.Color((int)colorR_level_ChallengeTitleOutlineColorUpdate, (int)colorG_level_ChallengeTitleOutlineColorUpdate, (int)colorB_level_ChallengeTitleOutlineColorUpdate, (int)colorA_level_ChallengeTitleOutlineColorUpdate);
                // From here to the end of the method, every field is a SoundID or MusicID read
                // through the content manager, still in alphabetical order of property name. To
                // add a field, insert its read here and its save in Write at the same alphabetical
                // slot.
                realObj.CharacterSelectConfirmSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.CharacterSelectMoveCursorSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                // CreditsMusic and the music fields after it read as MusicID; mixing them up with
                // SoundID fields changes which enum the value lands in, not the byte order.
                realObj.CreditsMusic = (Paris.Engine.Audio.MusicID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.FinalBossFightMusic = (Paris.Engine.Audio.MusicID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.GameOverMusic = (Paris.Engine.Audio.MusicID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.GoIndicatorSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.HeroAndMapSelectionMusic = (Paris.Engine.Audio.MusicID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.MainMenuMusic = (Paris.Engine.Audio.MusicID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.MenuConfirmSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                // MenuDeleteSaveWarningSound comes before MenuDeniedSound because "Dele" sorts
                // before "Deni".
                realObj.MenuDeleteSaveWarningSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.MenuDeniedSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.MenuEndScreenGlobalTallySound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.MenuEndScreenPlayerTallySound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.MenuExitSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.MenuHorizontalMoveCursorSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.MenuMoveCursorSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.MenuPauseSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.MenuQuitWarningSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.MenuRankUpSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.MenuToggleSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                // MenuVaultUnlockingSound comes before MenuVaultUnlockSound, which fits an
                // alphabetical order that ignores case: "i" before "S". Re-sorting the names with
                // a case-sensitive ordinal comparison would swap these two and no longer match
                // data already written.
                realObj.MenuVaultUnlockingSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.MenuVaultUnlockSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.MenuWarningSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.ModifiersSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.PaletteChangeSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.PartyUpSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                // Player2JoinSound through Player4JoinSound come before PlayerAmmoDepletedSound
                // because digits sort before letters.
                realObj.Player2JoinSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.Player3JoinSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.Player4JoinSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.PlayerAmmoDepletedSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.PlayerDefaultKOSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.PlayerHeroSwapSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.PlayerJoinSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.PlayerTeamSpecialActivationSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                // PressAnyButtonMusic comes before PressAnyButtonSound, since the names differ
                // only in their last word; Write uses the same order.
                realObj.PressAnyButtonMusic = (Paris.Engine.Audio.MusicID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.PressAnyButtonSound = (Paris.Engine.Audio.SoundID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.StageEndMusic = (Paris.Engine.Audio.MusicID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.VaultAchievementsMusic = (Paris.Engine.Audio.MusicID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.VaultCorpsFilesMusic = (Paris.Engine.Audio.MusicID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                realObj.VaultCosmicMatrixMusic = (Paris.Engine.Audio.MusicID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                // This is the last field of the record. Nothing after it is consumed, so any data
                // that follows in the stream is left for the caller's next read.
                realObj.VaultHeroLabMusic = (Paris.Engine.Audio.MusicID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
        }
        /// <summary>
        /// Writes the record that Read expects: the GlobalSettings part through the base, then the
        /// menu fields in the identical sequence. obj has to be a MenuSettings for the cast below
        /// to succeed.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // writeType is passed only to the base call. The menu fields never get a type marker
            // of their own, so decoding the layout below depends entirely on Read knowing it.
            base.Write(writer, obj, writeType);
            Paris.Engine.Data.MenuSettings realObj = (Paris.Engine.Data.MenuSettings)obj;
            // Audio IDs are handed to BinaryContentManager.Singleton.Save with a null third
            // argument. Whatever encoding Save uses, the matching Singleton.Read call in Read has
            // to decode it at the same position.
            BinaryContentManager.Singleton.Save(writer, realObj.ArmoredBarDepletedSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.BossFightMusic, null);
            BinaryContentManager.Singleton.Save(writer, realObj.BossIntroLetterboxSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.ChallengeCompletedSound, null);
            // Color components are written as raw bytes, one each for R, G, B and A. Color exposes
            // its components as bytes, and BinaryWriter.Write(byte) emits exactly one byte per
            // call, so the six description colors take 24 bytes.
            writer.Write(realObj.ChallengeDescriptionColorCompleted.R);
            writer.Write(realObj.ChallengeDescriptionColorCompleted.G);
            writer.Write(realObj.ChallengeDescriptionColorCompleted.B);
            writer.Write(realObj.ChallengeDescriptionColorCompleted.A);
            writer.Write(realObj.ChallengeDescriptionColorFailed.R);
            writer.Write(realObj.ChallengeDescriptionColorFailed.G);
            writer.Write(realObj.ChallengeDescriptionColorFailed.B);
            writer.Write(realObj.ChallengeDescriptionColorFailed.A);
            writer.Write(realObj.ChallengeDescriptionColorUpdate.R);
            writer.Write(realObj.ChallengeDescriptionColorUpdate.G);
            writer.Write(realObj.ChallengeDescriptionColorUpdate.B);
            writer.Write(realObj.ChallengeDescriptionColorUpdate.A);
            // The outline colors are written after the fill colors, matching Read's order.
            writer.Write(realObj.ChallengeDescriptionOutlineColorCompleted.R);
            writer.Write(realObj.ChallengeDescriptionOutlineColorCompleted.G);
            writer.Write(realObj.ChallengeDescriptionOutlineColorCompleted.B);
            writer.Write(realObj.ChallengeDescriptionOutlineColorCompleted.A);
            writer.Write(realObj.ChallengeDescriptionOutlineColorFailed.R);
            writer.Write(realObj.ChallengeDescriptionOutlineColorFailed.G);
            writer.Write(realObj.ChallengeDescriptionOutlineColorFailed.B);
            writer.Write(realObj.ChallengeDescriptionOutlineColorFailed.A);
            writer.Write(realObj.ChallengeDescriptionOutlineColorUpdate.R);
            writer.Write(realObj.ChallengeDescriptionOutlineColorUpdate.G);
            writer.Write(realObj.ChallengeDescriptionOutlineColorUpdate.B);
            writer.Write(realObj.ChallengeDescriptionOutlineColorUpdate.A);
            // Written between the two color groups to mirror Read, which expects
            // ChallengeFailedSound right after the last description outline color.
            BinaryContentManager.Singleton.Save(writer, realObj.ChallengeFailedSound, null);
            // The title colors, again four bytes per color in R, G, B, A order.
            writer.Write(realObj.ChallengeTitleColorCompleted.R);
            writer.Write(realObj.ChallengeTitleColorCompleted.G);
            writer.Write(realObj.ChallengeTitleColorCompleted.B);
            writer.Write(realObj.ChallengeTitleColorCompleted.A);
            writer.Write(realObj.ChallengeTitleColorFailed.R);
            writer.Write(realObj.ChallengeTitleColorFailed.G);
            writer.Write(realObj.ChallengeTitleColorFailed.B);
            writer.Write(realObj.ChallengeTitleColorFailed.A);
            writer.Write(realObj.ChallengeTitleColorUpdate.R);
            writer.Write(realObj.ChallengeTitleColorUpdate.G);
            writer.Write(realObj.ChallengeTitleColorUpdate.B);
            writer.Write(realObj.ChallengeTitleColorUpdate.A);
            writer.Write(realObj.ChallengeTitleOutlineColorCompleted.R);
            writer.Write(realObj.ChallengeTitleOutlineColorCompleted.G);
            writer.Write(realObj.ChallengeTitleOutlineColorCompleted.B);
            writer.Write(realObj.ChallengeTitleOutlineColorCompleted.A);
            writer.Write(realObj.ChallengeTitleOutlineColorFailed.R);
            writer.Write(realObj.ChallengeTitleOutlineColorFailed.G);
            writer.Write(realObj.ChallengeTitleOutlineColorFailed.B);
            writer.Write(realObj.ChallengeTitleOutlineColorFailed.A);
            writer.Write(realObj.ChallengeTitleOutlineColorUpdate.R);
            writer.Write(realObj.ChallengeTitleOutlineColorUpdate.G);
            writer.Write(realObj.ChallengeTitleOutlineColorUpdate.B);
            writer.Write(realObj.ChallengeTitleOutlineColorUpdate.A);
            // The remaining audio IDs match Read's list one for one. Reordering, adding or
            // removing any of them without the same change in Read shifts every field that
            // follows.
            BinaryContentManager.Singleton.Save(writer, realObj.CharacterSelectConfirmSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.CharacterSelectMoveCursorSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.CreditsMusic, null);
            BinaryContentManager.Singleton.Save(writer, realObj.FinalBossFightMusic, null);
            BinaryContentManager.Singleton.Save(writer, realObj.GameOverMusic, null);
            BinaryContentManager.Singleton.Save(writer, realObj.GoIndicatorSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.HeroAndMapSelectionMusic, null);
            BinaryContentManager.Singleton.Save(writer, realObj.MainMenuMusic, null);
            BinaryContentManager.Singleton.Save(writer, realObj.MenuConfirmSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.MenuDeleteSaveWarningSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.MenuDeniedSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.MenuEndScreenGlobalTallySound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.MenuEndScreenPlayerTallySound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.MenuExitSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.MenuHorizontalMoveCursorSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.MenuMoveCursorSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.MenuPauseSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.MenuQuitWarningSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.MenuRankUpSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.MenuToggleSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.MenuVaultUnlockingSound, null);
            // Kept after MenuVaultUnlockingSound to match Read's order.
            BinaryContentManager.Singleton.Save(writer, realObj.MenuVaultUnlockSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.MenuWarningSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.ModifiersSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.PaletteChangeSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.PartyUpSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.Player2JoinSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.Player3JoinSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.Player4JoinSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.PlayerAmmoDepletedSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.PlayerDefaultKOSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.PlayerHeroSwapSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.PlayerJoinSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.PlayerTeamSpecialActivationSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.PressAnyButtonMusic, null);
            BinaryContentManager.Singleton.Save(writer, realObj.PressAnyButtonSound, null);
            BinaryContentManager.Singleton.Save(writer, realObj.StageEndMusic, null);
            BinaryContentManager.Singleton.Save(writer, realObj.VaultAchievementsMusic, null);
            BinaryContentManager.Singleton.Save(writer, realObj.VaultCorpsFilesMusic, null);
            BinaryContentManager.Singleton.Save(writer, realObj.VaultCosmicMatrixMusic, null);
            // This is the last value written; Read stops after the same field.
            BinaryContentManager.Singleton.Save(writer, realObj.VaultHeroLabMusic, null);
        }

        /// <summary>
        /// Builds the dependency list by chaining. The base call returns GlobalSettingsReadWriter's
        /// list, which already has that class's name appended to BinaryReadWriter's list. This
        /// override then appends MenuSettingsReadWriter, so the derived name comes after its base's
        /// name.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Data.MenuSettings realObj = (Paris.Engine.Data.MenuSettings)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(MenuSettingsReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
