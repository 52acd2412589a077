using System;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Damage;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Scene;
using Paris.Game.Attacks;

namespace Paris.Game.Actor
{
    /// <summary>
    /// An object an attack throws: it flies from its owner in a direction, hits its targets with
    /// the attack it carries, and dies on a wall, a hit, its time limit or out of the scene, as
    /// its settings say. It can be deflected back, stick to a victim, or spin around a target.
    /// </summary>
    public partial class Projectile : Actor2d
    {
        protected const string CATEGORY_PROJECTILE = "Projectile";

        /// <summary>
        /// The projectile's own FSM states; states of derived projectiles begin after them.
        /// </summary>
        public enum FSMStates
        {
            Idle = 0,
            Dead = 1,
            Stuck = 2
        }

        public enum MoveType
        {
            Straight,
            Homing,
            SpinAroundTarget,
            Dropping
        }

        public enum AutoScrollTypes
        {
            None,
            Follow,
            Ignore
        }

        #region Properties

        public GameObject2d Owner { get; set; }

        public Vector3 ThrowDirection { get; set; }

        public GameObject2d[] ObjectsToIgnore { get; set; }

        public bool WasDeflected { get; set; }

        public bool VerticalFlipped { get; set; }

        /// <summary>A value the spawner attaches to the projectile; it is replicated with its spawn.</summary>
        public int Userdata { get; set; }

        /// <summary>
        /// The object the projectile moves along with (its owner when LinkToOwner is set): each
        /// tick it is moved by how far that object moved, on top of its own flight.
        /// </summary>
        public GameObject2d Link
        {
            get { return _link; }
            set
            {
                _link = value;
                if (_link != null)
                {
                    _linkLastPosition = _link.Position;
                }
            }
        }

        [GameObjectAttributes]
        [Category(CATEGORY_PROJECTILE)]
        public MoveType ProjectileMoveType { get; set; } = MoveType.Straight;

