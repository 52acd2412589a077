using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Data;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Localisation;
using Paris.Engine.Player;
using Paris.Engine.Scene;
using Paris.Engine.Types;
using Paris.Game.Data;

namespace Paris.Game.Actor
{
    /// <summary>
    /// An enemy that holds a fight of its own: it moves between the four attack positions of its
    /// arena, hops from one place to another, becomes enraged under a share of its health, and
    /// summons groups of enemies while its health goes down.
    /// </summary>
    public class Boss : Enemy
    {
        protected const string CATEGORY_BOSS = "Boss";

        /// <summary>
        /// Sent to the boss itself when it moves from one phase of its fight to the next. Boss
        /// messages take values past the engine's and the game's own message kinds.
        /// </summary>
        protected const int MSG_BOSS_TRANSITION = 300;

        /// <summary>
        /// Sent by a projectile to its owner when it hits (ProjectileHitExtraInfo).
        /// </summary>
        protected const int MSG_ATTACK_RESULT = (int)GameNetworkMessageType.ProjectileHit;

        /// <summary>
        /// The boss's own FSM states, added right after the enemy's (from EnemyState.Custom on);
        /// states of the bosses themselves begin after them, at 34.
        /// </summary>
        protected const byte STATE_BLOCK_REACTION = (byte)EnemyState.Custom;
        protected const byte STATE_HOP = (byte)EnemyState.Custom + 1;

        protected static class EditorCategory
        {
            public const string Boss = CATEGORY_BOSS;
            public const string Animation = "Animation";
        }

        /// <summary>
        /// The FSM states the bosses name, as bytes of the enemy's state list.
        /// </summary>
        protected static class States
        {
            public const byte Idle = (byte)EnemyState.Idle;
            public const byte MoveToStartAction = (byte)EnemyState.MoveToStartAction;
            public const byte Attack = (byte)EnemyState.AttackMelee;
            public const byte SpecialAttack = (byte)EnemyState.AttackRanged;
            public const byte Charge = (byte)EnemyState.Charge;
            public const byte GrabReaction = (byte)EnemyState.GrabReaction;
            public const byte BlockReaction = STATE_BLOCK_REACTION;
            public const byte GrabAttack = (byte)EnemyState.Grab;
            public const byte GrabCrush = (byte)EnemyState.Throw;
            public const byte Hop = STATE_HOP;
        }

        protected static class BossState
        {
            public const byte Idle = States.Idle;
        }

        protected static class FSMState
        {
            public const byte Idle = States.Idle;
            public const byte PlayerMoveFatality = (byte)EnemyState.KO;
        }

        protected static class EnemyAttackSubState
        {
            public const byte Melee = (byte)EnemyAttackState.AttackMelee;
            public const byte Charge = (byte)EnemyAttackState.Charge;
        }

        protected static class MeleeCharacter
        {
            public enum MeleeCharacterState
            {
                GrabAntic = EnemyState.GrabAntic,
                GrabReleaseThrow = EnemyState.Throw
            }
        }

        protected enum BossMessageType
        {
            QOAHurtReplicationEnemy = MSG_BOSS_TRANSITION + 1,
            QOAKnockOut,
            QOASyncPatternAttackReadyIndex,
            QOASummonExtermina
        }

        protected enum MovementMessageType
        {
            GoToPlayerPosition = BossMessageType.QOASummonExtermina + 1
        }

        protected enum ProjectileMessageType
        {
            ProjectileHit = GameNetworkMessageType.ProjectileHit
        }

        protected enum Message
        {
            HelaHelBladeShoot = GameNetworkMessageType.HelaThrowHelBlade
        }

        /// <summary>
        /// Progress of a hop from its start to its landing.
        /// </summary>
        protected class HopTween
        {
            public float Duration;
            public float Time;

            public float Progress => Duration > 0f ? MathHelper.Clamp(Time / Duration, 0f, 1f) : 1f;
            public bool Finished => Time >= Duration;
        }

