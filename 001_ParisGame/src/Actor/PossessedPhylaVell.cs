/*
 * A boss actor that adds follow-up attacks, a dodge and a parry counterattack to the base Boss
 * behaviour. When an enraged boss's thrown sword hits a player, ProcessMessage records the victim
 * and arms a delay, and Tick then switches to a state that teleports beside that player and
 * attacks. A direct hit from the cosmic slash arms another delay that leads into an "in"
 * follow-up, a teleport as that state ends, then an "out" follow-up. A cosmic slash that lands
 * without damage, or the end of a parry counterattack, sends the boss into a dodge through
 * FinishAttack, and so does roaming for too long. Timers and most state changes run only on the
 * instance with authority.
 */
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Game.Damage;

namespace Paris.Game.Actor;

public class PossessedPhylaVell : Boss
{
    /// <summary>
    /// Compared against CurrentAttack in OnAttackOutcome to tell whether the attack that just
    /// landed was the cosmic slash.
    /// </summary>
    private readonly AttackID _cosmicSlashAttack = new("PossessedPhylaVellCosmicSlash");
    
    /// <summary>
    /// Resolved into _parryAttackSettings in Init and started from OnAttackParry as the
    /// counterattack.
    /// </summary>
    [GameObjectAttributes]
    [Category(EditorCategory.Boss)]
    [Description("")]
    public EnemyAttackID ParryAttack { get; set; } = new();
    
    [GameObjectAttributes]
    [Category(EditorCategory.Boss)]
    [Description("Attack to trigger after Cosmic Slash (before teleportation)")]
    public AttackID CosmicSlashFollowUpIn { get; set; } = new();
    
    [GameObjectAttributes]
    [Category(EditorCategory.Boss)]
    [Description("Attack to trigger after Cosmic Slash (after teleportation)")]
    public AttackID CosmicSlashFollowUpOut { get; set; } = new();
    
    [GameObjectAttributes]
    [Category(EditorCategory.Boss)]
    [Description("Attack to trigger after Sword Throw")]
    public AttackID SwordThrowFollowUp { get; set; } = new();
    
    /// <summary>
    /// Subtracted from the victim's position, with its sign flipped by facing. For example, a
    /// player at X=500 with the default offset puts the boss at X=400 when facing right, or X=600
    /// when facing left.
    /// </summary>
    [GameObjectAttributes]
    [Category(EditorCategory.Boss)]
    [Description("Position offset from the player to teleport to when Trigerring SwordThrow FollowUp")]
    public Vector3 TeleportOffsetToPlayer { get; set; } = new(100.0f, 0.0f, 0.0f);
    
    [GameObjectAttributes]
    [Category(EditorCategory.Boss)]
    [Description("Time delay before trigerring Sword Throw follow-up")]
    public float FollowUpSwordThrowTriggerDelay { get; set; } = 0.25f;
    
    [GameObjectAttributes]
    [Category(EditorCategory.Boss)]
    [Description("Time delay before trigerring Cosmic Slash follow-up")]
    public float FollowUpCosmicSlashTriggerDelay { get; set; } = 0.25f;
    
    [GameObjectAttributes]
    [Category(EditorCategory.Animation)]
    [Description("The animation used when boss needs to reposition itself.")]
    public AnimationID DodgeAnim { get; set; } = new("Dodge");
    
    [GameObjectAttributes]
    [Category(EditorCategory.Animation)]
    [Description("Amount of time in roam before doing a Dodge")]
    public float RoamDodgeTimer { get; set; } = 3.0f;
    
    /// <summary>
    /// A parry counts as successful only while the block animation is the one playing.
    /// </summary>
    protected override bool IsSuccessfulParry => Animator.CurrentAnimationID == BlockAnim.GetAnimID();
    
    /// <summary>
    /// The most recent projectile this boss shot. Only a hit message for this exact projectile
    /// starts the sword follow-up, and it is cleared once that hit is handled.
    /// </summary>
    private SwordProjectile _swordProjectile;
    /// <summary>
    /// Victim shared by both follow-up chains. The follow-up states set it back to null once they
    /// have used it for the teleport.
    /// </summary>
    private Player _playerOnTargerHit;
    private float _roamingTimer;
    private float _followUpSwordThrowTimer;
    private float _followUpCosmicSlashTimer;
    /// <summary>
    /// These flags mark a pending follow-up. The timers alone can't, because they also sit at zero
    /// when nothing is pending.
    /// </summary>
    private bool _isInSwordThrowFollowUpDelay;
    private bool _isInCosmicSlashFollowUpDelay;
    private EnemyAttackSettings _parryAttackSettings;
    /// <summary>
    /// Set when a parry counterattack starts. It blocks the cosmic slash follow-up and forces a
    /// dodge when that attack finishes.
    /// </summary>
    private bool _isInParry;
    private bool _shouldLaunchDodge;