        [GameObjectAttributes]
        [Category(CATEGORY_PROJECTILE)]
        public AutoScrollTypes AutoScrollStartingType { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_PROJECTILE)]
        [Description("Seconds before the projectile dies on its own; 0 for none.")]
        public float TimeLimit { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_PROJECTILE)]
        [Description("Seconds a projectile stays alive off screen before it is destroyed.")]
        public float MinimumTimeBeforeDestroyingOutside { get; set; }

        /// <summary>
        /// Off-screen grace of the current flight; it starts as MinimumTimeBeforeDestroyingOutside
        /// and derived projectiles may lengthen it.
        /// </summary>
        public float MinimumOffScreenTimeBeforeDestroying { get; set; }

        public bool Deflectable { get; set; } = true;
        public bool DeflectableByMelee { get; set; } = true;
        public bool DeflectableByParry { get; set; } = true;
        public bool DieOnDeflect { get; set; }
        public bool DieOnHitTarget { get; set; } = true;
        public bool DieOnHitWall { get; set; } = true;
        public bool DieOnOutsideScene { get; set; } = true;
        public bool DieOnTimeLimit { get; set; } = true;
        public bool CanFlipHorizontal { get; set; } = true;
        public bool CanFlipVertical { get; set; }
        public bool CanCollideWithPlayerProjectiles { get; set; }
        public bool IsProjectileSticky { get; set; }
        public bool LinkToOwner { get; set; }
        public float WaitToExplodeTimeAfterStick { get; set; }

        public float SpinRadiusX { get; set; } = 64f;
        public float SpinRadiusY { get; set; } = 32f;
        public float SpinAngleOffset { get; set; }

        public AnimationID DeathAnimation { get; set; } = new AnimationID();
        public AnimationID PostDeathAnimation { get; set; } = new AnimationID();
        public AnimationID StickToEnemyAnimation { get; set; } = new AnimationID();

        public SoundID SpawnSound { get; set; } = new SoundID();
        public SoundID DeathSound { get; set; } = new SoundID();
        public SoundID HitTargetSound { get; set; } = new SoundID();
        public SoundID HitWallSound { get; set; } = new SoundID();
        public SoundID FlySoundLoop { get; set; } = new SoundID();
        public bool FlySoundLoopPlayWhenNotMoving { get; set; }
        public SoundID ReturnSound { get; set; } = new SoundID();

        /// <summary>
        /// False hides the sprite while the object still ticks (a derived projectile may draw
        /// something of its own instead).
        /// </summary>
        public bool ShouldRenderAnimator { get; set; } = true;

        public bool IsDead => _fsm.IsInState((byte)FSMStates.Dead);

        /// <summary>
        /// The attack the projectile carries.
        /// </summary>
        public ProjectileAttackStats CurrentAttack => _currentAttack;

        protected virtual bool IsInDeflectableState => _fsm.IsInState((byte)FSMStates.Idle);

        public bool CanBeDeflectedByMelee => Deflectable && DeflectableByMelee && !WasDeflected && IsInDeflectableState;

        public bool CanBeDeflectedByParry => Deflectable && DeflectableByParry && !WasDeflected && IsInDeflectableState;

        #endregion

        #region Fields

        protected ProjectileAttackStats _currentAttack;
        protected DamageInfo _currentDamageInfo;
        protected AnimationID _activeAnimation;
        protected Vector3 _spawnPosition;
        protected bool _deathComplete;

        private float _offScreenTimer;
        private bool _thrown;
        private GameObject2d _link;
        private Vector3 _linkLastPosition;
        private GameObject2d _spinTarget;
        private float _spinAngle;
        private Character _stuckTarget;
        private Vector3 _stuckOffset;

        #endregion

        /// <summary>
        /// Takes a projectile of the attack from the pool at the position and throws it from its
        /// owner in the direction, with the attack's own speeds.
        /// </summary>
        public static Projectile Spawn(GameObject2d owner, ProjectileAttackStats attack, Vector3 position, Vector3 direction = default, GameObject2d[] objectsToIgnore = null, int animIndex = 0, bool playSpawnSound = true)
        {
            Projectile projectile = GameObjectPoolManager.Singleton.SpawnObject(attack.ProjectilePath, position) as Projectile;
            if (projectile == null)
            {
                return null;
            }

            projectile.Position = position;
            projectile.Throw(owner, attack, direction, attack.Acceleration, attack.Speed, attack.MaxSpeed, objectsToIgnore, playSpawnSound);
            return projectile;
        }

        /// <summary>
        /// Makes, on a peer without authority, the projectile a player's authority spawned.
        /// </summary>
        public static Projectile PlayerAuthoritativeSpawnFromNetwork(Player owner, ProjectileSpawnedExtraInfo spawnInfo)
        {
            Projectile projectile = Spawn(owner, spawnInfo.Attack, spawnInfo.Position, spawnInfo.Direction, spawnInfo.ObjectsToIgnore);
            if (projectile != null)
            {
                projectile.Id = spawnInfo.Id;
                projectile.Userdata = spawnInfo.Userdata;
            }
            return projectile;
        }

        public static Projectile PlayerAuthoritativeSpawnFromNetwork(Player owner, ProjectileSpawnedExExtraInfo spawnInfo)
        {
            Projectile projectile = GameObjectPoolManager.Singleton.SpawnObject(spawnInfo.Attack.ProjectilePath, spawnInfo.Position) as Projectile;
            if (projectile == null)
            {
                return null;
            }

            projectile.Id = spawnInfo.Id;
            projectile.Userdata = spawnInfo.Userdata;
            projectile.Position = spawnInfo.Position;
            projectile.Throw(owner, spawnInfo.Attack, spawnInfo.Direction, spawnInfo.Acceleration, spawnInfo.Speed, spawnInfo.MaxSpeed, spawnInfo.ObjectsToIgnore);
            return projectile;
        }

        public override void Reset()
        {
            base.Reset();

            Owner = null;
            WasDeflected = false;
            _thrown = false;
            _deathComplete = false;
            _localTimer = 0f;
            _offScreenTimer = 0f;
            _spinTarget = null;
            _stuckTarget = null;
            Link = null;
            Userdata = 0;
            MinimumOffScreenTimeBeforeDestroying = MinimumTimeBeforeDestroyingOutside;
        }

        protected override void AddStates()
        {
            base.AddStates();

            _fsm.AddState(new State(StateIdle));
            _fsm.AddState(new State(StateDead));
            _fsm.AddState(new State(StateStuck));
        }

        /// <summary>
        /// Launches the projectile: the direction is a per-axis factor of the speeds (its signs
        /// give the way), so speed and top speed keep their sign and acceleration is taken as is.
        /// </summary>
        public virtual void Throw(GameObject2d owner, ProjectileAttackStats attack, Vector3 throwDirection, Vector3 acceleration, Vector3 speed, Vector3 maxSpeed, GameObject2d[] objectsToIgnore = null, bool playSpawnSound = true)
        {
            Owner = owner;
            _currentAttack = attack;
            // The damage the projectile's attack boxes deal, made once per throw.
            _currentDamageInfo = attack?.GenerateDamageInfo(this);
            ObjectsToIgnore = objectsToIgnore;
            _spawnPosition = Position;
            _localTimer = 0f;
            _offScreenTimer = 0f;

            ApplyThrowDirection(throwDirection);

            Link = LinkToOwner ? owner : null;

            BodyComponent.Displacement.Speed = speed * throwDirection;
            BodyComponent.Displacement.MaxSpeed = maxSpeed * throwDirection;
            BodyComponent.Displacement.Acceleration = acceleration * ParisMath.Abs(throwDirection);

            if (playSpawnSound)
            {
                AudioManagerBase.Singleton.PlaySound(SpawnSound);
            }

            // A projectile thrown again while flying (a spin released, a shot redirected) keeps
            // its state; only a new throw starts it flying.
            if (!_thrown || !_fsm.IsInState((byte)FSMStates.Idle))
            {
                _fsm.ChangeState((byte)FSMStates.Idle);
            }
            _thrown = true;
        }

        /// <summary>
        /// Takes the direction and faces the sprite along it.
        /// </summary>
        protected virtual void ApplyThrowDirection(Vector3 dir)
        {
            ThrowDirection = dir;

            if (CanFlipHorizontal && dir.X != 0f)
            {
                HorizontalFlipped = dir.X < 0f;
            }
            if (CanFlipVertical && dir.Z != 0f)
            {
                VerticalFlipped = dir.Z < 0f;
            }
        }

        /// <summary>
        /// Moves the projectile at once, without a sweep through what lies between.
        /// </summary>
        public void TeleportTo(Vector3 position)
        {
            Position = position;
        }

        /// <summary>
        /// Sends the projectile back the way it came, now owned by the deflector.
        /// </summary>
        public void Deflect(GameObject2d deflector, bool hasAuthority)
        {
            if (WasDeflected)
            {
                return;
            }

            Owner = deflector;
            ObjectsToIgnore = new GameObject2d[] { deflector };

            if (hasAuthority)
            {
                SendMessage(this, (int)GameNetworkMessageType.ProjectileDeflected, new GameObjectNetworkMessageExtraInfo(deflector), true, true);
            }

            Deflect();
        }

        protected virtual void Deflect()
        {
            WasDeflected = true;

            if (DieOnDeflect)
            {
                Kill();
                return;
            }

            BodyComponent.Displacement.Speed *= -1f;
            BodyComponent.Displacement.MaxSpeed *= -1f;
            ApplyThrowDirection(ThrowDirection * -1f);
        }

        /// <summary>
        /// Ends the projectile: through its death (animation, sound), after which it goes back to
        /// the pool, or at once without it.
        /// </summary>
        public void Kill(bool playDeath = true)
        {
            if (!Active || IsDead)
            {
                return;
            }

            if (playDeath)
                _fsm.ChangeState((byte)FSMStates.Dead);
            else
                Despawn();
        }

        /// <summary>
        /// Takes the projectile out of play at once; it leaves its scene at the end of the tick,
        /// free again in its pool.
        /// </summary>
        public override void Despawn()
        {
            BodyComponent.Displacement.ResetSpeed();
            base.Despawn();
        }

        protected virtual void OnHitWall(bool hasHitGround)
        {
            AudioManagerBase.Singleton.PlaySound(HitWallSound);

            if (DieOnHitWall)
            {
                Kill();
            }
        }

        /// <summary>
        /// The attack the projectile carries reached a target: the owner hears of it, and the
        /// projectile dies when set to.
        /// </summary>
        protected virtual void OnHitTarget(AttackResult attackResult)
        {
            AudioManagerBase.Singleton.PlaySound(HitTargetSound);

            if (Owner != null)
            {
                SendMessage(Owner, (int)GameNetworkMessageType.ProjectileHit, new ProjectileHitExtraInfo(this, attackResult));
            }

            if (DieOnHitTarget && !IsProjectileSticky)
            {
                Kill();
            }
        }

        public override DamageInfo GetAttackBoxDamageInfo(int index)
        {
            return _currentDamageInfo;
        }

        public override void OnAttackOutcome(AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
        {
            base.OnAttackOutcome(attackResult, attackBoxIndex, vulnerabilityBoxIndex);

            OnHitTarget(attackResult);
        }

        /// <summary>
        /// A sticky projectile holds on to its victim and goes off after a while.
        /// </summary>
        public void OnStickToTarget(Character target)
        {
            _stuckTarget = target;
            _stuckOffset = Position - target.Position;
            _fsm.ChangeState((byte)FSMStates.Stuck);
        }

        #region Spin

        public void SetSpinTarget(GameObject2d target)
        {
            _spinTarget = target;
            ProjectileMoveType = MoveType.SpinAroundTarget;
        }

        public void SetSpinStartAngle(float angle)
        {
            _spinAngle = angle;
        }

        public void StopSpin()
        {
            _spinTarget = null;
            ProjectileMoveType = MoveType.Straight;
        }

        /// <summary>
        /// Circles the spin target (or the owner) on an ellipse of the spin radii, at the angular
        /// speed the throw's horizontal speed gives.
        /// </summary>
        protected virtual void MoveSpinAroundTarget(Vector3 lastDirection, float deltaTime)
        {
            GameObject2d center = _spinTarget ?? Owner;
            if (center == null)
            {
                return;
            }

            float radius = Math.Max(1f, Math.Max(SpinRadiusX, SpinRadiusY));
            float angularSpeed = BodyComponent.Displacement.MaxSpeed.Length() / radius;
            _spinAngle += (lastDirection.X < 0f ? -angularSpeed : angularSpeed) * deltaTime;

            float angle = _spinAngle + SpinAngleOffset;
            Vector3 offset = new Vector3((float)Math.Cos(angle) * SpinRadiusX, (float)Math.Sin(angle) * SpinRadiusY, 0f);
            Position = new Vector3(center.Position.X, center.Position.Y, Position.Z) + offset;
        }

        /// <summary>Moves the projectile by how far its linked object moved since the last tick.</summary>
        protected void FollowLink()
        {
            if (_link == null)
            {
                return;
            }

            if (!_link.Active)
            {
                Link = null;
                return;
            }

            Position += _link.Position - _linkLastPosition;
            _linkLastPosition = _link.Position;
        }

        public override void Tick(float deltaTime)
        {
            FollowLink();

            base.Tick(deltaTime);
        }

        #endregion

        #region States

        public virtual void StateIdle(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    if (_activeAnimation != null && !_activeAnimation.IsEmpty)
                    {
                        PlayAnimation(_activeAnimation.ID);
                    }
                    break;

                case StateStep.Update:
                    _localTimer += deltaTime;

                    if (ProjectileMoveType == MoveType.SpinAroundTarget)
                    {
                        BodyComponent.Displacement.ResetSpeed();
                        MoveSpinAroundTarget(ThrowDirection, deltaTime);
                    }
                    else if (BodyComponent.PlayfieldCollision.X != 0 || BodyComponent.PlayfieldCollision.Y != 0)
                    {
                        OnHitWall(false);
                    }

                    if (DieOnTimeLimit && TimeLimit > 0f && _localTimer >= TimeLimit)
                    {
                        Kill();
                        break;
                    }

                    if (DieOnOutsideScene && !IsVisibleOnScreen)
                    {
                        _offScreenTimer += deltaTime;
                        if (_offScreenTimer >= MinimumOffScreenTimeBeforeDestroying)
                        {
                            Despawn();
                        }
                    }
                    else
                    {
                        _offScreenTimer = 0f;
                    }
                    break;
            }
        }

        public virtual void StateDead(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    _deathComplete = false;
                    BodyComponent.Displacement.ResetSpeed();
                    _currentDamageInfo?.NullifyAttack();
                    AudioManagerBase.Singleton.PlaySound(DeathSound);
                    if (!DeathAnimation.IsEmpty)
                    {
                        PlayAnimation(DeathAnimation.ID, false);
                    }
                    else
                    {
                        _deathComplete = true;
                    }
                    break;

                case StateStep.Update:
                    if (!_deathComplete && Animator.Finished)
                    {
                        if (!PostDeathAnimation.IsEmpty && Animator.CurrentAnimationID != PostDeathAnimation.GetAnimID())
                        {
                            PlayAnimation(PostDeathAnimation.ID, false);
                        }
                        else
                        {
                            _deathComplete = true;
                        }
                    }

                    if (_deathComplete)
                    {
                        Despawn();
                    }
                    break;
            }
        }

        protected virtual void StateStuck(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    _localTimer = 0f;
                    BodyComponent.Displacement.ResetSpeed();
                    if (!StickToEnemyAnimation.IsEmpty)
                    {
                        PlayAnimation(StickToEnemyAnimation.ID);
                    }
                    break;

                case StateStep.Update:
                    if (_stuckTarget != null)
                    {
                        Position = _stuckTarget.Position + _stuckOffset;
                    }

                    _localTimer += deltaTime;
                    if (_stuckTarget == null || !_stuckTarget.Active || _localTimer >= WaitToExplodeTimeAfterStick)
                    {
                        Kill();
                    }
                    break;

                case StateStep.Exit:
                    _stuckTarget = null;
                    break;
            }
        }

        #endregion
    }
}
