/*
 * Holds the game's global tuning values in one settings object that makes itself the shared
 * instance when it is constructed, so other code reads them through GameSettings.Singleton. Most
 * members are plain auto-properties with no checks, so any loaded value, negative or zero
 * included, is kept as it is. The four methods answer questions from the HeroRanks and TeamRanks
 * lists: the XP a rank needs, the rank some XP reaches, and how many ranks give a reward. Some
 * readers elsewhere allow for a missing instance (CosmicCubeID.Index, GamePlayerInfo.Heroes) but
 * GamePlayerInfo.SpawnHeroes does not, so the settings must exist before heroes spawn.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine.Data;
using Paris.Engine.Networking;
using Paris.Game.Effects;
using Paris.Game.Menu;
using Paris.Game.System.Attacks;

namespace Paris.Game.Data
{
    /// <summary>
    /// The game's global settings. The engine creates them at start; until then Singleton is null.
    /// The values below are what a new settings file holds.
    /// </summary>
    public class GameSettings : GlobalSettings
    {
        /// <summary>
        /// Every construction overwrites Singleton, so when more than one GameSettings is built the
        /// last one becomes the shared instance and the earlier ones are no longer read through it.
        /// </summary>
        public GameSettings()
        {
            // The constructor runs before any property is assigned after construction, so
            // Singleton already points at this object while its values are still the defaults
            // written below.
            Singleton = this;
        }

        /// <summary>
        /// The private setter means only the constructor changes it. CosmicCubeID.Index returns -1
        /// and GamePlayerInfo.Heroes adds no slots while it is null, but GamePlayerInfo.SpawnHeroes
        /// dereferences it directly.
        /// </summary>
        public static GameSettings Singleton { get; private set; }

        /// <summary>Name of the context type the game goes to for its main menu.</summary>
        public string GameContextMainMenu { get; set; } = typeof(MainMenu).AssemblyQualifiedName;

        /// <summary>The video played between the logos and the main menu.</summary>
        public string OpeningVideoPath { get; set; } = "";

        /// <summary>The hero ranks in rising order of XP.</summary>
        public List<HeroRank> HeroRanks { get; set; } = new List<HeroRank>();

        /// <summary>The XP needed to reach the given rank; 0 without ranks.</summary>
        public int GetRankXPRequirements(int rank)
        {
            // With no ranks there is nothing to index, so every rank costs 0 XP. Without this
            // check the clamp below would get an upper bound of -1 and the indexer would throw.
            if (HeroRanks.Count == 0)
                return 0;

            // Ranks outside the list are clamped, not rejected. With three ranks needing 0, 100
            // and 300 XP, rank 5 returns 300 (the last rank) and rank -2 returns 0 (the first
            // rank).
            return HeroRanks[MathHelper.Clamp(rank, 0, HeroRanks.Count - 1)].XPRequirement;
        }

        /// <summary>The rank reached with the given XP: the count of ranks whose requirement it meets.</summary>
        public int ConvertXPToRank(int xp)
        {
            // Counts ranks from the start and stops at the first one whose requirement is not met.
            // The list must rise in XP, because a later rank with a lower requirement is never
            // counted once an earlier one fails.
            int rank = 0;
            // With requirements 0, 100 and 300, xp 150 passes 0 and 100 and stops at 300, which
            // gives rank 2. Xp 300 gives 3 and xp -5 gives 0. On an empty list the loop never
            // runs.
            while (rank < HeroRanks.Count && xp >= HeroRanks[rank].XPRequirement)
                rank++;

            // The result runs from 0 to HeroRanks.Count, so when every rank is met it is one past
            // the last index. Passing it to GetRankXPRequirements still works because that method
            // clamps.
            return rank;
        }

        /// <summary>The count of hero ranks that give the reward.</summary>
        public int GetTotalHeroRankRewards(HeroRank.RankReward reward)
        {
            // Counts every rank whose Reward equals the argument, wherever it sits in the list.
            // FindAll builds a temporary list only so its Count can be taken.
            return HeroRanks.FindAll(rank => rank.Reward == reward).Count;
        }

        /// <summary>The count of team ranks that give the reward.</summary>
        public int GetTotalTeamRankRewards(TeamRank.TeamRankReward reward)
        {
            // Same count over TeamRanks. No method here depends on the order of that list.
            return TeamRanks.FindAll(rank => rank.Reward == reward).Count;
        }

        public int ArcadeScoreForContinue { get; set; }
        /// <summary>
        /// Read per game with DifficultyInt.Get. Easy and Hard pick their own fields and any other
        /// difficulty falls back to Normal, so a difficulty added later quietly uses the Normal
        /// value.
        /// </summary>
        public DifficultyInt ArcadeStartingContinueCount { get; set; } = new DifficultyInt();
        public float ArmorFadeOutDuration { get; set; }
        /// <summary>
        /// Colour members have no initializer, so they hold the struct's default until the settings
        /// data assigns them.
        /// </summary>
        public Color ArmorFlashColor { get; set; }
        public float ArmoredShakeAmplitude { get; set; }
        public float ArmoredShakeDuration { get; set; }
        public float ArmoredShakeFrequency { get; set; }
        /// <summary>
        /// Each EnemyAttackGroupSettings gets a new Guid when constructed, and EnemyAttackGroupID
        /// names a group by that Guid. Renaming a group therefore keeps the references to it, but
        /// recreating the group gives it a new Guid.
        /// </summary>
        public List<EnemyAttackGroupSettings> AttackGroups { get; set; } = new List<EnemyAttackGroupSettings>();
        public float AttackRisingInputBufferDuration { get; set; }
        /// <summary>
        /// Range members start as new Range instances rather than null, so readers need no null
        /// check unless something later assigns null.
        /// </summary>
        public Range BackAttackBackDetectionDepth { get; set; } = new Range();
        public float BackAttackBackDetectionLength { get; set; }
        public Range BackAttackFrontDetectionDepth { get; set; } = new Range();
        public float BackAttackFrontDetectionLength { get; set; }
        public List<MoveListInfo> BasicMoveList { get; set; } = new List<MoveListInfo>();
        /// <summary>
        /// DifficultyFloat members start as new objects, like the DifficultyInt ones, so they are
        /// never null by default.
        /// </summary>
        public DifficultyFloat BlockParryWindowDuration { get; set; } = new DifficultyFloat();
        public float BlockShakeAmplitude { get; set; }
        public float BlockShakeDuration { get; set; }
        public float BlockShakeFrequency { get; set; }
        public bool BossHUDEnabled { get; set; }
        public float BossPostDeathWaitDuration { get; set; }
        public float BurningFlashBlendDuration { get; set; }
        public Color BurningFlashEndColor { get; set; }
        public float BurningFlashEndDuration { get; set; }
        public float BurningFlashHoldDuration { get; set; }
        public Color BurningFlashStartColor { get; set; }
        public float BurningFlashStartDuration { get; set; }
        /// <summary>
        /// A per-difficulty integer. All three fields start at 0 until the settings data sets them.
        /// </summary>
        public DifficultyInt CombatRingAttackSlots { get; set; } = new DifficultyInt();
        /// <summary>
        /// A Rectangle with no initializer, so it holds an all-zero rectangle until the data
        /// assigns one.
        /// </summary>
        public Rectangle CombatRingBuzzArea { get; set; }
        public float CombatRingBuzzMinDistFromOtherSlots { get; set; }
        public float CombatRingBuzzMinDistFromOwner { get; set; }
        public float CombatRingSlotCloseOffset { get; set; }
        public float CombatRingSlotFarOffset { get; set; }
        public float CombatRingSlotMediumOffset { get; set; }
        public DifficultyFloat CombatRingTokenBaseCooldown { get; set; } = new DifficultyFloat();
        public float CombatRingTokenPlayerHighHPCooldown { get; set; }
        public float CombatRingTokenPlayerLowHPCooldown { get; set; }
        public float CombatRingTokenPlayerMaxHPCooldown { get; set; }
        public float CombatRingTokenPlayerMedHPCooldown { get; set; }
        /// <summary>
        /// If the data sets only Normal here, Easy and Hard stay at 0, and DifficultyInt.Get
        /// returns that 0 on those difficulties.
        /// </summary>
        public DifficultyInt CombatRingTokens { get; set; } = new DifficultyInt();
        public Vector2 CombatRingWaitSlotOffset { get; set; }
        public float ComboExpirationTime { get; set; }
        public float ComboExpirationWarningBlinkFrequency { get; set; }
        public float ComboExpirationWarningTime { get; set; }
        public int ComboStringToReach { get; set; }
        /// <summary>
        /// Each entry has its own Guid from construction. The list is typed on the base class, so
        /// CharacterCorpsFileInfo entries can sit in it next to plain CorpsFileInfo ones.
        /// </summary>
        public List<CorpsFileInfo> CorpsFiles { get; set; } = new List<CorpsFileInfo>();
        /// <summary>
        /// CosmicCubeID.Index looks cube names up here with IndexOf. A name that is absent gives
        /// -1, and a name listed twice always resolves to its first position, so the order of this
        /// list matters.
        /// </summary>
        public List<string> CosmicCubePickups { get; set; } = new List<string>();
        public int CosmicDamageAdditionalHits { get; set; }
        public float CosmicDamageInterval { get; set; }
        /// <summary>
        /// Vault entries. Each has its own Guid and an ItemType that chooses among music track,
        /// arcade mode modifier, character palette and character data.
        /// </summary>
        public List<CosmicVaultItem> CosmicVaultItems { get; set; } = new List<CosmicVaultItem>();
        public float DamageCriticalMultiplier { get; set; }
        public DifficultyFloat DamageDifficultyMultiplier { get; set; } = new DifficultyFloat();
        public Color DamageDisplayPlayerAttackerArmorColor { get; set; }
        public Color DamageDisplayPlayerAttackerArmorOutlineColor { get; set; }
        public Color DamageDisplayPlayerAttackerBurnColor { get; set; }
        public Color DamageDisplayPlayerAttackerBurnOutlineColor { get; set; }
        public Color DamageDisplayPlayerAttackerColor { get; set; }
        public Color DamageDisplayPlayerAttackerCosmicColor { get; set; }
        public Color DamageDisplayPlayerAttackerCosmicOutlineColor { get; set; }
        public Color DamageDisplayPlayerAttackerCritColor { get; set; }
        public Color DamageDisplayPlayerAttackerShockColor { get; set; }
        public Color DamageDisplayPlayerAttackerShockOutlineColor { get; set; }
        public Color DamageDisplayPlayerAttackerSonicColor { get; set; }
        public Color DamageDisplayPlayerAttackerSonicOutlineColor { get; set; }
        public Color DamageDisplayPlayerDefenderColor { get; set; }
        public Color DamageDisplayPlayerDefenderCritColor { get; set; }
        public float DamageResistMultiplier { get; set; }
        /// <summary>
        /// DamageType definitions. A DamageType is where DamageInfoEx.Setup reads blocking,
        /// parrying, shield breaking, knockdown, pushback and freeze values.
        /// </summary>
        public List<DamageType> DamageTypes { get; set; } = new List<DamageType>();
        public float DamagedTargetMaxRange { get; set; }
        public float DeathBlinkDuration { get; set; }
        public float DeathBlinkInterval { get; set; }
        public Range DefaultAttackDepth { get; set; } = new Range();
        /// <summary>
        /// Plain strings that start empty. Nothing here checks them against the character list.
        /// </summary>
        public List<string> DefaultCharacters { get; set; } = new List<string>();
        public float DefaultHurtDuration { get; set; }
        /// <summary>
        /// Starts as a new Impulse rather than null, like every Impulse member here that has an
        /// initializer.
        /// </summary>
        public Impulse DefaultPushbackImpulse { get; set; } = new Impulse();
        public Range DefaultVulnerabilityDepth { get; set; } = new Range();
        public float DiveKickGravity { get; set; }
        public float DiveKickGroundImpactFreeze { get; set; }
        public float DiveKickGroundImpactHeight { get; set; }
        public Vector2 DiveKickGroundImpactReach { get; set; }
        public float DiveKickGroundImpactShakeDuration { get; set; }
        public Vector2 DiveKickGroundImpactShakeIntensity { get; set; }
        public float DiveKickInitialVerticalSpeed { get; set; }
        public float DodgeAcceleration { get; set; }
        public float DodgeDeceleration { get; set; }
        public float DodgePerfectWindowDuration { get; set; }
        public float DodgeSpeed { get; set; }
        public int DoubleHPMultiplier { get; set; }
        public float EnemyComboLungeAccel { get; set; }
        public float EnemyComboLungeExtraReach { get; set; }
        public float EnemyComboLungeSpeed { get; set; }
        public Color EnemyDeathDimEndColor { get; set; }
        public float EnemyDeathDimFadeInDuration { get; set; }
        public Color EnemyDeathDimStartColor { get; set; }
        public float EnemyDeathFlashBlendDuration { get; set; }
        public int EnemyDeathFlashBlendStepCount { get; set; }
        public float EnemyDeathFlashEndDuration { get; set; }
        public int EnemyDeathFlashEndStepCount { get; set; }
        public Color EnemyDeathFlashFlashEndColor { get; set; }
        public Color EnemyDeathFlashFlashStartColor { get; set; }
        public float EnemyDeathFlashHoldDuration { get; set; }
        public Color EnemyDeathFlashPreFlashColor { get; set; }
        public float EnemyDeathFlashStartDuration { get; set; }
        public int EnemyDeathFlashStartStepCount { get; set; }
        public float EnemyReachableHeight { get; set; }
        public float EnemyStrongGrabReactionDuration { get; set; }
        public float EnemyWeakGrabReactionDuration { get; set; }
        public int EnergyPerBar { get; set; }
        public int EnergyRegenConcentrationMultiplier { get; set; }
        public int EnergyRegenCount { get; set; }
        public float EnergyRegenInterval { get; set; }
        public float ExtraJumpDoubleTapTime { get; set; }
        public int FallInHoleDamage { get; set; }
        public float FallInHoleDuration { get; set; }
        public float FallInHoleMessageDelay { get; set; }
        public float FasterEnemiesDefaultMoveSpeedFactor { get; set; }
        /// <summary>
        /// Empty by default. Nothing here checks that it names an existing stage.
        /// </summary>
        public string FirstStageName { get; set; } = "";
        public float FlightFloorOffset { get; set; }
        public float FlightHomingLengthScale { get; set; }
        public float FlightHomingRadiusScale { get; set; }
        public float FlightHomingSpeedScale { get; set; }
        public float FlyingDragAcceleration { get; set; }
        public float FlyingDragDeceleration { get; set; }
        public float FlyingZAcceleration { get; set; }
        public float FlyingZMaxSpeed { get; set; }
        /// <summary>
        /// GameContextMainMenu defaults to the assembly-qualified name of MainMenu, the form
        /// Type.GetType accepts, but this and GameContextLogo default to the empty string.
        /// </summary>
        public string GameContextEntryPoint { get; set; } = "";
        public string GameContextLogo { get; set; } = "";
        public float GrabFacingDistanceThreshold { get; set; }
        public float GrabHUDFlashInterval { get; set; }
        public Vector2 GrabHUDOffset { get; set; }
        public float GrabReactionLengthReductionPerInput { get; set; }
        public float GrabReactionMinimumLengthFactor { get; set; }
        public float GrabReactionPushAwayShakeAmplitude { get; set; }
        public float GrabReactionPushAwayShakeDuration { get; set; }
        public float GrabReactionPushAwayShakeFrequency { get; set; }
        public float GrabReactionShakeAmplitude { get; set; }
        public float GrabReactionShakeDuration { get; set; }
        public float GrabReactionShakeFrequency { get; set; }
        public float GrabTriggerDelay { get; set; }
        public float GravityAcceleration { get; set; }
        public float GravityMaxSpeed { get; set; }
        public DifficultyFloat HPRefillTickTime { get; set; } = new DifficultyFloat();
        public int HeroSwapAttackHitComboPointEnergyReward { get; set; }
        public float HeroSwapAttackLinkTimeWindow { get; set; }
        public float HeroSwapCancelIntoPowerAttackTimeWindow { get; set; }
        public int HeroSwapEnergyCost { get; set; }
        public float HeroSwapFXDuration { get; set; }
        public Color HeroSwapFadeColor { get; set; }
        public Color HeroSwapFlashColor { get; set; }
        public float HeroSwapFreezeFrameSpriteFlashDuration { get; set; }
        public float HeroSwapFreezeFrameSwapAnimationDuration { get; set; }
        public float HitShakeAmplitude { get; set; }
        public float HitShakeDuration { get; set; }
        public float HitShakeFrequency { get; set; }
        public float InCombatTimer { get; set; }
        public float InputBackBufferDuration { get; set; }
        public float InputMenuPauseBackBufferDuration { get; set; }
        public float JumpGravityAcceleration { get; set; }
        public float JumpImpulse { get; set; }
        public float JumpMoveAcceleration { get; set; }
        public float JumpPeakRequiredSpeed { get; set; }
        public float KODurationMulti { get; set; }
        public float KODurationSingle { get; set; }
        public string KOFallenHeroPath { get; set; } = "";
        /// <summary>
        /// KnockdownType definitions. DamageInfoEx.Setup copies the impulses, the ground bounce
        /// factor and the bounce overrides from a KnockdownType, and leaves all of them unset when
        /// the attack's knockdown type resolves to null.
        /// </summary>
        public List<KnockdownType> KnockdownTypes { get; set; } = new List<KnockdownType>();
        public int MaxEnergyBarCount { get; set; }
        /// <summary>
        /// GamePlayerInfo.Heroes pads each player's slot list up to this count on every read and
        /// never shortens it, so lowering the value at runtime leaves the extra slots in place. At
        /// 0 no slots are added.
        /// </summary>
        public int MaxHeroLimitPerPlayer { get; set; }
        public float MaxHopStepSize { get; set; }
        /// <summary>
        /// Network channel descriptions. The list starts empty, not null.
        /// </summary>
        public List<NetworkChannelInfo> NetworkChannels { get; set; } = new List<NetworkChannelInfo>();
        public int OldSchoolSuperCost { get; set; }
        public float ParryShakeAmplitude { get; set; }
        public float ParryShakeDuration { get; set; }
        public float ParryShakeFrequency { get; set; }
        public Impulse ParryStaggerImpulse { get; set; } = new Impulse();
        public float ParryStaggerRange { get; set; }
        public List<string> ParticleHitBlockedVFXPath { get; set; } = new List<string>();
        public List<string> ParticleHitCosmicFXPath { get; set; } = new List<string>();
        public List<string> ParticleHitElectricVFXPath { get; set; } = new List<string>();
        public List<string> ParticleHitFireFXPath { get; set; } = new List<string>();
        public List<string> ParticleHitFocusVFXPath { get; set; } = new List<string>();
        public List<string> ParticleHitLightVFXPath { get; set; } = new List<string>();
        public List<string> ParticleHitParryFXPath { get; set; } = new List<string>();
        public List<string> ParticleHitSonicFXPath { get; set; } = new List<string>();
        public int PassiveAbilitiesUnlockRank { get; set; }
        public Color PassiveAbilityDefaultFlashColor { get; set; }
        public float PassiveAbilityFlashDefaultFadeInDuration { get; set; }
        public float PassiveAbilityFlashDefaultFadeOutDuration { get; set; }
        public int PassiveAbilityFlashDefaultOpacityStepCount { get; set; }
        /// <summary>
        /// GamePlayerInfo.SpawnHeroes falls back to this template when a character's ActorTemplate
        /// is null or empty. If this is left at its empty default, the fallback is empty as well.
        /// </summary>
        public string PlayerDefaultActorTemplate { get; set; } = "";
        /// <summary>
        /// Starts as a new KnockdownTypeID rather than null, so it can be read before the data
        /// assigns it.
        /// </summary>
        public KnockdownTypeID PlayerFallbackKnockdownType { get; set; } = new KnockdownTypeID();
        public float PlayerGetUpInvulnerabilityDuration { get; set; }
        public float PlayerMoveSpeedFactorWhenReversing { get; set; }
        public Range PlayerPickupCollectionDepth { get; set; } = new Range();
        public float PlayerRespawnInvulnerabilityDuration { get; set; }
        public int QuickHitCountForPlayerKnockdown { get; set; }
        public float QuickHitWindowDurationForPlayerKnockdown { get; set; }
        public Color RegenFxFlashColor { get; set; }
        public int RegenFxFlashDefaultOpacityStepCount { get; set; }
        public float RegenSlashFadeInDuration { get; set; }
        public float RegenSlashFadeOutDuration { get; set; }
        public string ReinforcedBreakFXPath { get; set; } = "";
        public Color ReinforcedBreakFlashColor { get; set; }
        public float ReinforcedBreakFlashFadeOutDuration { get; set; }
        public float ReinforcedBreakShakeAmplitude { get; set; }
        public float ReinforcedBreakShakeDuration { get; set; }
        public float ReinforcedBreakShakeFrequency { get; set; }
        public Color ReinforcedFlashColor { get; set; }
        public float ReinforcedFlashFadeOutDuration { get; set; }
        public float RoundOffAcceleration { get; set; }
        public float RoundOffDeceleration { get; set; }
        public float RoundOffSpeed { get; set; }
        /// <summary>
        /// An enum member with no initializer, so it holds the enum's zero value when the data
        /// leaves it out.
        /// </summary>
        public ShadowRenderer.ShadowTypes ShadowType { get; set; }
        public float ShowPlayerIdDoubleTapTimer { get; set; }
        public Color SlowFxFlashColor { get; set; }
        public int SlowFxFlashDefaultOpacityStepCount { get; set; }
        public float SlowFxFlashFadeInDuration { get; set; }
        public float SlowFxFlashFadeOutDuration { get; set; }
        public float SlowedMovementSpeedFactor { get; set; }
        public float SpecialActivationScreenDimInOutDuration { get; set; }
        public float SpecialActivationScreenDimOpacity { get; set; }
        public float SpecialAttackReminderBlinkInDuration { get; set; }
        public float SpecialAttackReminderBlinkInterval { get; set; }
        public float SpecialAttackReminderBlinkOutDuration { get; set; }
        public float SpecialAttackReminderDuration { get; set; }
        public Vector2 SpecialAttackReminderHUDOffset { get; set; }
        public float SpecialAttackReminderInitialDelay { get; set; }
        public float SpecialAttackReminderRepeatDelay { get; set; }
        public string SpecialHUDAnimationSet { get; set; } = "";
        public float SpecialReleaseBufferDuration { get; set; }
        public float SpecialReleaseTimeOutDuration { get; set; }
        public float SpecialTeamUpHoldDelay { get; set; }
        public float SpecialTeamUpHoldDuration { get; set; }
        public float SprintAnalogDoubleTapTime { get; set; }
        public float SprintAnalogFlickTime { get; set; }
        public float SprintDeceleration { get; set; }
        public float SprintDigitalDoubleTapTime { get; set; }
        public float SprintMaxVerticalSpeed { get; set; }
        public float SprintMinimumDuration { get; set; }
        public Color StaggerFxFlashColor { get; set; }
        public int StaggerFxFlashDefaultOpacityStepCount { get; set; }
        public float StaggerFxFlashFadeInDuration { get; set; }
        public float StaggerFxFlashFadeOutDuration { get; set; }
        public float StaggerShakeAmplitude { get; set; }
        public float StaggerShakeDuration { get; set; }
        public float StaggerShakeFrequency { get; set; }
        public float StaggerVFXDuration { get; set; }
        /// <summary>
        /// Starting counts are plain integers that stay at 0 when the data omits them. Nothing here
        /// requires them to be positive.
        /// </summary>
        public int StartingLifeCount { get; set; }
        public int StartingMaxEnergyBarCount { get; set; }
        public int StartingMaxHP { get; set; }
        public Impulse StrongGrabReactionPushbackImpulse { get; set; } = new Impulse();
        public float SuperJumpImpulseSprint { get; set; }
        /// <summary>
        /// Read by GetTotalTeamRankRewards. Unlike HeroRanks, its order affects no method here.
        /// </summary>
        public List<TeamRank> TeamRanks { get; set; } = new List<TeamRank>();
        public float TeamSpecialActivationFreezeFrameDuration { get; set; }
        public float TeamSwapTargetTimer { get; set; }
        public float ThrownBounceShakeDuration { get; set; }
        public Vector2 ThrownBounceShakeIntensity { get; set; }
        public int VampireBossHitHealAmount { get; set; }
        public int VampireEnemyDefeatHealAmount { get; set; }
        public int VampireHPLoss { get; set; }
        public float VampireHPLossTickTime { get; set; }
        public Impulse WeakGrabAbortPushbackImpulse { get; set; } = new Impulse();
        public float WebPullBreakMissedAccelWeb { get; set; }
        public Range WebPullBreakMissedImpulseRange { get; set; } = new Range();
        public float WebPullBreakMissedMaxSpeedWeb { get; set; }
        public Range WebPullBreakMissedPartDelayRange { get; set; } = new Range();
        public float WebPullBreakWobbleCycleIntensity { get; set; }
        public float WebPullBreakWobbleCycleLength { get; set; }
        public int WebPullDamageWhenImmuneToGrabs { get; set; }
        public int WebPullDeliveredAttackRange { get; set; }
        public float WebPullDissolveFullDelay { get; set; }
        public float WebPullDissolveFullDuration { get; set; }
        public float WebPullDissolvePartDelay { get; set; }
        public float WebPullDissolvePartDuration { get; set; }
        public float WebPullExtendDuration { get; set; }
        public int WebPullGrabOffsetInFrontOfTarget { get; set; }
        public float WebPullGrabTargetAcceleration { get; set; }
        public float WebPullGrabTargetMaxSpeed { get; set; }
        public int WebPullRoperTaperLength { get; set; }
        public float WebPullUnrollCurveCycleLength { get; set; }
        public float WebPullUnrollCurveIntensity { get; set; }
        public float WebPullUnrollDuration { get; set; }
        public Range WebPullWebDepth { get; set; } = new Range();
        public int WebPullWebHeightFromGround { get; set; }
        public int WebPullWebReach { get; set; }
        public Vector3 WebSwingAnchorOffset { get; set; }
        public Vector3 WebSwingAnchorOffsetVisual { get; set; }
        /// <summary>
        /// The swing's angle values are plain floats. Nothing in this class converts or bounds
        /// them.
        /// </summary>
        public float WebSwingAngleAccelDegrees { get; set; }
        public float WebSwingAngleMaxSpeedDegrees { get; set; }
        public float WebSwingAngleStartSpeedDegrees { get; set; }
        /// <summary>
        /// Boolean members like this default to false when the settings data leaves them out.
        /// </summary>
        public bool WebSwingAutoInputEnabled { get; set; }
        public float WebSwingAutoInputMinimumFallTime { get; set; }
        public bool WebSwingCanLeanWithController { get; set; }
        public float WebSwingDeceleration { get; set; }
        public float WebSwingDistanceAccel { get; set; }
        public float WebSwingDistanceMaxSpeed { get; set; }
        public float WebSwingDistanceStartSpeed { get; set; }
        public float WebSwingDoubleTapFallTimeLimit { get; set; }
        public float WebSwingEndDistanceFromAnchor { get; set; }
        public float WebSwingHitWallAutoInputCoooldown { get; set; }
        public float WebSwingHitWallSpeedX { get; set; }
        public float WebSwingInputBackInputBackBufferDuration { get; set; }
        public float WebSwingInterruptStateCooldown { get; set; }
        public bool WebSwingKeepSpeedZWhenMovingTowardStart { get; set; }
        /// <summary>
        /// An integer limit that stays at 0 when unset. This class does not check its range.
        /// </summary>
        public int WebSwingKickAmountLimit { get; set; }
        public Vector3 WebSwingKickAnchorOffsetVisual { get; set; }
        public float WebSwingKickAngleAccelDegrees { get; set; }
        public float WebSwingKickAngleMaxSpeedDegrees { get; set; }
        public float WebSwingKickAngleStartSpeedDegrees { get; set; }
        public float WebSwingKickEndDistanceFromAnchor { get; set; }
        public int WebSwingKickFlyingStartHeightFromGround { get; set; }
        public int WebSwingKickFlyingThresholdFalling { get; set; }
        public int WebSwingKickFlyingThresholdRising { get; set; }
        public int WebSwingKickGroundStartHeightFromGround { get; set; }
        public float WebSwingKickReleaseSpeedZ { get; set; }
        public float WebSwingKickRepeatCooldown { get; set; }
        public float WebSwingLaunchImpulse { get; set; }
        public float WebSwingLeanSpeedMultiplier { get; set; }
        public float WebSwingMaxHeightFromGroundToStart { get; set; }
        public float WebSwingMaximumFallSpeedZToStart { get; set; }
        public int WebSwingMinHeightFromGround { get; set; }
        public float WebSwingMinimumDistanceFromTopToStart { get; set; }
        public float WebSwingPostStateCooldown { get; set; }
        public float WebSwingPreSwingAdjustTime { get; set; }
        public bool WebSwingPreventAutoInputAfterSwingEnded { get; set; }
        public float WebSwingReleaseSpeedZ { get; set; }
        public bool WebSwingRenderDebug { get; set; }
        public float WebSwingReverseHeight { get; set; }
        public float WebSwingSpeedFactor { get; set; }
        public float WebSwingSpeedRatioMax { get; set; }
        public float WebSwingSpeedRatioMin { get; set; }
        public int WebSwingStartHeightFromGround { get; set; }
        public float WebSwingTimeWindowToSwingAgain { get; set; }
        public float WebSwingTurnAroundThresholdAngleDegrees { get; set; }
        /// <summary>
        /// Like every property in this class, this is a public auto-property, so any code can
        /// change it at runtime and every reader of the shared instance sees the new value.
        /// </summary>
        public float WebSwingTurnAroundThresholdX { get; set; }
    }
}