        #region Properties

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS)]
        public Vector2 AttackPositionTopLeft { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS)]
        public Vector2 AttackPositionTopRight { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS)]
        public Vector2 AttackPositionBottomLeft { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS)]
        public Vector2 AttackPositionBottomRight { get; set; }

        public Vector2 AttackPositionCenter => (AttackPositionTopLeft + AttackPositionTopRight + AttackPositionBottomLeft + AttackPositionBottomRight) / 4f;

        public bool OnRightSide => Position.X > AttackPositionCenter.X;

        public AnimationID BlockStartAnim { get; set; } = new AnimationID();
        public AnimationID BlockEndAnim { get; set; } = new AnimationID();
        public AnimationID BlockAnim { get; set; } = new AnimationID();
        public AnimationID RunStartAnim { get; set; } = new AnimationID();
        public AnimationID RunEndAnim { get; set; } = new AnimationID();
        public AnimationID KOFallAnim { get; set; } = new AnimationID();

        public SoundID KOSound { get; set; } = new SoundID();
        public SoundID KOVOSound { get; set; } = new SoundID();
        public SoundID BossDeathStaggerStartSound { get; set; } = new SoundID();

        public int BossDeathBounceCount { get; set; }
        public float BossDeathBounceDecelX { get; set; }
        public Vector3 BossDeathBounceHorizontalReboundMultiplier { get; set; }
        public float BossDeathBounceVerticalReboundExtraFactor { get; set; }
        public float BossDeathBounceVerticalReboundMinSpeedX { get; set; }
        public float BossDeathBounceVerticalReboundMultiplierX { get; set; }
        public float BossDeathBounceVerticalReboundZ { get; set; }
        public int BossDeathCameraBoundsOffsetHorizontal { get; set; }
        public float BossDeathFallImpulseX { get; set; }
        public float BossDeathFallImpulseZ { get; set; }
        public float BossDeathShakeAmplitude { get; set; }
        public float BossDeathShakeDuration { get; set; }
        public float BossDeathShakeFrequency { get; set; }

        [Description("Below this health ratio the boss is enraged.")]
        public float EnragedHPRatio { get; set; }
        public float EnragedMovementSpeedFactor { get; set; } = 1f;
        [Description("Attack started once when the boss becomes enraged.")]
        public EnemyAttackSettings EnragedTriggerAttack { get; set; }
        public MultiplayerInt GrudgeHitCountEnraged { get; set; }
        public MultiplayerFloat GrudgeRememberDurationEnraged { get; set; }

        public float GrabBreakDuration { get; set; }
        [Description("Health ratios between which the boss breaks out of grabs.")]
        public Range GrabBreakHPRange { get; set; } = new Range(0f, 0f);

        public float HopDurationNear { get; set; } = 0.5f;
        public float HopDurationFar { get; set; } = 0.8f;
        public float HopIntensityNear { get; set; } = 40f;
        public float HopIntensityFar { get; set; } = 80f;

        public LocID HUDName { get; set; } = new LocID();
        public string InternalName { get; set; }
        public bool MidBoss { get; set; }
        public string IntroCutsceneObjectName { get; set; }
        public string OutroCutsceneObjectName { get; set; }
        public string PostCreditCutsceneObjectName { get; set; }
        public int MaxHPGainPerAdditionalPlayer { get; set; }
        public int MaxReinforcedHPGainPerAdditionalPlayer { get; set; }
        public int ReinforcedHPRepairDamageThresholdGainPerAdditionalPlayer { get; set; }
        public float ProximityClearDelay { get; set; }
        public float ProximityReactionActivateDelay { get; set; }
        public Rectangle ProximityReactionZone { get; set; }

        [Description("Most summons alive at once.")]
        public int SummonMaxCount { get; set; }
        public int SummonMaxCountGainPerAdditionalPlayer { get; set; }
        public Range InitialSummonCooldown { get; set; } = new Range(0f, 0f);
        public List<BossSummonInfo> Summons1p { get; set; } = new List<BossSummonInfo>();
        public List<BossSummonInfo> Summons2p { get; set; } = new List<BossSummonInfo>();
        public List<BossSummonInfo> Summons4p { get; set; } = new List<BossSummonInfo>();

        /// <summary>
        /// The summon options for the number of players in the game.
        /// </summary>
        public List<BossSummonInfo> Summons
        {
            get
            {
                int players = PlayerManager.Singleton.Players.Count;
                if (players >= 3 && Summons4p.Count > 0)
                    return Summons4p;
                if (players == 2 && Summons2p.Count > 0)
                    return Summons2p;
                return Summons1p;
            }
        }

        public List<GameObject2d> ActiveSummons => _activeSummons;

        public virtual bool CanUpdateSummons => true;

        public bool IsEnraged { get; private set; }

        /// <summary>
        /// The music played from the moment the boss enters the fight.
        /// </summary>
        public virtual MusicID Music => MenuSettings.Singleton.BossFightMusic;

        public bool CanDoGrabBreak => HPRatio >= GrabBreakHPRange.Min && HPRatio <= GrabBreakHPRange.Max;

        /// <summary>
        /// Set to have the boss HUD take the boss's health again on the next update.
        /// </summary>
        public bool SendUpdateBossHPMessage { get; set; }

        protected virtual bool HasBossBar => !MidBoss;

        protected virtual bool CanGrudgeOnHurtEnd => true;

        protected virtual AnimationID HopLandAnimationOverride => LandAnim;

        protected bool GoingTowardsTheFloor => BodyComponent.Displacement.Speed.Z < 0f;

        public override bool IsCurrentlyArmored => _hopArmorTimer > 0f || base.IsCurrentlyArmored;

        #endregion

        #region Fields

        protected readonly List<GameObject2d> _activeSummons = new List<GameObject2d>();
        protected readonly List<GameObject2d> _tempGameObjectList = new List<GameObject2d>();
        protected readonly List<BossSummonInfo> _summonOptions = new List<BossSummonInfo>();
        private readonly List<BossSummonInfo> _summonedOnce = new List<BossSummonInfo>();
        protected int _summonIndex;
        protected float _summonCooldownTimer;

        protected bool _shouldTriggerEnragedAttack;
        protected float _switchFlyingToTargetDelayTimer;
        protected Vector3 _previousMaxSpeed;
        protected Vector2? _moveToStartActionDestination;

        protected HopTween _hopTween = new HopTween();
        protected bool _hopFinished;
        private Vector3 _hopStartPosition;
        private Vector3 _hopDestination;
        private float _hopIntensity;
        private bool _hopCheckLanding;
        private bool _hopLanded;
        private float _hopArmorTimer;

        #endregion

        public override void Reset()
        {
            base.Reset();

            IsEnraged = false;
            _shouldTriggerEnragedAttack = false;
            _activeSummons.Clear();
            _summonOptions.Clear();
            _summonedOnce.Clear();
            _summonIndex = 0;
            _summonCooldownTimer = InitialSummonCooldown.GetRandomFloat();
            _moveToStartActionDestination = null;
            _hopFinished = false;
            _hopArmorTimer = 0f;
            SendUpdateBossHPMessage = HasBossBar;
        }

        protected override void AddStates()
        {
            base.AddStates();

            _fsm.AddState(new State(StateBlockReaction));
            _fsm.AddState(new State(StateHop));
        }

        /// <summary>The boss's HP as it stands now.</summary>
        protected int CurrentHP => HP;

        /// <summary>Whether the boss is in its stagger reaction.</summary>
        protected bool IsStaggered => _fsm.IsInState((byte)EnemyState.Stagger);

        /// <summary>Plays the equipment overlay's animation of this name (the held shield...), when the overlay has it.</summary>
        protected void PlayEquipmentAnimation(string animation, bool keepFrame)
        {
            _equipmentOverlay?.TryPlay(animation, keepFrame, 1f);
        }

        /// <summary>
        /// Processes a hit whose damage the boss has already taken: the result is kept for the hit
        /// reaction and the hit is reported to the listeners with the HP and reinforced armor it
        /// took from the values before the hit, as a replicated hit is.
        /// </summary>
        protected void InternalProcessAttackResult(Paris.Game.Combat.AttackResultEx attackResult, int previousHP, int previousReinforcedArmorHP)
        {
            ProcessAttackResult(attackResult, AttackResultProcessType.Victim);

            SendMessageAll((int)GameMessageType.CharacterAttacked, new AttackResultExtraInfo(attackResult, HP, previousHP - HP, IsDead, Position, HorizontalFlipped,
                previousReinforcedArmorHP - ReinforcedArmorHP), false, false);
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            if (!IsEnraged && EnragedHPRatio > 0f && HPRatio <= EnragedHPRatio && !IsDead)
            {
                IsEnraged = true;
                _shouldTriggerEnragedAttack = EnragedTriggerAttack != null;
                OnAudioJustEnraged();
            }

            if (_hopArmorTimer > 0f)
            {
                _hopArmorTimer -= deltaTime;
            }

            if (HasAuthority && CanUpdateSummons && !IsDead)
            {
                UpdateSummons(deltaTime);
            }

            if (SendUpdateBossHPMessage && HasBossBar)
            {
                SendUpdateBossHPMessage = false;
                SendMessage(this, (int)GameNetworkMessageType.BossHUD, null, true, true);
            }
        }

        /// <summary>
        /// At the end of its hurt a boss that bears a grudge hits back at once, when it may.
        /// </summary>
        protected override void FinishHurt()
        {
            if (HasAuthority && CanGrudgeOnHurtEnd && IsGrudgeReactionAvailable)
            {
                StartGrudgeReaction();
                return;
            }

            base.FinishHurt();
        }

        protected override void EnterCombat()
        {
            base.EnterCombat();

            if (Music != null && !Music.IsEmpty)
            {
                AudioManagerBase.Singleton.PlayMusic(Music.ID);
            }
        }

        /// <summary>
        /// Once the boss is enraged, its next attack is the attack state of its enraged trigger
        /// attack; that state clears the trigger when it ends.
        /// </summary>
        public override bool SelectAttackState()
        {
            if (_shouldTriggerEnragedAttack && HasAuthority && StartEnemyAttackState((byte)EnragedTriggerAttack.EnemyAttackState.Index))
            {
                return true;
            }

            return base.SelectAttackState();
        }

        /// <summary>
        /// Plays what the boss says or makes heard when it becomes enraged.
        /// </summary>
        protected virtual void OnAudioJustEnraged()
        {
        }

        protected override Vector2? GetMoveToStartActionDestination(byte state)
        {
            if (_moveToStartActionDestination.HasValue)
            {
                Vector2 destination = _moveToStartActionDestination.Value;
                _moveToStartActionDestination = null;
                return destination;
            }

            return base.GetMoveToStartActionDestination(state);
        }

        /// <summary>
        /// The boss reacts to one of its attacks being blocked: it plays its block start, then its
        /// block end, and goes back to its idle.
        /// </summary>
        protected virtual void StateBlockReaction(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    BodyComponent.Displacement.ResetSpeed();
                    if (!BlockStartAnim.IsEmpty)
                        PlayAnimation(BlockStartAnim.ID, false);
                    else if (!BlockEndAnim.IsEmpty)
                        PlayAnimation(BlockEndAnim.ID, false);
                    break;

                case StateStep.Update:
                    if (!Animator.Finished)
                        break;
                    if (!BlockStartAnim.IsEmpty && !BlockEndAnim.IsEmpty && Animator.CurrentAnimationID == BlockStartAnim.GetAnimID())
                        PlayAnimation(BlockEndAnim.ID, false);
                    else if (HasAuthority)
                        _fsm.ChangeState(States.Idle);
                    break;
            }
        }

        #region Summons

        /// <summary>
        /// Forgets the summons that are gone, counts down the cooldown and summons the next group
        /// when it is over.
        /// </summary>
        protected virtual void UpdateSummons(float deltaTime)
        {
            for (int i = _activeSummons.Count - 1; i >= 0; i--)
            {
                if (!_activeSummons[i].Active || _activeSummons[i].Creator != this)
                {
                    _activeSummons.RemoveAt(i);
                }
            }

            _summonCooldownTimer -= deltaTime;
            if (_summonCooldownTimer > 0f)
            {
                return;
            }

            _summonOptions.Clear();
            foreach (BossSummonInfo summon in Summons)
            {
                if (HPRatio <= summon.HPRatio && !_summonedOnce.Contains(summon))
                {
                    _summonOptions.Add(summon);
                }
            }

            Helpers.Shuffle(_summonOptions, ParisMath.DefaultRandomizer);
            _summonIndex = 0;
            TrySpawnSummon();
        }

        /// <summary>
        /// Spawns the group of the current summon option if it fits under the summon cap.
        /// </summary>
        protected virtual bool TrySpawnSummon()
        {
            if (_summonIndex < 0 || _summonIndex >= _summonOptions.Count)
            {
                return false;
            }

            BossSummonInfo summon = _summonOptions[_summonIndex];
            var group = summon.SpawnGroup.GetGroup();
            if (group == null)
            {
                return false;
            }

            int maxCount = SummonMaxCount + SummonMaxCountGainPerAdditionalPlayer * Math.Max(0, PlayerManager.Singleton.Players.Count - 1);
            if (_activeSummons.Count + group.GetValidMemberCount() > maxCount)
            {
                return false;
            }

            _tempGameObjectList.Clear();
            GameObjectPoolManager.Singleton.SpawnInstancedGroup(summon.SpawnGroup, _tempGameObjectList, true, true);
            foreach (GameObject2d spawned in _tempGameObjectList)
            {
                spawned.Creator = this;
                _activeSummons.Add(spawned);
            }

            if (summon.SummonOnce)
            {
                _summonedOnce.Add(summon);
            }

            _summonCooldownTimer = summon.SpawnCooldown.GetRandomFloat();
            return true;
        }

        /// <summary>
        /// Takes the boss's summons out of the scene.
        /// </summary>
        protected virtual void CleanupSpawnedObjects(bool includeSummons)
        {
            if (includeSummons)
            {
                foreach (GameObject2d summon in _activeSummons)
                {
                    if (summon.Active && summon.Creator == this)
                    {
                        summon.Active = false;
                    }
                }

                _activeSummons.Clear();
            }
        }

        #endregion

        #region Hop

        protected Vector3 FindValidHopDestination(Vector2 destination)
        {
            return FindValidHopDestination(new Vector3(destination, Position.Z));
        }

        /// <summary>
        /// Keeps a hop destination inside the arena the four attack positions bound.
        /// </summary>
        protected Vector3 FindValidHopDestination(Vector3 destination)
        {
            float left = Math.Min(AttackPositionTopLeft.X, AttackPositionBottomLeft.X);
            float right = Math.Max(AttackPositionTopRight.X, AttackPositionBottomRight.X);
            float top = Math.Min(AttackPositionTopLeft.Y, AttackPositionTopRight.Y);
            float bottom = Math.Max(AttackPositionBottomLeft.Y, AttackPositionBottomRight.Y);

            if (right > left)
            {
                destination.X = MathHelper.Clamp(destination.X, left, right);
            }
            if (bottom > top)
            {
                destination.Y = MathHelper.Clamp(destination.Y, top, bottom);
            }

            return destination;
        }

        protected virtual float GetEffectiveHopDuration(bool far)
        {
            return far ? HopDurationFar : HopDurationNear;
        }

        protected virtual float GetEffectiveHopIntensity(bool far)
        {
            return far ? HopIntensityFar : HopIntensityNear;
        }

        /// <summary>
        /// Leaps in an arc to the destination. With armor the boss is not interrupted by hits for
        /// armorDuration seconds; with checkLanding the landing spot is kept inside the arena.
        /// </summary>
        protected void StartHop(Vector3 destination, bool hasArmor = false, float armorDuration = 0f, bool checkLanding = false)
        {
            float arenaHalfWidth = Math.Abs(AttackPositionTopRight.X - AttackPositionTopLeft.X) * 0.5f;
            bool far = Math.Abs(destination.X - Position.X) > arenaHalfWidth;

            _hopStartPosition = Position;
            _hopDestination = destination;
            _hopCheckLanding = checkLanding;
            _hopIntensity = GetEffectiveHopIntensity(far);
            _hopTween.Duration = GetEffectiveHopDuration(far);
            _hopTween.Time = 0f;
            _hopFinished = false;
            _hopLanded = false;
            _hopArmorTimer = hasArmor ? armorDuration : 0f;

            _fsm.ChangeState(States.Hop);
        }

        /// <summary>
        /// Ends the flight of a hop: the boss stands at its destination and plays its landing.
        /// </summary>
        protected virtual void StopHop()
        {
            Vector3 landing = _hopDestination;
            if (_hopCheckLanding)
            {
                landing = FindValidHopDestination(landing);
            }

            Position = landing;
            BodyComponent.Displacement.ResetSpeed();
            BodyComponent.Enabled = true;

            AnimationID landAnim = HopLandAnimationOverride;
            if (landAnim != null && !landAnim.IsEmpty)
            {
                PlayAnimation(landAnim.ID, false);
            }

            _hopFinished = true;
        }

        /// <summary>
        /// Called once the landing is over: the boss goes back to its idle.
        /// </summary>
        protected virtual void FinishHop()
        {
            if (HasAuthority)
            {
                _fsm.ChangeState(States.Idle);
            }
        }

        protected virtual void StateHop(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    Face(new Vector2(_hopDestination.X, _hopDestination.Y));
                    BodyComponent.Displacement.ResetSpeed();
                    BodyComponent.Enabled = false;
                    if (!JumpUpAnim.IsEmpty)
                        PlayAnimation(JumpUpAnim.ID, false);
                    break;

                case StateStep.Update:
                    if (!_hopFinished)
                    {
                        _hopTween.Time += deltaTime;
                        float progress = _hopTween.Progress;
                        Vector3 position = Vector3.Lerp(_hopStartPosition, _hopDestination, progress);
                        position.Z += _hopIntensity * 4f * progress * (1f - progress);
                        Position = position;

                        if (_hopTween.Finished)
                        {
                            StopHop();
                        }
                    }
                    else if (!_hopLanded && (Animator.Finished || HopLandAnimationOverride == null || !Animator.HasAnimationByName(HopLandAnimationOverride.ID)))
                    {
                        _hopLanded = true;
                        FinishHop();
                    }
                    break;

                case StateStep.Exit:
                    BodyComponent.Enabled = true;
                    _hopArmorTimer = 0f;
                    break;
            }
        }

        #endregion
    }
}
