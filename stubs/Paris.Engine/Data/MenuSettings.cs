// Stand-in for the game engine: the menus' settings (their sounds, music and challenge colors). The
// settings file is content that is not here: each value is what a new settings file holds (an empty
// ID, a zero color).
using Microsoft.Xna.Framework;
using Paris.Engine.Audio;

namespace Paris.Engine.Data
{
    public class MenuSettings : GlobalSettings
    {
        public MenuSettings()
        {
            Singleton = this;
        }

        public static MenuSettings Singleton { get; private set; }

        public SoundID ArmoredBarDepletedSound { get; set; } = new SoundID();
        public MusicID BossFightMusic { get; set; } = new MusicID();
        public SoundID BossIntroLetterboxSound { get; set; } = new SoundID();
        public SoundID ChallengeCompletedSound { get; set; } = new SoundID();
        public Color ChallengeDescriptionColorCompleted { get; set; }
        public Color ChallengeDescriptionColorFailed { get; set; }
        public Color ChallengeDescriptionColorUpdate { get; set; }
        public Color ChallengeDescriptionOutlineColorCompleted { get; set; }
        public Color ChallengeDescriptionOutlineColorFailed { get; set; }
        public Color ChallengeDescriptionOutlineColorUpdate { get; set; }
        public SoundID ChallengeFailedSound { get; set; } = new SoundID();
        public Color ChallengeTitleColorCompleted { get; set; }
        public Color ChallengeTitleColorFailed { get; set; }
        public Color ChallengeTitleColorUpdate { get; set; }
        public Color ChallengeTitleOutlineColorCompleted { get; set; }
        public Color ChallengeTitleOutlineColorFailed { get; set; }
        public Color ChallengeTitleOutlineColorUpdate { get; set; }
        public SoundID CharacterSelectConfirmSound { get; set; } = new SoundID();
        public SoundID CharacterSelectMoveCursorSound { get; set; } = new SoundID();
        public MusicID CreditsMusic { get; set; } = new MusicID();
        public MusicID FinalBossFightMusic { get; set; } = new MusicID();
        public MusicID GameOverMusic { get; set; } = new MusicID();
        public SoundID GoIndicatorSound { get; set; } = new SoundID();
        public MusicID HeroAndMapSelectionMusic { get; set; } = new MusicID();
        public MusicID MainMenuMusic { get; set; } = new MusicID();
        public SoundID MenuConfirmSound { get; set; } = new SoundID();
        public SoundID MenuDeleteSaveWarningSound { get; set; } = new SoundID();
        public SoundID MenuDeniedSound { get; set; } = new SoundID();
        public SoundID MenuEndScreenGlobalTallySound { get; set; } = new SoundID();
        public SoundID MenuEndScreenPlayerTallySound { get; set; } = new SoundID();
        public SoundID MenuExitSound { get; set; } = new SoundID();
        public SoundID MenuHorizontalMoveCursorSound { get; set; } = new SoundID();
        public SoundID MenuMoveCursorSound { get; set; } = new SoundID();
        public SoundID MenuPauseSound { get; set; } = new SoundID();
        public SoundID MenuQuitWarningSound { get; set; } = new SoundID();
        public SoundID MenuRankUpSound { get; set; } = new SoundID();
        public SoundID MenuToggleSound { get; set; } = new SoundID();
        public SoundID MenuVaultUnlockingSound { get; set; } = new SoundID();
        public SoundID MenuVaultUnlockSound { get; set; } = new SoundID();
        public SoundID MenuWarningSound { get; set; } = new SoundID();
        public SoundID ModifiersSound { get; set; } = new SoundID();
        public SoundID PaletteChangeSound { get; set; } = new SoundID();
        public SoundID PartyUpSound { get; set; } = new SoundID();
        public SoundID Player2JoinSound { get; set; } = new SoundID();
        public SoundID Player3JoinSound { get; set; } = new SoundID();
        public SoundID Player4JoinSound { get; set; } = new SoundID();
        public SoundID PlayerAmmoDepletedSound { get; set; } = new SoundID();
        public SoundID PlayerDefaultKOSound { get; set; } = new SoundID();
        public SoundID PlayerHeroSwapSound { get; set; } = new SoundID();
        public SoundID PlayerJoinSound { get; set; } = new SoundID();
        public SoundID PlayerTeamSpecialActivationSound { get; set; } = new SoundID();
        public MusicID PressAnyButtonMusic { get; set; } = new MusicID();
        public SoundID PressAnyButtonSound { get; set; } = new SoundID();
        public MusicID StageEndMusic { get; set; } = new MusicID();
        public MusicID VaultAchievementsMusic { get; set; } = new MusicID();
        public MusicID VaultCorpsFilesMusic { get; set; } = new MusicID();
        public MusicID VaultCosmicMatrixMusic { get; set; } = new MusicID();
        public MusicID VaultHeroLabMusic { get; set; } = new MusicID();
    }
}
