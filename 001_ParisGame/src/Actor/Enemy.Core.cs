using System;
using Paris.Engine;
using Paris.Engine.Types;
using Paris.Engine.GameObject;
using Paris.Game.Data;
using Paris.Game.Attacks;
using Paris.Game.Triggers;
using Paris.Engine.FSM;

namespace Paris.Game.Actor
{
    public partial class Enemy : NonPlayerCharacter, ICameraBlockWaveObject, IFlying
    {
        /// <summary>
        /// Each delay is a min/max range in seconds, used before trying attack selection again.
        /// </summary>
        public static readonly Range SELECT_NEXT_ATTACK_DELAY_NOT_FOUND = new Range(0.1f, 0.3f);
        public static readonly Range SELECT_NEXT_ATTACK_DELAY_ATTACK_INVALIDATED = new Range(0.1f, 0.3f);

        protected enum EnemyState
        {
            SpawnWaitingHidden,
            SpawnWaitingCamBlock,
            SpawnWaitingVisibility,
            Spawning,
            Pending,
            Roaming,
            MoveToStartAction,
            Idle,
            Seeking,
            AttackMelee,
            AttackRanged,
            Hurt,
            Stagger,
            KnockdownFall,
            GetUp,
            KO,
            KOFalling,
            GrabReaction,
            GrabReactionPushAway,
            DiveAttack,
            StrafeAttack,
            Charge,
            Block,
            WaitToTurn,
            JumpAttack,
            Thrown,
            WebPulled,
            GrabAntic,
            GrabDiveAntic,
            Grab,
            GrabAbort,
            Throw,
            Custom,

            // Other names the enemy code uses for the states above.
            Roam = Roaming,
            NoTarget = Roaming,
            Seek = Seeking,
            StartSeek = Seeking,
            Interrupted = Idle,
            ThrownKnockDown = KnockdownFall,
            WebPullSuccess = Stagger,
            Grabbed = GrabReaction,
            GrabSuccess = Grab,

            // Other names the boss code uses for the states above.
            Chasing = Seeking,
            Wander = Roaming,
            Dance = Roaming,
            Trash = Seeking,
            IdleActive = Idle,
            Standby = Idle,
            Windup = Idle,
            PrimaryRangedAttack = AttackRanged,
            ComboAntic = AttackRanged,
            GrabActionStart = Grab,
            GrabHit = Throw,
            Attacking = Throw,
            GrabGetup = GrabAbort,
            Release = Throw,

            // Checked for but never entered by the base enemy.
            LowPriority = 250,
            SpawnSequence = 251,
            GrabReactionBottomless = 252,
        }

        public enum EnemyAttackState
        {
            AttackMelee,
            AttackRanged,
            Charge,
            DiveAttack,
            JumpAttack,
            StrafeAttack,
            GrabAttack,
            GrabDiveAttack,
            Custom,

            // Other names the boss code uses.
            Jump = JumpAttack,
            Dive = DiveAttack
        }

        protected enum SpawnSequenceState
        {
            None,
            Idle,
            JumpFall,
            Land,
            RunIn,
            FlyIn,
            Count,

            // Other names the spawn code uses.
            IDLE = Idle,
            LAND = Land,
            Attack
        }

        /// <summary>The spawn sequence states under the names the enemy code uses.</summary>
        protected enum EnemySpawnSequenceState
        {
            None = SpawnSequenceState.None,
            Idle = SpawnSequenceState.Idle,
            Fall = SpawnSequenceState.JumpFall,
            Land = SpawnSequenceState.Land,
            RunIn = SpawnSequenceState.RunIn,
            FlyIn = SpawnSequenceState.FlyIn,
            Attack = SpawnSequenceState.Attack
        }

        /// <summary>
        /// Pairs an attack with its weight for one weighted pick; EffectiveChance is an int weight.
        /// </summary>
        public struct EnemyAttackChoice
        {
            public EnemyAttackSettings Attack;
            public int EffectiveChance;

            public EnemyAttackChoice(EnemyAttackSettings attack, int effectiveChance)
            {
                Attack = attack;
                EffectiveChance = effectiveChance;
            }
        }

        /// <summary>
        /// Per-attack runtime timers. Reset clears both timers, so the attack is ready at once with
        /// no built-up priority.
        /// </summary>
        public class EnemyAttackInstance
        {
            public float Cooldown;
            public float PriorityTimer;

            public void Reset()
            {
                Cooldown = 0f;
                PriorityTimer = 0f;
            }