    /// <summary>The enemy states under the name this file uses for them.</summary>
    protected enum CharacterState
    {
        Idle = EnemyState.Idle
    }

    /// <summary>
    /// The values continue from 34, so FollowUpSwordThrow through Dodge are 34 to 37 and
    /// Count/Custom is 38. AddStates registers the four handlers in that same order.
    /// </summary>
    protected enum PossessedPhylaVellState
    {
        FollowUpSwordThrow = 34,
        FollowUpInCosmicSlash,
        FollowUpOutCosmicSlash,
        Dodge,
        Count,
        Custom = Count
    }
	
    public override void Init()
    {
        base.Init();
        
        DodgeAnim.Source = Animator;
        ParryAttack.Source = this;

        // In editor mode the settings are not resolved, so _parryAttackSettings stays null there.
        if (!GameContextManager.Singleton.EditorMode)
        {
            _parryAttackSettings = ParryAttack.GetAttack();
        }
    }
    
    public override void Reset()
    {
        // All fight state is cleared before the base reset, so a pending follow-up or dodge does
        // not carry over.
        _swordProjectile = null;
        _playerOnTargerHit = null;
        _roamingTimer = 0.0f;
        _followUpSwordThrowTimer = 0.0f;
        _followUpCosmicSlashTimer = 0.0f;
        _isInSwordThrowFollowUpDelay = false;
        _isInCosmicSlashFollowUpDelay = false;
        _isInParry = false;
        _shouldLaunchDodge = false;

        base.Reset();
    }
    
    protected override void AddStates()
    {
        base.AddStates();
        
        _fsm.AddState(new State(StateFollowUpSwordThrow));
        _fsm.AddState(new State(StateFollowUpInCosmicSlash));
        _fsm.AddState(new State(StateFollowUpOutCosmicSlash));
        _fsm.AddState(new State(StateDodge));
    }
    
    protected override void AddMessageLinks()
    {
        base.AddMessageLinks();
        
        // Subscribes to projectile hits so that ProcessMessage can see the sword landing.
        LinkMessage((int)ProjectileMessageType.ProjectileHit);
    }
    
    public override void Tick(float deltaTime)
    {
        // Both countdowns run before base.Tick, so a follow-up state change is made before the
        // base update for this frame.
        if(HasAuthority)
        {
            if (_followUpSwordThrowTimer > 0)
            {
                _followUpSwordThrowTimer -= deltaTime;
            }

            // The sword follow-up also needs a recorded victim, because its state teleports at
            // Start with no null check. With the default 0.25 s delay at about 60 ticks per
            // second, this fires after roughly 15 ticks.
            if (_playerOnTargerHit != null && _isInSwordThrowFollowUpDelay && _followUpSwordThrowTimer <= 0)
            {
                _followUpSwordThrowTimer = 0;
                _isInSwordThrowFollowUpDelay = false;
                _fsm.ChangeState((byte)PossessedPhylaVellState.FollowUpSwordThrow);
            }
            
            if (_followUpCosmicSlashTimer > 0)
            {
                _followUpCosmicSlashTimer -= deltaTime;
            }

            // No victim check is made here; the teleport in StateFollowUpInCosmicSlash's End step
            // guards against null instead.
            if (_isInCosmicSlashFollowUpDelay && _followUpCosmicSlashTimer <= 0)
            {
                _followUpCosmicSlashTimer = 0;
                _isInCosmicSlashFollowUpDelay = false;
                _fsm.ChangeState((byte)PossessedPhylaVellState.FollowUpInCosmicSlash);
            }
        }
        
        base.Tick(deltaTime);
    }
    
    protected override Projectile ShootProjectileAttack(ProjectileSpawnInfo projectileSpawnInfo)
    {
        Projectile projectileAttack = base.ShootProjectileAttack(projectileSpawnInfo);
        // Every projectile shot is cast to SwordProjectile and remembered for the hit check in
        // ProcessMessage.
        _swordProjectile = (SwordProjectile)projectileAttack;
        return projectileAttack;
    }
    
    public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
    {
        base.ProcessMessage(sender, messageType, param);
        
        if (messageType == (int)ProjectileMessageType.ProjectileHit)
        {
            // Only an enraged boss on the authority side reacts, and only to the remembered sword;
            // hits from any other projectile are ignored.
            if (HasAuthority && IsEnraged && _swordProjectile != null && 
                ((ProjectileHitExtraInfo)param).Projectile == _swordProjectile)
            {
                _playerOnTargerHit = (Player)((ProjectileHitExtraInfo)param).Result.Victim;
                _swordProjectile = null;
                _followUpSwordThrowTimer = FollowUpSwordThrowTriggerDelay;
                _isInSwordThrowFollowUpDelay = true;
            }
        }
    }
    
