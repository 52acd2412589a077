/*
 * Holds the editor-authored settings for one playable character and prepares them for use.
 * Properties cover animation, combat, grabs, movement, team swaps, sound, menu, text, unlock,
 * actor and reward data, and are grouped by Category attributes. After the properties are set,
 * Init must run before the rest of the class is relied on. It loads the animator data named by
 * AnimationSetPath and hands it to every AnimationID, and it points the reward palette at this
 * character. In editor mode it fills empty voice, move-list and name IDs from naming conventions;
 * otherwise it pools the air-attack impact effect. Its last step stores InternalName for
 * CharacterIndex, which GetHeroSwapSound relies on; IsLocked checks cheats, DLC and the save.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Context;
using Paris.Engine.Data;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Localisation;
using Paris.Engine.Menu;
using Paris.Engine.Save;
using Paris.Engine.Scene;
using static Paris.Game.Actor.Player;
using Paris.Game.Attacks;
using Paris.Game.DLC;
using Paris.Game.Menu;
using Paris.Game.System;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace Paris.Game.Data
{
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    [ParisSerializable]
    public class CharacterInfo
    {
        /// <summary>
        /// Every member is a distinct single bit, so Stats can hold several at once by bitwise OR.
        /// For example, Melee | Ranged = 0x100 | 0x400 = 0x500. There is no zero member, so a
        /// character with no stats holds the plain value 0.
        /// </summary>
        [Flags]
        public enum CharacterStat
        {
            Cosmic = 2,
            Counter = 8,
            Dodge = 0x10,
            Flame = 0x20,
            Flight = 0x40,
            Lightning = 0x80,
            Melee = 0x100,
            Passive = 0x200,
            Ranged = 0x400,
            Shield = 0x800,
            Sonic = 0x1000,
            Speed = 0x2000,
            Throw = 0x4000,
            Web = 0x8000
        }
        public enum PickupVO
        {
            None
        }

        #region Categories

        /// <summary>
        /// These strings are the group headings passed to the Category attributes below. Three
        /// groups ("MoveList", "Actor" and "Rewards") are written as literals at their properties
        /// instead of using a constant here.
        /// </summary>
        const string CATEGORY_ABILITIES = "Abilities";
        const string CATEGORY_ANIMATION = "Animation";
        const string CATEGORY_COMBAT = "Combat";
        const string CATEGORY_COMBAT_HEAVY_SWING = "Combat - Heavy Swing";
        const string CATEGORY_COMBAT_AIR_ATTACK = "Combat - Air Attack";
        const string CATEGORY_COMBAT_GRAB = "Combat - Grab";
        const string CATEGORY_DLC = "DLC";
        const string CATEGORY_FX = "FX";
        const string CATEGORY_INTERNAL = "Internal";
        const string CATEGORY_MENU = "Menu";
        const string CATEGORY_MOVEMENT = "Movement";
        const string CATEGORY_SOUND = "Sound";
        const string CATEGORY_TEAM_SWAP = "Team Swap";
        const string CATEGORY_TEXT = "Text";
        const string CATEGORY_UNLOCK = "Unlock";

        #endregion

        #region Internal

        /// <summary>
        /// Key used to derive names for this character. Init builds the move-list and name
        /// localisation keys, the VO sound paths and the stored CharacterID from it, and IsLocked
        /// looks the character up by it. It should be set before Init runs.
        /// </summary>
        [Category(CATEGORY_INTERNAL)]
        public string InternalName { get; set; } = "";

        [Category(CATEGORY_INTERNAL)]
        public byte ListPriority { get; set; } = byte.MaxValue;

        [Category(CATEGORY_INTERNAL)]
        public bool Disabled { get; set; } = false;

        /// <summary>
        /// Palette names left out of the count returned by GetTotalPalettes. Matching uses exact,
        /// case-sensitive string equality through Linq Contains.
        /// </summary>
        public static readonly string[] FILTERED_PALETTES = new string[] { "Default", "Silhouette" };

        #endregion

        #region Animation

        /// <summary>
        /// Backing field for AnimationSetPath, so the setter can react to a new path.
        /// </summary>
        string _animationSetPath = "";
        [Category(CATEGORY_ANIMATION)]
        [AnimationPath]
        public string AnimationSetPath
        {
            get
            {
                return _animationSetPath;
            }
            set
            {
                // The path is always stored, but outside editor mode nothing is loaded here;
                // loading waits for Init.
                _animationSetPath = value;
                // In the editor, the data is reloaded at once so Palettes follows the newly picked
                // path. A null or empty path clears it to null. AnimationID.SourceData is only
                // assigned in Init, so the animation IDs keep their earlier data until Init runs
                // again.
                if (ContextManager.Singleton.EditorMode)
                {
                    _animatorData = string.IsNullOrEmpty(AnimationSetPath) ? null : Animator2dData.Load(AnimationSetPath);
                    _animatorData?.Init();
                }
            }
        }

        /// <summary>
        /// Null until Init or the editor setter loads a non-empty path. It is shared by every
        /// AnimationID on this character.
        /// </summary>
        Animator2dData _animatorData;
        /// <summary>
        /// Returns null when no animator data is loaded. GetTotalPalettes iterates this list
        /// directly.
        /// </summary>
        public List<string> Palettes => _animatorData?.PaletteNames;
        /// <summary>
        /// Init assigns each AnimationID property of this class its SourceData from the loaded
        /// animator data. A new AnimationID property needs a matching assignment there, or it keeps
        /// no source data.
        /// </summary>
        [Category(CATEGORY_ANIMATION)]
        public AnimationID IdleAnimation { get; set; } = new AnimationID("Idle");

        [Category(CATEGORY_ANIMATION)]
        public AnimationID WalkStartAnimation { get; set; } = new AnimationID();

        [Category(CATEGORY_ANIMATION)]
        public AnimationID WalkAnimation { get; set; } = new AnimationID("Walk");

        [Category(CATEGORY_ANIMATION)]
        public AnimationID WalkEndAnimation { get; set; } = new AnimationID();

        [Category(CATEGORY_ANIMATION)]
        public AnimationID RunStartAnimation { get; set; } = new AnimationID();

        [Category(CATEGORY_ANIMATION)]
        public AnimationID RunAnimation { get; set; } = new AnimationID("Sprint");
        [Category(CATEGORY_ANIMATION)]
        public AnimationID LandAnimation { get; set; } = new AnimationID("Land");
        [Category(CATEGORY_ANIMATION)]
        public AnimationID SprintStopAnimation { get; set; } = new AnimationID();
        [Category(CATEGORY_ANIMATION)]
        [Description("")]
        public AnimationID DodgeAnim { get; set; } = new AnimationID();
        [Category(CATEGORY_ANIMATION)]
        [Description("")]
        public AnimationID BlockStartAnim { get; set; } = new AnimationID();
        [Category(CATEGORY_ANIMATION)]
        [Description("")]
        public AnimationID BlockLoopAnim { get; set; } = new AnimationID();
        [Category(CATEGORY_ANIMATION)]
        [Description("")]
        public AnimationID BlockEndAnim { get; set; } = new AnimationID();
        [Category(CATEGORY_ANIMATION)]
        [Description("")]
        public AnimationID ParryAnim { get; set; } = new AnimationID();
        [Category(CATEGORY_ANIMATION)]
        public AnimationID WebSwingAnim { get; set; } = new AnimationID("WebSwing");
        [Category(CATEGORY_ANIMATION)]
        public AnimationID WebPullTugAnim { get; set; } = new AnimationID("AttackChargedDrag");

        [Category(CATEGORY_ANIMATION)]
        [Description("The default offset of status effect sprites and effects on this character.")]
        public Vector3 DefaultStatusEffectLinkOffset { get; set; } = new Vector3(4, 0, 48);

        #endregion

        #region DLC

        /// <summary>
        /// When this is not empty, IsLocked decides only through the DLC unlock check and ignores
        /// the save game.
        /// </summary>
        [Category(CATEGORY_DLC)]
        public DLCId DLCRequirement { get; set; } = new DLCId();

        #endregion

        #region Combat

        [Category(CATEGORY_COMBAT)]
        [Description("Duration of stagger")]
        public float StaggerDuration { get; set; } = 1.0f;

        [Category(CATEGORY_COMBAT)]
        [Description("What damage type to use for the parry freeze duration?")]
        public DamageTypeID ParryDamageType { get; set; } = new DamageTypeID();

        /// <summary>
        /// Entries are kept in combo order; the finisher below is expected as the last entry.
        /// </summary>
        [Category(CATEGORY_COMBAT)]
        [Description("The standrd attack combo for the character. (attack button)")]
        public List<CharacterAttackInfo> Attack { get; set; } = new List<CharacterAttackInfo>();

        [Category(CATEGORY_COMBAT)]
        [Description("The attack at the end of a standard combo. This attacks needs to go last in the Attacks list above.")]
        public AttackID AttackFinisher { get; set; } = new AttackID();

        [Category(CATEGORY_COMBAT)]
        [Description("If set, the character will do a Rising Attack if (attack button + jump button) pressed together.")]
        public AttackID AttackRising { get; set; } = new AttackID();

        #region Combat - Air Attack

        [Category(CATEGORY_COMBAT_AIR_ATTACK)]
        public AttackID AirAttack { get; set; } = new AttackID("PlayerAirAttack");

        [Category(CATEGORY_COMBAT_AIR_ATTACK)]
        public bool HasAirAttackGroundImpact { get; set; }

        [Category(CATEGORY_COMBAT_AIR_ATTACK)]
        [ActorPath("FX", typeof(GameObject2d))]
        public string AirAttackGroundImpactFXPath { get; set; } = "";

        [Category(CATEGORY_COMBAT_AIR_ATTACK)]
        public bool AirAttackCanBounceOnHit { get; set; }

        [Category(CATEGORY_COMBAT_AIR_ATTACK)]
        public AnimationID AirAttackBounceAnimation { get; set; } = new AnimationID();

        #endregion
        #region Combat - Grab

        /// <summary>
        /// Uses the same CanGrab check as the grab settings further down, but passes true as its
        /// second argument where those pass false. The method is named by its full string path, so
        /// renaming or moving StaticCanGrab needs these strings updated too.
        /// </summary>
        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanGrab", true, "PowerAttack")]
        [Category(CATEGORY_COMBAT)]
        public List<CharacterAttackInfo> PowerAttack { get; set; } = new List<CharacterAttackInfo>();

        [Category(CATEGORY_COMBAT)]
        public bool CanSpamPowerAttack { get; set; }

        public AttackID SpecialAttack { get; set; } = new AttackID("PlayerSpecialAttack");

        [Category(CATEGORY_COMBAT)]
        public float SpecialAttackMoveAcceleration { get; set; }

        [Category(CATEGORY_COMBAT)]
        public float SpecialAttackMoveSpeed { get; set; }

        [Category(CATEGORY_COMBAT)]
        public bool SpecialAttackMoveSpeedOnlyOnInput { get; set; }

        [Category(CATEGORY_COMBAT)]
        public AttackID TeamLauncherAttack { get; set; } = new AttackID();

        [Category(CATEGORY_COMBAT)]
        public AttackID ThrowAttack { get; set; } = new AttackID("PlayerThrow");

        [Category(CATEGORY_COMBAT)]
        public AttackID PowerThrowAttack { get; set; } = new AttackID("PlayerPowerThrow");

        [Category(CATEGORY_COMBAT)]
        public AttackID AirThrowAttack { get; set; } = new AttackID();

        [Category(CATEGORY_COMBAT)]
        [Description("Can the character activate the air throw attack before landing on the ground.")]
        public bool CanAirThrowWhileInAir { get; set; }

        [Category(CATEGORY_COMBAT)]
        public AttackID SwingingKickAttack { get; set; } = new AttackID("PlayerSwingingKickAttack");

        [Category(CATEGORY_COMBAT)]
        public AttackID SprintPassiveAttack { get; set; } = new AttackID();

        [Category(CATEGORY_COMBAT)]
        public AttackID TackleAttack { get; set; } = new AttackID();

        [Category(CATEGORY_COMBAT)]
        public AttackID DodgeTackleAttack { get; set; } = new AttackID();

        [Category(CATEGORY_COMBAT)]
        public List<CharacterAttackInfo> ParryAttack { get; set; } = new List<CharacterAttackInfo>();

        /// <summary>
        /// Ammo capacity, paired with the two cooldowns below.
        /// </summary>
        [Category(CATEGORY_COMBAT)]
        public int MaxAmmo { get; set; } = 3;

        [Category(CATEGORY_COMBAT)]
        public float SingleAmmoCooldown { get; set; } = 2.0f;

        [Category(CATEGORY_COMBAT)]
        public float FullAmmoCooldown { get; set; } = 4.0f;

        #endregion

        #region Combat - Heavy Swing

        [Category(CATEGORY_COMBAT_HEAVY_SWING)]
        public AttackID HeavySwingAttack { get; set; } = new AttackID();

        [Category(CATEGORY_COMBAT_HEAVY_SWING)]
        public AttackID HeavySwingAttackFullyCharged { get; set; } = new AttackID();

        [Category(CATEGORY_COMBAT_HEAVY_SWING)]
        public bool HeavySwingAutoAttackWhenCharged { get; set; } = true;

        /// <summary>
        /// How long the player needs to hold down the key for the attack to start 'charging'
        /// </summary>
        [Category(CATEGORY_COMBAT_HEAVY_SWING)]
        public float HeavyAttackStartChargingHoldDuration { get; set; } = 0.3f;

        /// <summary>
        /// How long the player needs to hold down the key for the attack to reach it's fully charged state
        /// </summary>
        [Category(CATEGORY_COMBAT_HEAVY_SWING)]
        public float HeavySwingFullyChargedHoldDuration { get; set; } = 0.12f;

        /// <summary>
        /// How long after the attack has reached it's fully charged state should it automatically release (attack)
        /// </summary>
        [Category(CATEGORY_COMBAT_HEAVY_SWING)]
        public float HeavySwingFullyChargedAutoAttackReleaseDelay { get; set; } = 0.2f;
        #endregion
        #region Combat - Grab

        /// <summary>
        /// Takes object so it can be named by string from ConditionalProperty attributes. It
        /// returns CanGrab when o is a CharacterInfo. When o is null or another type, the "as" cast
        /// gives null and the result falls back to true.
        /// </summary>
        public static bool StaticCanGrab(object o)
        {
            return (o as CharacterInfo)?.CanGrab ?? true;
        }
        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanGrab", false, "GrabEneryCost")]
        [Category(CATEGORY_COMBAT_GRAB)]
        public int GrabEneryCost { get; set; }

        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanGrab", false, "GrabRecovery")]
        [Category(CATEGORY_COMBAT_GRAB)]
        public float GrabRecovery { get; set; } = 0.5f;

        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanGrab", false, "GrabAnim")]
        [Category(CATEGORY_COMBAT_GRAB)]
        public AnimationID GrabAnim { get; set; } = new AnimationID("Grab");

        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanGrab", false, "GrabAnticAnim")]
        [Category(CATEGORY_COMBAT_GRAB)]
        public AnimationID GrabAnticAnim { get; set; } = new AnimationID("Grabantic");

        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanGrab", false, "GrabAbortAnim")]
        [Category(CATEGORY_COMBAT_GRAB)]
        public AnimationID GrabAbortAnim { get; set; } = new AnimationID("Hitstun");

        /// <summary>
        /// Same pattern as StaticCanGrab, but reads CanAirGrab. A non-CharacterInfo or null
        /// argument yields true.
        /// </summary>
        public static bool StaticCanAirGrab(object o)
        {
            return (o as CharacterInfo)?.CanAirGrab ?? true;
        }
        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanAirGrab", false, "AirGrabRecovery")]
        [Category(CATEGORY_COMBAT_GRAB)]
        public float AirGrabRecovery { get; set; } = 0.5f;

        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanAirGrab", false, "AirGrabAnim")]
        [Category(CATEGORY_COMBAT_GRAB)]
        public AnimationID AirGrabAnim { get; set; } = new AnimationID("Airgrab");

        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanAirGrab", false, "AirGrabAnticAnim")]
        [Category(CATEGORY_COMBAT_GRAB)]
        public AnimationID AirGrabAnticAnim { get; set; } = new AnimationID("Airgrabantic");

        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanAirGrab", false, "AirGrabAbortAnim")]
        [Category(CATEGORY_COMBAT_GRAB)]
        public AnimationID AirGrabAbortAnim { get; set; } = new AnimationID("Hitstun");

        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanAirGrab", false, "HasAirThrowGroundImpact")]
        [Category(CATEGORY_COMBAT_GRAB)]
        public bool HasAirThrowGroundImpact { get; set; }

        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanAirGrab", false, "AirGrabGravityFactor")]
        [Category(CATEGORY_COMBAT_GRAB)]
        public float AirGrabGravityFactor { get; set; } = 0.5f;

        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanAirGrab", false, "AirGrabMinimumAnimationDuration")]
        [Category(CATEGORY_COMBAT_GRAB)]
        public float AirGrabMinimumAnimationDuration { get; set; } = 0.3f;

        #endregion

        #endregion

        #region Movement

        [Category(CATEGORY_MOVEMENT)]
        [Description("Maximum walk speed.")]
        public float WalkSpeed { get; set; } = 90.0f;

        [Category(CATEGORY_MOVEMENT)]
        [Description("Walk acceleration to reach maximum walk speed.")]
        public float WalkAcceleration { get; set; } = 1440.0f;

        [Category(CATEGORY_MOVEMENT)]
        [Description("Maximum run/sprint speed.")]
        public float RunSpeed { get; set; } = 180.0f;

        [Category(CATEGORY_MOVEMENT)]
        [Description("Run/sprint acceleration to reach maximum run speed.")]
        public float RunAcceleration { get; set; } = 1440.0f;

        /// <summary>
        /// Same pattern as StaticCanGrab, reading CanDoubleJump. It controls the condition on
        /// DoubleJumpImpulse below.
        /// </summary>
        public static bool StaticCanDoubleJump(object o)
        {
            return (o as CharacterInfo)?.CanDoubleJump ?? true;
        }
        [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanDoubleJump", false, "DoubleJumpImpulse")]
        [Category(CATEGORY_MOVEMENT)]
        [Description("Run/sprint acceleration to reach maximum run speed.")]
        public float DoubleJumpImpulse { get; set; } = 440f;

        /// <summary>
        /// Ability switches. CanGrab, CanAirGrab and CanDoubleJump are read by the static condition
        /// methods above, so for a real CharacterInfo they start false.
        /// </summary>
        [Category(CATEGORY_ABILITIES)]
        public bool Flying { get; set; }

        [Category(CATEGORY_ABILITIES)]
        public bool WebSwinging { get; set; } = false;

        [Category(CATEGORY_ABILITIES)]
        public bool CanGrab { get; set; } = false;
        [Category(CATEGORY_ABILITIES)]
        public bool CanAirGrab { get; set; } = false;
        [Category(CATEGORY_ABILITIES)]
        public bool CanDoubleJump { get; set; } = false;

        #endregion

        #region Team Swap

        /// <summary>
        /// One SwapActionSettings per team-swap situation. Each starts as a fresh default instance,
        /// so none is null.
        /// </summary>
        [Category(CATEGORY_TEAM_SWAP)]
        public SwapActionSettings InAirSwapAction { get; set; } = new SwapActionSettings();
        [Category(CATEGORY_TEAM_SWAP)]
        public SwapActionSettings OnGroundSwapAction { get; set; } = new SwapActionSettings();
        [Category(CATEGORY_TEAM_SWAP)]
        public SwapActionSettings TeamHelpLauncherAction { get; set; } = new SwapActionSettings();
        [Category(CATEGORY_TEAM_SWAP)]
        public SwapActionSettings TeamHelpAttackAction { get; set; } = new SwapActionSettings();
        [Category(CATEGORY_TEAM_SWAP)]
        public SwapActionSettings TeamHelpAttackInAirAction { get; set; } = new SwapActionSettings();
        [Category(CATEGORY_TEAM_SWAP)]
        public SwapActionSettings TeamHelpPowerAttackAction { get; set; } = new SwapActionSettings();
        [Category(CATEGORY_TEAM_SWAP)]
        public SwapActionSettings TeamHelpDefenseAction { get; set; } = new SwapActionSettings();
        [Category(CATEGORY_TEAM_SWAP)]
        public SwapActionSettings TeamHelpSpecialAttackAction { get; set; } = new SwapActionSettings();
        [Category(CATEGORY_TEAM_SWAP)]
        public SwapActionSettings TeamHelpTeamSpecialAction { get; set; } = new SwapActionSettings();
        /// <summary>
        /// Defaults to true, unlike most boolean settings here, which start false.
        /// </summary>
        [Category(CATEGORY_TEAM_SWAP)]
        public bool ActivateTeamOnParry { get; set; } = true;

        #endregion
        #region Sound

        #region General Voice overs

        /// <summary>
        /// Sound IDs start empty. In editor mode, Init calls InitVOs, which fills some of them,
        /// including SelectCharacterSound, from the VO naming convention when a matching sound
        /// exists.
        /// </summary>
        [Category(CATEGORY_SOUND)]
        public SoundID SelectCharacterSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID LevelIntroSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID ChargeAttackSoundLoop { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID SpawnSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID ChargedAttackSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID PowerAttackSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID KnockdownSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID KOSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID KOInactiveSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID VictorySound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID ComboStringReachedSound { get; set; } = new SoundID();
        /// <summary>
        /// Searched in list order by GetHeroSwapSound; the first entry whose SwapTo matches the
        /// incoming hero wins.
        /// </summary>
        [Category(CATEGORY_SOUND)]
        public List<CustomHeroSwapSound> CharacterCustomSwap { get; set; } = new List<CustomHeroSwapSound>();
        [Category(CATEGORY_SOUND)]
        public SoundID ComboFinisherSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID EnemyDefeatedSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID SpecialAttackSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID TeamSpecialActivationVOSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID FallInHoleSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID ParrySound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID EnergyBarFullSoundL1 { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID EnergyBarFullSoundL2 { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID EnergyBarFullSoundL3 { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID EnergyBarDepletedSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID EnergyRecoverSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID InfiniteEnergyStartSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID InfiniteEnergyLoopSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID InfiniteEnergyEndSound { get; set; } = new SoundID();
        /// <summary>
        /// HeroSwapEnterSound on the incoming hero is the fallback GetHeroSwapSound returns when
        /// the outgoing hero has no custom entry for it.
        /// </summary>
        [Category(CATEGORY_SOUND)]
        public SoundID HeroSwapExitSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID HeroSwapEnterSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID HeroSwapPartnerKOSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID HealSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID ReviveSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        public SoundID ReviveInactiveSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID WebPullShootSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID WebPullMissedSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID WebPullTargetGrazedSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID WebPullTargetDeflectedSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID WebPullGeneralHitTargetSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID WebPullGrabStartSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID WebPullGrabLoopSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID WebPullGrabEndSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID WebSwingStartSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID WebSwingSwingLoopSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID WebSwingEndSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID WebSwingKickStartSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID WebSwingKickSwingLoopSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID WebSwingKickEndSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID AmmoDepletedSound { get; set; } = new SoundID();
        [Category(CATEGORY_SOUND)]
        [Description("")]
        public SoundID AmmoRefillSound { get; set; } = new SoundID();

        #endregion

        #endregion

        #region Menu

        /// <summary>
        /// Combination of CharacterStat flags. Because the enum is marked Flags, several stats can
        /// be stored in this one value.
        /// </summary>
        [Category(CATEGORY_MENU)]
        public CharacterStat Stats { get; set; }

        #region MoveList

        /// <summary>
        /// When empty in editor mode, Init fills it from localisation keys that follow the
        /// mnuMovelist naming scheme.
        /// </summary>
        [Category("MoveList")]
        public List<MoveListInfo> MoveList { get; set; } = new List<MoveListInfo>();

        #endregion
        #region P1 Character Select Menu

        /// <summary>
        /// Offset for the player ID display, with a default of (0, -62).
        /// </summary>
        [Category(CATEGORY_MENU)]
        [Description("P1 display over the characters on spawn.")]
        public Vector2 PlayerIDOffset { get; set; } = new Vector2(0.0f, -62);

        #endregion

        #endregion

        #region Text

        /// <summary>
        /// When empty in editor mode, Init sets these to "chrShort" and "chr" followed by
        /// InternalName.
        /// </summary>
        [Category(CATEGORY_TEXT)]
        public LocID ShortName { get; set; } = new LocID();
        [Category(CATEGORY_TEXT)]
        public LocID FullName { get; set; } = new LocID();

        #endregion

        #region Unlock

        [Category(CATEGORY_UNLOCK)]
        public string UnlockCondition { get; set; } = "";

        #endregion

        #region Actor

        [Category("Actor")]
        [ActorPath]
        public string ActorTemplate { get; set; } = "";

        #endregion

        #region Rewards

        /// <summary>
        /// Init sets its Source to a CharacterID built from InternalName.
        /// </summary>
        [Category("Rewards")]
        public CharacterPaletteID RankRewardPalette { get; set; } = new CharacterPaletteID();

        #endregion

        [Category(CATEGORY_COMBAT)]
        [Description("")]
        public DefenseType Defense { get; set; }

        /// <summary>
        /// Reads from _characterID, whose ID Init only assigns as its final step. Before Init the
        /// index comes from a default CharacterID. Both heroes compared in GetHeroSwapSound need to
        /// have been initialised.
        /// </summary>
        public int CharacterIndex
        {
            get
            {
                return _characterID.GetCharacterIndex();
            }
        }

        /// <summary>
        /// Owned by this instance and filled from InternalName at the end of Init. It backs
        /// CharacterIndex.
        /// </summary>
        CharacterID _characterID = new CharacterID();
        /// <summary>
        /// Expected to run once the serialized properties are in place, because every step reads
        /// them (InternalName, AnimationSetPath, the AnimationIDs and the name IDs).
        /// </summary>
        public void Init()
        {
            // Repeats the editor setter's load unconditionally, so runtime instances get their
            // animator data here. A null or empty path leaves _animatorData null.
            _animatorData = string.IsNullOrEmpty(AnimationSetPath) ? null : Animator2dData.Load(AnimationSetPath);
            _animatorData?.Init();

            // Links the reward palette to this character by internal name.
            RankRewardPalette.Source = new CharacterID(InternalName);

            // All animation IDs share one animator data instance. With no path set, each gets
            // null.
            IdleAnimation.SourceData = _animatorData;
            WalkStartAnimation.SourceData = _animatorData;
            WalkAnimation.SourceData = _animatorData;
            WalkEndAnimation.SourceData = _animatorData;
            RunStartAnimation.SourceData = _animatorData;
            RunAnimation.SourceData = _animatorData;
            LandAnimation.SourceData = _animatorData;
            SprintStopAnimation.SourceData = _animatorData;
            DodgeAnim.SourceData = _animatorData;
            BlockStartAnim.SourceData = _animatorData;
            BlockLoopAnim.SourceData = _animatorData;
            BlockEndAnim.SourceData = _animatorData;
            ParryAnim.SourceData = _animatorData;
            WebSwingAnim.SourceData = _animatorData;
            WebPullTugAnim.SourceData = _animatorData;
            AirAttackBounceAnimation.SourceData = _animatorData;

            GrabAnim.SourceData = _animatorData;
            GrabAnticAnim.SourceData = _animatorData;
            GrabAbortAnim.SourceData = _animatorData;

            AirGrabAnim.SourceData = _animatorData;
            AirGrabAnticAnim.SourceData = _animatorData;
            AirGrabAbortAnim.SourceData = _animatorData;

            // Editor mode fills in authoring conveniences; the runtime branch prepares pooled
            // objects instead.
            if (ContextManager.Singleton.EditorMode)
            {
                InitVOs();
                // Generation only happens on an empty list, so a hand-edited or saved list is
                // kept. Running Init again does not add duplicates.
                if (MoveList.Count == 0)
                {
                    bool valid = true;
                    LocManager loc = LocManager.Singleton;
                    // Tries indices 1 to 29 and stops at the first missing Name key. For example,
                    // if InternalName is "Hero" and mnuMovelistHeroName1 and Name2 exist but Name3
                    // does not, two entries are added and the loop ends with i at 3.
                    for (int i = 1; i < 30 && valid; i++)
                    {
                        string s = $"mnuMovelist{InternalName}Name{i}";
                        string d = $"mnuMovelist{InternalName}Detail{i}";
                        string n = $"mnuMovelist{InternalName}Input{i}";

                        // Only the Name key decides whether an entry exists. A missing Detail key
                        // becomes an empty ID. The Input key is used without a check.
                        if (loc.GetStringIndex(s) >= 0)
                        {
                            if (loc.GetStringIndex(d) < 0)
                            {
                                d = "";
                            }
                            // Arguments are passed in the order name, input, then detail.
                            MoveList.Add(new MoveListInfo(new LocID(s), new LocID(n), new LocID(d)));
                        }
                        else
                        {
                            valid = false;
                        }
                    }
                }
                // Conventional names are only filled in when blank, so explicit IDs set in data
                // are left alone.
                if (ShortName.IsEmpty)
                {
                    ShortName.ID = $"chrShort{InternalName}";
                }
                if (FullName.IsEmpty)
                {
                    FullName.ID = $"chr{InternalName}";
                }
            }
            else
            {
                // Only a non-empty path gets a pool. Its size is ten per possible player; for
                // example, MaxPlayers of 4 gives 40 pooled objects.
                if (!string.IsNullOrEmpty(AirAttackGroundImpactFXPath))
                {
                    GameObjectPoolManager.Singleton.AddPool(AirAttackGroundImpactFXPath, EngineSettings.Singleton.MaxPlayers * 10, true);
                }
            }

            // This comes last, so CharacterIndex reflects InternalName only after the rest of Init
            // has finished.
            _characterID.ID = InternalName;
        }
        /// <summary>
        /// Fills each listed sound that is still empty from the VO folder for this character.
        /// ComboFinisherSound and TeamSpecialActivationVOSound are both looked up under
        /// "TeamSpecialActivation".
        /// </summary>
        public void InitVOs()
        {
            SetVO(SelectCharacterSound, "Selected");
            SetVO(KOSound, "KO");
            SetVO(SpawnSound, "Spawn");
            SetVO(VictorySound, "Victory");
            SetVO(ComboFinisherSound, "TeamSpecialActivation");
            SetVO(TeamSpecialActivationVOSound, "TeamSpecialActivation");
            SetVO(FallInHoleSound, "FallInHole");
        }
        /// <summary>
        /// Leaves non-empty IDs unchanged. It builds a path of "VO", InternalName and voName joined
        /// by backslashes, so InternalName "Hero" with "KO" gives VO\Hero\KO. That path is assigned
        /// only when the audio manager resolves it to an index of 0 or more.
        /// </summary>
        private void SetVO(SoundID snd, string voName)
        {
            if (snd.IsEmpty)
            {
                string s = "VO\\" + InternalName + "\\" + voName;
                if (AudioManagerBase.Singleton.GetSFXIDByName(s) >= 0)
                {
                    snd.ID = s;
                }
            }
        }
        /// <summary>
        /// Called on the outgoing hero with the incoming one. Matching is by character index, so
        /// both need Init first.
        /// </summary>
        public SoundID GetHeroSwapSound(CharacterInfo newHero)
        {
            foreach (CustomHeroSwapSound snd in CharacterCustomSwap)
            {
                if (snd.SwapTo.GetCharacterIndex() == newHero.CharacterIndex)
                {
                    return snd.Sound;
                }
            }
            // With no matching custom entry, or an empty list, the incoming hero's own enter sound
            // is used.
            return newHero.HeroSwapEnterSound;

        }
        /// <summary>
        /// Checks run in a fixed order: the unlock-all cheat, then DLC, then a null save, then the
        /// save's lock state. The first check that applies decides the result.
        /// </summary>
        public bool IsLocked(SaveGame save)
        {
            if (CheatManager.Singleton.IsActive(CheatCodeId.UnlockAllCharacters))
            {
                // the cheat is active, assume they are unlocked
                return false;
            }
            // A DLC requirement overrides the save entirely; the character is locked exactly while
            // the DLC reports not unlocked.
            if (!DLCRequirement.IsEmpty)
            {
                // Use the normal DLC unlock mechanism
                return !DLCRequirement.IsUnlocked();
            }
            else if (save == null)
            {
                // only save games override the defaults set in this file
                return false;
            }
            else
            {
                // check in save game if this hero is still in its default lock state
                int i = CharacterManager.Singleton.GetCharacterIndexByInternalName(InternalName);
                // Locked only when the manager's index is valid for save.Heroes and that entry is
                // still Default. An index of -1, or one past the end of Heroes, counts as
                // unlocked. This assumes save.Heroes uses the same order as CharacterManager.
                return i >= 0 && i < save.Heroes.Count && save.Heroes[i].Lockstate == LockState.Default;
            }
        }
        /// <summary>
        /// Needs animator data to be loaded, from Init or the editor setter. With none, Palettes is
        /// null and the foreach throws a NullReferenceException.
        /// </summary>
        public int GetTotalPalettes()
        {
            int nr = 0;
            // Counts every palette name not in FILTERED_PALETTES. For example, Default, Silhouette
            // and Red give 1.
            foreach (string s in Palettes)
            {
                if (!FILTERED_PALETTES.Contains(s))
                {
                    nr++;
                }
            }
            return nr;
        }

        public void PlayPickupVO(PickupVO vo)
        {
        }

    }
}