            /// <summary>
            /// Cooldown counts down first; only once it reaches zero or below does PriorityTimer
            /// start growing, so the timer measures how long the attack has been ready and unused.
            /// A large deltaTime can push Cooldown below zero; it is never clamped.
            /// </summary>
            public void Tick(float deltaTime)
            {
                if (Cooldown > 0f)
                {
                    Cooldown -= deltaTime;
                }
                else
                {
                    PriorityTimer += deltaTime;
                }
            }

            /// <summary>
            /// Starting a cooldown also clears PriorityTimer, so a just-used attack waits the full
            /// cooldown and then rebuilds its ready time from zero.
            /// </summary>
            public void ApplyCooldown(float cooldown)
            {
                Cooldown = cooldown;
                PriorityTimer = 0f;
            }
        }
    }

    public partial class Enemy
    {
        protected override CharacterReplication Replication => _replication;

        public bool IsFlying
        {
            get => _isFlying;
            set => _isFlying = value;
        }

        public virtual float FlightFloorOffset => GameSettings.Singleton.FlightFloorOffset;

        public override bool IsInStateHurt => _fsm.IsInState((byte)EnemyState.Hurt) || _fsm.IsInState((byte)EnemyState.Stagger);
        public override bool IsInStateKO => _fsm.IsInState((byte)EnemyState.KO) || _fsm.IsInState((byte)EnemyState.KOFalling);
        public override bool IsInStateKnockdown => _fsm.IsInState((byte)EnemyState.KnockdownFall) || _fsm.IsInState((byte)EnemyState.GetUp);
        public override bool IsInStateThrown => _fsm.IsInState((byte)EnemyState.Thrown);

        /// <summary>The Thrown state's ID, for code outside the enemy classes (ActorStates).</summary>
        internal const byte ThrownStateID = (byte)EnemyState.Thrown;

        protected bool TryStartAttack()
        {
            return TryStartAttack(false);
        }

        /// <summary>A grabber's wakeup ends the grab reaction's wait: the enemy breaks free on its next update; a kill KOs the enemy.</summary>
        public override void ProcessMessage(ParisObject sender, int messageType, Paris.Engine.Messaging.MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            if (messageType == (int)ControllableMessageType.GrabWakeup && _fsm.IsInState((byte)EnemyState.GrabReaction))
                _localTimer = 0f;

            // Kill sends the kill to the enemy itself (and to the peers): no HP is left and it is KO.
            if (messageType == (int)GameNetworkMessageType.CharacterKill && (param as CharacterKillExtraInfo)?.Character == this)
            {
                HP = 0;
                _fsm.ChangeState(KOState);
            }
        }
        public override bool IsJumping => _fsm.IsInState((byte)EnemyState.JumpAttack) && !IsOnGround;

        /// <summary>
        /// Registers the states in the order of EnemyState, whose values are their FSM ids;
        /// derived enemies add theirs after (from EnemyState.Custom on).
        /// </summary>
        protected override void AddStates()
        {
            base.AddStates();
            _fsm.AddState(new State(StateSpawnWaitingHidden));
            _fsm.AddState(new State(StateSpawnWaitingCamBlock));
            _fsm.AddState(new State(StateSpawnWaitingVisibility));
            _fsm.AddState(new State(StateSpawning));
            _fsm.AddState(new State(StatePending));
            _fsm.AddState(new State(StateRoaming));
            _fsm.AddState(new State(StateMoveToStartAction));
            _fsm.AddState(new State(StateIdle));
            _fsm.AddState(new State(StateSeeking));
            _fsm.AddState(new State(StateAttackMelee));
            _fsm.AddState(new State(StateAttackRanged));
            _fsm.AddState(new State(StateHurt));
            _fsm.AddState(new State(StateStagger));
            _fsm.AddState(new State(StateKnockdownFall));
            _fsm.AddState(new State(StateGetUp));
            _fsm.AddState(new State(StateKO));
            _fsm.AddState(new State(StateKOFalling));
            _fsm.AddState(new State(StateGrabReaction));
            _fsm.AddState(new State(StateGrabReactionPushAway));
            _fsm.AddState(new State(StateDiveAttack));
            _fsm.AddState(new State(StateStrafeAttack));
            _fsm.AddState(new State(StateCharge));
            _fsm.AddState(new State(StateBlock));
            _fsm.AddState(new State(StateWaitToTurn));
            _fsm.AddState(new State(StateJumpAttack));
            _fsm.AddState(new State(StateThrown));
            _fsm.AddState(new State(StateWebPulled));
            _fsm.AddState(new State(StateGrabAntic));
            _fsm.AddState(new State(StateGrabDiveAntic));
            _fsm.AddState(new State(StateGrab));
            _fsm.AddState(new State(StateGrabAbort));
            _fsm.AddState(new State(StateThrow));
        }