    public override void OnAttackOutcome(AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
    {
        base.OnAttackOutcome(attackResult, attackBoxIndex, vulnerabilityBoxIndex);

        if (attackResult is not null && attackResult.Victim is not null)
        {
            if (attackResult.Result == AttackResult.Outcome.DirectHit)
            {
                // A direct cosmic slash hit arms the follow-up only when it is not part of a parry
                // counterattack.
                if (HasAuthority && CurrentAttack == _cosmicSlashAttack.GetAttack<MeleeAttackStats>() && !_isInParry)
                {
                    _playerOnTargerHit = (Player)attackResult.Victim;
                    _followUpCosmicSlashTimer = FollowUpCosmicSlashTriggerDelay;
                    _isInCosmicSlashFollowUpDelay = true;
                }
            }
            else
            {
                // Any other outcome of the cosmic slash that did no damage asks for a dodge, which
                // FinishAttack then carries out.
                if (!attackResult.DidDamage && CurrentAttack == _cosmicSlashAttack.GetAttack<MeleeAttackStats>())
                {
                    _shouldLaunchDodge = true;
                }
            }
        }
    }
    
    protected override void FinishAttack()
    {
        if (HasAuthority)
        {
            // If the state already changed this frame, for example to a follow-up, nothing is done
            // here, base.FinishAttack included. The dodge is requested after the base finish, and
            // both flags are cleared so it happens once.
            if (_fsm.HasChanged == false)
            {
                base.FinishAttack();

                if (_isInParry || _shouldLaunchDodge)
                {
                    _fsm.ChangeState((byte)PossessedPhylaVellState.Dodge);
                    _shouldLaunchDodge = false;
                    _isInParry = false;
                }
            }
        }
    }

    public override void OnAttackParry(DamageInfoEx attackInfo, AttackResult attackResult)
    {
        base.OnAttackParry(attackInfo, attackResult);
        
        // The counterattack starts right away. The flag set next makes FinishAttack dodge once
        // this attack ends.
        StartEnemyAttack(_parryAttackSettings);
        _isInParry = true;
    }

    protected override void StateRoaming(StateStep stateStep, float deltaTime)
    {
        base.StateRoaming(stateStep, deltaTime);

        switch (stateStep)
        {
            case StateStep.Start:
                // The timer restarts on each entry to roaming. After RoamDodgeTimer seconds in a
                // row (3 by default), the boss dodges.
                _roamingTimer = 0.0f;
                break;
            case StateStep.Update:
                _roamingTimer += deltaTime;
                if (_roamingTimer >= RoamDodgeTimer)
                {
                    _fsm.ChangeState((byte)PossessedPhylaVellState.Dodge);   
                }
                break;
        }
    }
    
    public override void StateDiveAttack(StateStep stateStep, float deltaTime)
    {
        switch (stateStep)
        {
            case StateStep.Start:
                IsFlying = false;
                _diveAttackStartPos = Position;
                break;
            case StateStep.Update:
                // The recovery starts once the boss is on the ground, or once it is rising again
                // at or above the height where the dive began.
                if (IsOnGround || (BodyComponent.Displacement.Speed.Z > 0 && Position.Z >= _diveAttackStartPos.Z))
                {
                    if (CurrentAttackPhase == AttackPhase.Contact)
                    {
                        CurrentAttackPhase = AttackPhase.Recovery;
                        PlayAnimation(CurrentAttack.AnimNormal.AnimRecovery.ID);
                            
                        //Stop all movement
                        BodyComponent.Displacement.Speed = Vector3.Zero;
                        // Horizontal movement is zeroed and only gravity is kept on the Z axis.
                        BodyComponent.Displacement.MaxSpeed = ParisMath.WithZ(Vector3.Zero, GravityMaxSpeed);
                        BodyComponent.Displacement.Acceleration = ParisMath.WithZ(Vector3.Zero, GravityAcceleration);
                        break;
                    }
                }
                
                // An attack that completes without a state change counts as not interrupted and is
                // finished here.
                if(_fsm.HasChanged == false && UpdateAttack(deltaTime))
                {
                    //Not interrupted, we set this flag for Heavy-stomp
                    _wasStateInterrupted = false;
                    FinishAttack();
                    return;
                }
                break;
            case StateStep.End:
                IsFlying = false;
                break;
        }

        BaseStateAttack(stateStep, deltaTime);
    }

    public override void StateJumpAttack(StateStep stateStep, float deltaTime)
    {
        switch (stateStep)
        {
            case StateStep.Start:
                IsFlying = false;
                break;
            case StateStep.Update:
                // During recovery the boss is marked as flying. Within one unit of the flight
                // floor while falling, it switches from the loop animation to the land animation,
                // then goes idle once that animation finishes.
                if (CurrentAttackPhase == AttackPhase.Recovery)
                {
                    if (IsFlying == false)
                    {
                        IsFlying = true;
                    }
                    
                    if (Position.Z - FlightFloorOffset <= 1.0f && GoingTowardsTheFloor)
                    {
                        if (Animator.CurrentAnimationName == CurrentAttack.AnimNormal.AnimLoop.ID)
                        {
                            PlayAnimation(LandAnim.ID);
                            BodyComponent.Displacement.ResetSpeed();
                        }
                        else if(Animator.Finished)
                        {
                            _fsm.ChangeState((byte)CharacterState.Idle);
                        }
                    }
                }
                break;
            case StateStep.End:
                break;
        }

        BaseStateAttack(stateStep, deltaTime);
    }
    
    /// <summary>
    /// Plays the "in" attack until its animation finishes, then moves on to the "out" follow-up.
    /// </summary>
    protected void StateFollowUpInCosmicSlash(StateStep stateStep, float deltaTime)
    {
        switch (stateStep)
        {
            case StateStep.Start:
                CurrentAttack = CosmicSlashFollowUpIn.GetAttack<MeleeAttackStats>();
                PlayAnimation(CurrentAttack.AnimNormal.AnimStart.ID);
                break;
            case StateStep.Update:
                if (Animator.Finished)
                {
                    _fsm.ChangeState((byte)PossessedPhylaVellState.FollowUpOutCosmicSlash);
                }
                break;
            case StateStep.End:
                if (HasAuthority && _playerOnTargerHit != null)
                {
                    // The teleport happens as this state ends, so the boss reappears beside the
                    // player just as the "out" attack begins.
                    Position = _playerOnTargerHit.Position - TeleportOffsetToPlayer * (IsFacingRight ? 1 : -1);
                }
                _playerOnTargerHit = null;
                // Returning here skips BaseStateAttack for the End step of this state.
                return;
        }

        BaseStateAttack(stateStep, deltaTime);
    }
    
    /// <summary>
    /// Only selects the "out" attack and plays its start animation; BaseStateAttack drives the
    /// rest.
    /// </summary>
    protected void StateFollowUpOutCosmicSlash(StateStep stateStep, float deltaTime)
    {
        switch (stateStep)
        {
            case StateStep.Start:
                CurrentAttack = CosmicSlashFollowUpOut.GetAttack<MeleeAttackStats>();
                PlayAnimation(CurrentAttack.AnimNormal.AnimStart.ID);
                break;
            case StateStep.Update:
                break;
            case StateStep.End:
                break;
        }

        BaseStateAttack(stateStep, deltaTime);
    }
    
    /// <summary>
    /// Teleports next to the recorded victim at Start. Tick switches into this state only when that
    /// victim is set.
    /// </summary>
    protected void StateFollowUpSwordThrow(StateStep stateStep, float deltaTime)
    {
        switch (stateStep)
        {
            case StateStep.Start:
                CurrentAttack = SwordThrowFollowUp.GetAttack<MeleeAttackStats>();
                PlayAnimation(CurrentAttack.AnimNormal.AnimStart.ID);
                
                if (HasAuthority)
                {
                    Position = _playerOnTargerHit.Position - TeleportOffsetToPlayer * (IsFacingRight ? 1 : -1);
                }
                _playerOnTargerHit = null;
                break;
            case StateStep.Update:
                break;
            case StateStep.End:
                break;
        }

        BaseStateAttack(stateStep, deltaTime);
    }
    
    /// <summary>
    /// Dodges against HorizontalValue: a value of 1 gives a horizontal max speed of -DodgeSpeed.
    /// When flying, Z gets no gravity; otherwise gravity stays on. Idle follows once the dodge
    /// animation finishes, and this state never calls BaseStateAttack.
    /// </summary>
    protected void StateDodge(StateStep stateStep, float deltaTime)
    {
        switch (stateStep)
        {
            case StateStep.Start:
                if (HasAuthority)
                {
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    if (IsFlying)
                    {
                        BodyComponent.Displacement.Acceleration = new Vector3(GameSettings.Singleton.DodgeAcceleration, 0, 0.0f);
                        BodyComponent.Displacement.MaxSpeed = new Vector3(GameSettings.Singleton.DodgeSpeed * -HorizontalValue, 0, 0.0f);
                    }
                    else
                    {
                        BodyComponent.Displacement.Acceleration = new Vector3(GameSettings.Singleton.DodgeAcceleration, 0, GravityAcceleration);
                        BodyComponent.Displacement.MaxSpeed = new Vector3(GameSettings.Singleton.DodgeSpeed * -HorizontalValue, 0, GravityMaxSpeed);
                    }
                }
                
                PlayAnimation(DodgeAnim.ID);
                break;
            case StateStep.Update:
                if (Animator.Finished)
                {
                    _fsm.ChangeState((byte)CharacterState.Idle);
                }
                break;
        }
    }
}
