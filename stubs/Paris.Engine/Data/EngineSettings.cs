// Stand-in for the game engine: the engine's settings. The settings file is content that is not
// here: each value is what a new settings file holds (0, false, empty) unless noted.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine.Menu;

namespace Paris.Engine.Data
{
    public class EngineSettings : GlobalSettings
    {
        public EngineSettings()
        {
            Singleton = this;
        }

        public static EngineSettings Singleton { get; private set; }

        /// <summary>The size of the game's screen before scaling, in pixels.</summary>
        public Vector2 GameResolution { get; set; } = new Vector2(480, 270);

        public string ActionSets { get; set; } = "";
        public bool AllowHotswappingInputsOnPC { get; set; }
        public bool AssertOnPlayfieldCollisionStepTooSmall { get; set; }
        public float AttackFreezeDuration { get; set; }
        public float AutoScrollActiveCharacterSpeedFactor { get; set; }
        public float AutoScrollAirHazardSpeedFactor { get; set; }
        public float AutoScrollDeadCharacterSpeedFactor { get; set; }
        public float AutoScrollDespawnBorder { get; set; }
        public float AutoScrollEdgeSpawnOffset { get; set; }
        public float AutoScrollGroundHazardSpeedFactor { get; set; }
        public float AutoScrollHazardWarningTimeThreshold { get; set; }
        public float AutoScrollParticleSpeedFactor { get; set; }
        public float AutoScrollPickupScrollSpeedFactor { get; set; }
        public float BigRumble { get; set; }
        public Vector2 ButtonDisplayButtonOffset { get; set; }
        public bool ButtonDisplayButtonVerticalCenter { get; set; }
        public Vector2 ButtonDisplayIconOffset { get; set; }
        public bool ButtonDisplayIgnoreButtonSize { get; set; }
        public TextCase ButtonDisplayTextCase { get; set; }
        public Vector2 ButtonDisplayTextOffset { get; set; }
        public Vector2 CameraDeadzoneHorizontal { get; set; }
        public Vector2 CameraDeadzoneVertical { get; set; }
        public int CircleDegreeIncrement { get; set; }
        public float DamageTakerInvulnerabilityBlinkFrequency { get; set; }
        public float DamageTakerInvulnerabilityHurtDuration { get; set; }
        public bool Default3DScenes { get; set; }
        public string DefaultCameraTemplate { get; set; } = "";
        public Color DefaultFontGradientColor { get; set; }
        public Color DefaultFontGradientColor2 { get; set; }
        public bool DefaultFontGradientSmooth { get; set; }
        public string DefaultHUD { get; set; } = "";
        public float DefaultMusicVolume { get; set; }
        public float DefaultSoundVolume { get; set; }
        public float DefaultVoiceOverVolume { get; set; }
        public long DiscordClientID { get; set; }
        public float DLCMissingPopupOverlayFadeDuration { get; set; }
        public float DoubleTapTime { get; set; }
        public string EpicClientID { get; set; } = "";
        public string EpicClientSecret { get; set; } = "";
        public string EpicDevIDDev { get; set; } = "";
        public string EpicDevIDRetail { get; set; } = "";
        public string EpicDevIDStaging { get; set; } = "";
        public string EpicProductID { get; set; } = "";
        public string EpicSandboxID { get; set; } = "";
        public string EpicSandboxIDDev { get; set; } = "";
        public string EpicSandboxIDStaging { get; set; } = "";
        public string GAApiKey { get; set; } = "";
        public string GAGameKey { get; set; } = "";
        public string GameCursor { get; set; } = "";
        public string GameFontList { get; set; } = "";
        public string GASecretKey { get; set; } = "";
        public bool HasOnlineMultiplayer { get; set; }
        public bool HasUGC { get; set; }
        public float LightRumble { get; set; }
        public bool LocalPlayersAuthoritative { get; set; }
        /// <summary>The most players a game has: four (CharacterInfo pools its effects for four).</summary>
        public int MaxPlayers { get; set; } = 4;
        public bool MenuAllowMouse { get; set; }
        public float MidRumble { get; set; }
        public float NetworkActorPositionCorrectionThreshold { get; set; }
        public int SaveSlots { get; set; }
        /// <summary>The name of the save file (a name of the stand-in's: the settings file would give it).</summary>
        public string SaveSystemFilename { get; set; } = "Save.dat";
        public int SceneSectorReach { get; set; }
        public Vector2 SceneSectorSize { get; set; }
        public float ShadowOpacity { get; set; }
        public string ShadowPriority { get; set; } = "";
        public bool ShareSavePerAccount { get; set; }
        public bool ShouldSpawnDropFromCeiling { get; set; }
        public string SoundsSettings { get; set; } = "";
        public float StartTriggeredFadeDuration { get; set; }
        public float StopTriggeredFadeDuration { get; set; }
        public bool ToastSetAchievementName { get; set; }
        public float ToastShowDuration { get; set; }
        public float ToastSlideInDuration { get; set; }
        public float ToastSlideOutDuration { get; set; }
        public Direction ToastStartDirection { get; set; }
        public int UGCLimitToKeepIfNotOwner { get; set; }
        public List<string> UGCTagsToKeep { get; set; } = new List<string>();
        public float VideoVolumeFactor { get; set; }

        public Paris.Engine.Types.OptionalColorID ButtonDisplayDropShadowColor { get; set; }

        public Paris.Engine.Types.OptionalColorID ButtonDisplayOutlineColor { get; set; }

        public Paris.Engine.Types.OptionalColorID ButtonDisplayTextColor { get; set; }

        public Paris.Engine.Types.OptionalColorID ButtonDisplayTextGradientColor { get; set; }

        public List<Paris.Engine.Types.TemplateColors> DefinedColors { get; set; } = new List<Paris.Engine.Types.TemplateColors>();
    }
}