        public override void Init()
        {
            base.Init();
            AddSpawnSequenceStates();
            _spawnSequencePlayer = SpawnSequencePlayer.Create(this);
            _attackMeleeInstances = new EnemyAttackInstance[MeleeAttacks.Count];
            for (int i = 0; i < _attackMeleeInstances.Length; ++i)
            {
                _attackMeleeInstances[i] = new EnemyAttackInstance();
                MeleeAttacks[i].Setup(this, i, false);
            }
            _attackRangedInstances = new EnemyAttackInstance[RangedAttacks.Count];
            for (int i = 0; i < _attackRangedInstances.Length; ++i)
            {
                _attackRangedInstances[i] = new EnemyAttackInstance();
                RangedAttacks[i].Setup(this, i, true);
            }
        }

        /// <summary>A fresh enemy: its reinforced armor as set up, no target, slot, attack or pending reaction.</summary>
        public override void Reset()
        {
            base.Reset();
            ReinforcedArmorMaxHP = ReinforcedArmorStartMaxHP;
            ReinforcedArmorHP = ReinforcedArmorStartActive ? ReinforcedArmorStartMaxHP : 0;
            ReinforcedArmorRepairTimeLimit = ReinforcedArmorStartRepairTimeLimit;
            ReinforcedArmorRepairTimer = 0f;
            ReinforcedArmorRepairDamageCounter = 0;
            ReleaseCurrentSlot();
            Target = null;
            CurrentEnemyAttack = null;
            CurrentAttackStep = 0;
            _selectedNextAttack = null;
            _attackCooldownTimer = 0f;
            _reactionCooldownTimer = 0f;
            _grudgeHitReceivedCount = 0;
            _grudgeReactionActive = false;
            _isInSpawnSequenceAttack = false;
            foreach (EnemyAttackInstance instance in _attackMeleeInstances)
                instance.Reset();
            foreach (EnemyAttackInstance instance in _attackRangedInstances)
                instance.Reset();
        }

        protected override void TickTimers(float deltaTime)
        {
            base.TickTimers(deltaTime);
            foreach (EnemyAttackInstance instance in _attackMeleeInstances)
                instance.Tick(deltaTime);
            foreach (EnemyAttackInstance instance in _attackRangedInstances)
                instance.Tick(deltaTime);
        }

        /// <summary>
        /// The reaction to a hit that landed on the enemy: a knockdown hit, or one that leaves it
        /// KO, knocks it down (it is KO'd once it lands); any other hit hurts it unless it is armored
        /// or it is a blow of the character that holds it (the hold goes on).
        /// </summary>
        protected override void ProcessAttackResult(Paris.Engine.Damage.AttackResult attackResult, AttackResultProcessType processType = AttackResultProcessType.Victim)
        {
            base.ProcessAttackResult(attackResult, processType);
            if (processType != AttackResultProcessType.Victim || attackResult.Result != Paris.Engine.Damage.AttackResult.Hit || !HasAuthority)
                return;

            if (IsKO || (attackResult.DamageInfo != null && (attackResult.DamageInfo.Reaction & Paris.Engine.Damage.DamageReaction.Knockdown) != 0))
                StartKnockdownFall(attackResult as Paris.Game.Combat.AttackResultEx);
            else if (!IsCurrentlyArmored && (GrabInstigator == null || attackResult.DamageInfo?.Owner != GrabInstigator))
                _fsm.ChangeState((byte)EnemyState.Hurt);
        }

        public override bool StartStagger(Character staggerInstigator = null)
        {
            // Without a stagger animation the enemy can't be staggered, and false tells the caller.
            if (StaggerAnim.IsEmpty)
                return false;

            SetStaggerInstigator(staggerInstigator);
            _fsm.ChangeState((byte)EnemyState.Stagger);
            return true;
        }

        protected virtual void ApplyNormalAttackCooldown()
        {
            _attackCooldownTimer = AttackCooldown.Get(GameInfo.Singleton.DifficultySetting);
        }

        protected virtual void ApplyInitialAttackCooldown()
        {
            _attackCooldownTimer = AttackCooldownInitial.Get(GameInfo.Singleton.DifficultySetting);
        }

        protected virtual void ApplyRandomRoamTimerDuringAttack()
        {
            _roamTimerDuringAttack = RoamingDuringAttackTime.GetRandomFloat();
        }

        /// <summary>Links the enemy to the spawner named by SpawnerHandle.</summary>
        protected void SetupSpawner()
        {
            _spawner = SpawnerHandle?.Target as AnimatedEnemySpawner;
        }

        /// <summary>Attack state ids as EnemyAttackSettings holds them (EnemyAttackStateID.Index, an int).</summary>
        protected bool StartEnemyAttackState(int attackState) => StartEnemyAttackState((byte)attackState);
        protected byte GetStateByEnemyAttackState(int attackState) => GetStateByEnemyAttackState((byte)attackState);

        /// <summary>The enemy can grab when one of its melee attacks starts with an attack that initiates a grab.</summary>
        protected void SetupCanGrab()
        {
            CanGrab = false;
            foreach (EnemyAttackSettings attack in MeleeAttacks)
            {
                foreach (CharacterAttackInfo attackInfo in attack.AttackList)
                {
                    if (attackInfo.AttackID.GetAttack() is EnemyAttackStats enemyAttack && enemyAttack.CanInitiateGrab)
                        CanGrab = true;
                }
            }
        }

        /// <summary>
        /// Ends one attack of the current enemy attack: the next attack of its list starts in the
        /// same attack state, or the enemy goes back to Idle after the last one.
        /// </summary>
        protected virtual void FinishAttack()
        {
            _hasStartedNextAttackDelay = false;
            _hasStartedNextAttackHop = false;
            if (CurrentEnemyAttack != null && CurrentAttackStep + 1 < CurrentEnemyAttack.AttackList.Count)
            {
                CurrentAttackStep++;
                CurrentAttack = CurrentEnemyAttack.AttackList[CurrentAttackStep].AttackID.GetAttack() as MeleeAttackStats;
                if (CurrentAttack != null && StartEnemyAttackState((byte)CurrentEnemyAttack.EnemyAttackState.Index))
                    return;
            }
            _fsm.ChangeState((byte)EnemyState.Idle);
        }

        public override bool IsInStateWebPulled => _fsm.IsInState((byte)EnemyState.WebPulled);

        /// <summary>The attack of the burn detonation and of the death explosion, from the enemy's settings.</summary>
        protected MeleeAttackStats _burnDetonationAttack => BurnDetonationAttackID.GetAttack();

        protected MeleeAttackStats _deathExplosionAttack => DeathExplosionAttack.GetAttack();

        /// <summary>True once a spawn run-in is over.</summary>
        public bool IsDoneRunIn => !_fsmSpawnSequence.IsInState((byte)SpawnSequenceState.RunIn);

        /// <summary>True once a spawn jump or fall has landed.</summary>
        public bool IsDoneJumpFall => !_fsmSpawnSequence.IsInState((byte)SpawnSequenceState.JumpFall) && !_fsmSpawnSequence.IsInState((byte)SpawnSequenceState.Land);

        /// <summary>The camera block whose wave holds this enemy, or null.</summary>
        public CameraBlockTrigger GetCamBlockTrigger()
        {
            if (Scene == null)
                return null;
            foreach (CameraBlockTrigger trigger in Scene.GetGameObjectsOfType<CameraBlockTrigger>())
            {
                if (trigger.WaveContent.Contains(this))
                    return trigger;
            }
            return null;
        }

        private bool _spawnSequenceStatesAdded;

        /// <summary>Registers the spawn sequence states in the order of SpawnSequenceState.</summary>
        private void AddSpawnSequenceStates()
        {
            if (_spawnSequenceStatesAdded)
                return;
            _spawnSequenceStatesAdded = true;
            _fsmSpawnSequence.AddState(new State(SpawnSequenceStateNone));
            _fsmSpawnSequence.AddState(new State(SpawnSequenceStateIdle));
            _fsmSpawnSequence.AddState(new State(SpawnSequenceStateJumpFall));
            _fsmSpawnSequence.AddState(new State(SpawnSequenceStateLand));
            _fsmSpawnSequence.AddState(new State(SpawnSequenceStateRunIn));
            _fsmSpawnSequence.AddState(new State(SpawnSequenceStateFlyIn));
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            _fsmSpawnSequence.Tick(deltaTime);
        }

        protected virtual bool ShouldBeFlying()
        {
            return IsFlyingType;
        }
    }
}
