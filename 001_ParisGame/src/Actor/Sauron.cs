/*
 * Runs a boss enemy that fights partly in the air. It adds three attack states to the base boss
 * state machine: a flight off screen that lands on the far side, a swoop that skims the ground,
 * and an off-screen flight that triggers summons. It also adds a timed grab that drains energy,
 * and a targeting rule that locks onto one qualifying player while enraged. Init binds the
 * animations and AddStates registers the new states, whose numbers continue the base enums so that
 * chosen attacks map onto them. The attack states share _localTimer and CurrentAttackPhase to step
 * through Startup, Active and Recovery. Only the random choice between landing and hovering is
 * made by the authority and sent through the packet methods.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Combat;
using Paris.Engine.Damage;
using Paris.Engine.Effects;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Physic;
using Paris.Engine.Scene;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Game.System;
using Paris.Game.System.Attacks;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Paris.Game.Actor
{
    public class Sauron : Boss
    {
        /// <summary>
        /// Category name shared by every setting below, so the property grid lists them together in
        /// one group.
        /// </summary>
        protected const string CATEGORY_BOSS_SAURON = "Boss - Sauron";

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public AnimationID HitstunFlyAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON), Description("Offset on X from where Sauron should start LifeAbsorptionAttack based on the Player's position")]
        public int LifeAbsorptionStartOffsetX { get; set; } = 300;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public AttackID GrabAttack { get; set; } = new AttackID();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public float GrabDuration { get; set; } = 3.0f;

        /// <summary>
        /// Energy taken from the grabbed player each time the grab drain fires during StateGrab.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public int GrabFocusAbsorptionAmount { get; set; } = 5;

        /// <summary>
        /// Seconds between grab drains, since it reloads _grabStealthTimer. The first drain still
        /// happens on the first grab update because that timer starts at zero.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public float GrabFocusAbsorptionCooldown { get; set; } = 1.0f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public AnimationID GrabFocusAbsorptionAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        [ActorPath("FX", typeof(FX))]
        [Description("FX path to show fly target position on the ground")]
        public string FlyTargetFX { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public AttackID LifeAbsorptionAttack { get; set; } = new AttackID();

        /// <summary>
        /// Energy taken from a player on each TalonTrail hit, and on each hit while enraged other
        /// than the life absorption attack.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public int EnrageFocusLeechAmount { get; set; } = 5;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public AttackID FlyToPositionAttack { get; set; } = new AttackID();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public AnimationID FlyUpStartAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public AnimationID FlyUpStartFlyingAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public AnimationID FlyUpAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public AnimationID FlyDownAnim { get; set; } = new AnimationID();

        /// <summary>
        /// Used as both speed and max speed on Z by StartFlyUp and StartFlyDown, positive going up
        /// and negated going down.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public float FlyVerticalSpeed { get; set; } = 800;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON), Description("Duration in seconds before Sauron does fly down")]
        public float FlyOutOfScreenDelay { get; set; } = 1.5f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON), Description("Duration in seconds to wait after the fly down impact")]
        public float FlyEndWait { get; set; } = 0.1f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON), Description("Duration in seconds to wait before being able to fly again")]
        public float FlyCooldown { get; set; } = 1.5f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON), Description("Impact Projectile triggered on flying down to the ground")]
        public DerivedAttackID<ProjectileAttackStats> FlyToPositionAirImpact { get; set; } = new DerivedAttackID<ProjectileAttackStats>();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public AttackID TalonTrailAttack { get; set; } = new AttackID();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public AnimationID TalonTrailAscendAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public AnimationID TalonTrailDescendAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON), Description("X Position offset for which to check if Sauron collides with the screen edge before selecting TalonTrail")]
        public int TalonTrailScreenDetectionOffsetX { get; set; } = 100;

        /// <summary>
        /// Seconds the boss stays hidden during SavageLands before it starts to fly down again.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON)]
        public float SavageLandsOffscreenTime { get; set; } = 3.5f;

        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_SAURON), Description("Sound to Trigger on SavageLands Dinosaurs spawn")]
        public SoundID SavageLandsSound { get; set; } = new SoundID("IGC/Lvl04/DinoStampedeRumble");

        /// <summary>
        /// Ground point where FlyToPosition comes down: the far left or far right attack position,
        /// with the Y the boss had at state start.
        /// </summary>
        private Vector2 _flyTargetPosition;
        /// <summary>
        /// Marker spawned at _flyTargetPosition while the boss is off screen. It is despawned when
        /// the descent begins.
        /// </summary>
        private FX _flyDownFx;
        /// <summary>
        /// Flying flag saved at takeoff. SavageLands puts it back on exit.
        /// </summary>
        private bool _wasFlying;
        /// <summary>
        /// True means FlyToPosition ends by landing and spawning the impact. False means it hovers
        /// at the flight floor offset and chains another attack.
        /// </summary>
        private bool _flyDownOnGround = true;
        /// <summary>
        /// Countdown to the next energy drain during a grab. At zero or below it reloads from
        /// GrabFocusAbsorptionCooldown and drains.
        /// </summary>
        private float _grabStealthTimer;
        /// <summary>
        /// The single player found by CheckForMutantPlayer, preferred as target while enraged. It
        /// is null when no such player exists or when two or more qualify.
        /// </summary>
        private Player MutantPlayer;
        /// <summary>
        /// Set when the authority picks _flyDownOnGround. It keeps ShouldUpdateNetwork true until
        /// WritePacketInternal has sent the choice once.
        /// </summary>
        private bool _replicateFlyDown;

        /// <summary>
        /// Blocking needs the base rules and contact with the ground, so the boss cannot block
        /// while airborne.
        /// </summary>
        public override bool CanBlock
        {
            get
            {
                return base.CanBlock && IsOnGround;
            }
        }

        public override bool CanUpdateSummons
        {
            // managed by summon state
            get { return false; }
        }

        /// <summary>
        /// Forces a network update while a landing choice is waiting to be sent, even when the base
        /// would not send one.
        /// </summary>
        public override bool ShouldUpdateNetwork
        {
            get
            {
                return base.ShouldUpdateNetwork || _replicateFlyDown;
            }
        }

        /// <summary>
        /// Gives each of this class's animation IDs the actor's animator as its source before the
        /// base init runs.
        /// </summary>
        public override void Init()
        {
            HitstunFlyAnim.Source = Animator;
            FlyUpStartAnim.Source = Animator;
            FlyUpStartFlyingAnim.Source = Animator;
            FlyUpAnim.Source = Animator;
            FlyDownAnim.Source = Animator;
            GrabFocusAbsorptionAnim.Source = Animator;
            TalonTrailAscendAnim.Source = Animator;
            TalonTrailDescendAnim.Source = Animator;
            base.Init();
        }

        /// <summary>
        /// Clears fight state so that a pooled or restarted boss begins with no fly target, no grab
        /// timer and no preferred player.
        /// </summary>
        public override void Reset()
        {
            _flyTargetPosition = new Vector2();
            _wasFlying = false;
            _grabStealthTimer = 0.0f;
            MutantPlayer = null;
            _replicateFlyDown = false;
            base.Reset();
        }

        /// <summary>
        /// The three states are added after the base states, in the order SauronState lists them.
        /// </summary>
        protected override void AddStates()
        {
            base.AddStates();
            _fsm.AddState(new State(StateFlyToPosition));
            _fsm.AddState(new State(StateTalonTrail));
            _fsm.AddState(new State(StateSavageLands));
        }

        /// <summary>
        /// The flag is always written first so the reader knows whether a landing choice follows.
        /// After one send it is cleared, so later packets carry only the false flag.
        /// </summary>
        protected override void WritePacketInternal(BinaryWriter packetWriter, bool forGameSync)
        {
            // so far all datas in Sauron Update should be pretty much deterministic
            // except for the select of the target position, so we need to replicate that part
            packetWriter.Write(_replicateFlyDown);
            if (_replicateFlyDown)
            {
                packetWriter.Write(_flyDownOnGround);
                _replicateFlyDown = false;
            }
            base.WritePacketInternal(packetWriter, forGameSync);
        }

        /// <summary>
        /// Reads in the same order the writer uses, before the base data. A true flag is followed
        /// by the landing choice, which then drives the Recovery branch of StateFlyToPosition on
        /// this peer.
        /// </summary>
        protected override void ReadPacketInternal(BinaryReader packetReader, bool forGameSync)
        {
            if (packetReader.ReadBoolean())
            {
                _flyDownOnGround = packetReader.ReadBoolean();
            }
            base.ReadPacketInternal(packetReader, forGameSync);
        }

        /// <summary>
        /// The three added states count as attacks, so the base treats them like its own attack
        /// states.
        /// </summary>
        protected override bool IsStateAttackState(EnemyState state)
        {
            if (state == (EnemyState)SauronState.TalonTrail ||
                state == (EnemyState)SauronState.SavageLands ||
                state == (EnemyState)SauronState.FlyToPosition)
            {
                return true;
            }
            return base.IsStateAttackState(state);
        }

        /// <summary>
        /// Adds the names from SauronAttackState to the base list so the extra attacks can be
        /// chosen by name.
        /// </summary>
        public override List<string> GetAttackStateNames()
        {
            var result = base.GetAttackStateNames();

            GetAttackStateNamesAddStates(result, typeof(SauronAttackState));

            return result;
        }

        /// <summary>
        /// These values continue the base attack state numbers and map one to one onto SauronState.
        /// </summary>
        /// <summary>The attack state under the name this file uses: the life absorption is the enemy's grab attack.</summary>
        protected new enum EnemyAttackState
        {
            LifeAbsorption = Enemy.EnemyAttackState.GrabAttack,
        }

        protected enum SauronAttackState
        {
            /// <summary>
            /// The attack numbers run 9, 10 and 11, and the matching SauronState entries run 34, 35
            /// and 36.
            /// </summary>
            FlyToPosition = 9,
            TalonTrail,
            SavageLands,
        }

        protected enum SauronState
        {
            /// <summary>
            /// Count ends up at 37, and Custom equals it, leaving room for further states after
            /// these three.
            /// </summary>
            FlyToPosition = 34,
            TalonTrail,
            SavageLands,
            Count,
            Custom = Count,
        }

        /// <summary>
        /// Turns a chosen attack number into an FSM state. For example, 10 (TalonTrail) returns 35,
        /// and numbers outside the three fall through to the base mapping.
        /// </summary>
        protected override byte GetStateByEnemyAttackState(byte state)
        {
            switch ((SauronAttackState)state)
            {
                case SauronAttackState.TalonTrail:
                    return (byte)SauronState.TalonTrail;
                case SauronAttackState.SavageLands:
                    return (byte)SauronState.SavageLands;
                case SauronAttackState.FlyToPosition:
                    return (byte)SauronState.FlyToPosition;
                default:
                    return base.GetStateByEnemyAttackState(state);
            }
        }

        /// <summary>
        /// Only adjusts the animation when one of the two idle animations is playing, so attack or
        /// hit animations are never overridden here.
        /// </summary>
        protected override void TickIdleMovement(float deltaTime)
        {
            base.TickIdleMovement(deltaTime);

            if (Animator.CurrentAnimationID != IdleAnimFlying.GetAnimID() &&
                Animator.CurrentAnimationID != IdleAnim.GetAnimID())
            {
                return;
            }

            // Airborne with the ground idle playing switches to the flying idle. Grounded with the
            // flying idle plays the landing animation instead of jumping straight to the ground
            // idle.
            if (IsFlying && Animator.CurrentAnimationID != IdleAnimFlying.GetAnimID())
            {
                PlayAnimation(IdleAnimFlying.ID, false);
            }
            else if (!IsFlying && IsOnGround && Animator.CurrentAnimationID == IdleAnimFlying.GetAnimID())
            {
                PlayAnimation(LandAnim.ID, false);
            }
            else if (!IsFlying && IsOnGround && Animator.CurrentAnimationID != IdleAnim.GetAnimID())
            {
                PlayAnimation(IdleAnim.ID, false);
            }
        }

        /// <summary>
        /// Sends the body straight up at FlyVerticalSpeed, with gravity as acceleration. It also
        /// stops the playfield's passive scroll from moving the boss while it takes off.
        /// </summary>
        public void StartFlyUp()
        {
            BodyComponent.Displacement.Speed = new Vector3(0, 0, FlyVerticalSpeed);
            BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, FlyVerticalSpeed);
            BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);

            BodyComponent.IsAffectedByPlayfieldPassiveSpeed = false;
        }

        /// <summary>
        /// Moves the boss instantly over the target on X and Y while keeping its height, then
        /// drives it downward at FlyVerticalSpeed.
        /// </summary>
        public void StartFlyDown(Vector2 targetPosition)
        {
            Position = new Vector3(targetPosition.X, targetPosition.Y, Position.Z);

            BodyComponent.Displacement.Speed = new Vector3(0, 0, -FlyVerticalSpeed);
            BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, -FlyVerticalSpeed);
            BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);

            BodyComponent.IsAffectedByPlayfieldPassiveSpeed = false;
        }

        /// <summary>
        /// For life absorption, picks a start spot on the boss's own side of the target, offset by
        /// LifeAbsorptionStartOffsetX and kept within the attack area. Example: target at X 500
        /// with the boss at 800 gives 500 + 300 = 800, unless that exceeds the top right attack X.
        /// </summary>
        protected override Vector2? GetMoveToStartActionDestination(byte state)
        {
            if (state == (byte)EnemyAttackState.LifeAbsorption)
            {
                float Xfinale = 0.0f;
                float PlayerPos = Target.Position2D.X;
                if (PlayerPos < Position2D.X)
                {
                    Xfinale = PlayerPos + LifeAbsorptionStartOffsetX;
                    if (Xfinale > AttackPositionTopRight.X)
                    {
                        Xfinale = AttackPositionTopRight.X;
                    }
                }
                else
                {
                    // Target on the right side or level with the boss: aim at target X minus the
                    // offset, held no lower than the top left attack X. Y is unchanged.
                    Xfinale = PlayerPos - LifeAbsorptionStartOffsetX;
                    if (Xfinale < AttackPositionTopLeft.X)
                    {
                        Xfinale = AttackPositionTopLeft.X;
                    }
                }
                return Position2D.WithX(Xfinale);
            }
            return base.GetMoveToStartActionDestination(state);
        }

        /// <summary>
        /// Vetoes some attack choices before the base weighs them. The check uses only the first
        /// entry of the setting's attack list, which must not be empty because First throws on an
        /// empty sequence.
        /// </summary>
        public override bool TryGetAttackChoiceModifiers(EnemyAttackSettings setting, out int chanceModifier)
        {
            chanceModifier = 0;

            if (setting.AttackList.First().AttackID.ID == TalonTrailAttack.ID)
            {
                if (!CheckTalonTrail())
                {
                    // if any of the selected action is TalonTrail and if the sprite is not on screen 
                    // then we cancel this action
                    return false;
                }
            }
            else if (setting.AttackList.First().AttackID.ID == FlyToPositionAttack.ID)
            {
                // A non-zero Z speed means the boss is already rising or falling, so a new flight
                // cannot be stacked on top of it.
                if (BodyComponent.Displacement.Speed.Z != 0)
                {
                    // if any of the selected action is to fly to a position then it can only happen
                    // when the sprite is not already moving on Z
                    return false;
                }
            }

            return base.TryGetAttackChoiceModifiers(setting, out chanceModifier);
        }

        /// <summary>
        /// Projects a point TalonTrailScreenDetectionOffsetX ahead in the facing direction and
        /// accepts the swoop only if that point lies inside the camera's screen zone. Example:
        /// facing left at X 400 tests X 300.
        /// </summary>
        public bool CheckTalonTrail()
        {
            var playerCamera = (GameCamera2d)Scene2d.Active.CurrentCamera;
            var camZone = playerCamera.GetScreenZone();
            var sauronPosition = this.Position2D;
            sauronPosition.X += (this.IsFacingRight ? 1 : -1) * TalonTrailScreenDetectionOffsetX;

            if (!ParisMath.Contains(camZone, sauronPosition))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Energy leech applies only when the victim is a player. TalonTrail hits always leech, and
        /// while enraged every other attack leeches too, except life absorption.
        /// </summary>
        public override void OnAttackOutcome(AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
        {
            var player = attackResult.Victim as Player;

            if (player != null)
            {
                if (CurrentAttack == TalonTrailAttack.GetAttack())
                {
                    player.TryConsumeEnergy(EnrageFocusLeechAmount);
                }
                else if (IsEnraged && CurrentAttack != LifeAbsorptionAttack.GetAttack())
                {
                    player.TryConsumeEnergy(EnrageFocusLeechAmount);
                    // A leeching hit is also where a dead preferred player is dropped, so the boss
                    // picks a new target right away.
                    if (MutantPlayer != null)
                    {
                        if (MutantPlayer.IsDead)
                        {
                            MutantPlayer = null;
                            base.UpdateTarget();
                        }
                    }
                }
            }

            base.OnAttackOutcome(attackResult, attackBoxIndex, vulnerabilityBoxIndex);
        }

        /// <summary>
        /// Uses the same condition as the leech in OnAttackOutcome, so callers can tell whether the
        /// current attack drains energy.
        /// </summary>
        public bool DidLeech()
        {
            return (IsEnraged && CurrentAttack != LifeAbsorptionAttack.GetAttack()) || CurrentAttack == TalonTrailAttack.GetAttack();
        }

        /// <summary>
        /// Scans every player in the scene for one of three internal hero names. It returns true
        /// only when exactly one player matches. A second match clears MutantPlayer and returns
        /// false at once.
        /// </summary>
        protected bool CheckForMutantPlayer()
        {
            var Players = new List<Player>();
            Scene?.GetGameObjectsOfType<Player>().ForEach(x => { Players.Add((Player)x); });
            MutantPlayer = null;
            foreach (Player p in Players)
            {
                if (p != null && p.CurrentHeroInfo != null && p.CurrentHeroInfo.CharacterInfo != null)
                {
                    var name = p.CurrentHeroInfo.CharacterInfo.InternalName;
                    if (name == "Storm" || name == "Phoenix" || name == "Wolverine")
                    {
                        if (MutantPlayer != null)
                        {
                            MutantPlayer = null;
                            return false;
                        }
                        MutantPlayer = p;
                    }
                }
            }
            if (MutantPlayer == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps a valid target but steers it toward the preferred player while enraged. The base
        /// picks a new target when the current one is gone, or when the preferred player has died
        /// or become inactive.
        /// </summary>
        public override void UpdateTarget()
        {
            // if we have a valid target
            if (Target != null && Target.Active && !Target.IsDead)
            {
                // if we don't a valid mutant player target
                if (MutantPlayer != null && MutantPlayer.IsDead)
                {
                    MutantPlayer = null;
                    // we should acquire new target
                    base.UpdateTarget();
                }

                // if we can target a valid mutant player
                if (IsEnraged && Target != MutantPlayer && MutantPlayer != null && MutantPlayer.Active)
                {
                    base.SetTarget(MutantPlayer);
                }

                if (IsEnraged && MutantPlayer != null && !MutantPlayer.Active)
                {
                    // we should acquire new target
                    base.UpdateTarget();
                }
            }
            else
            {
                // acquire new target
                base.UpdateTarget();
            }
        }

        /// <summary>
        /// Requests for the current target are ignored. With no valid target and no active
        /// preferred player the request goes through. While enraged, the preferred player wins if
        /// active. In other cases, such as a valid target while not enraged, nothing changes.
        /// </summary>
        protected override void SetTarget(Player newTarget, bool replicate = true)
        {
            if (newTarget == Target)
            {
                return;
            }

            // if we don't have a valid target
            if (Target == null || !Target.Active || Target.IsDead)
            {
                // and we don't have a valid Mutant Player
                if (MutantPlayer == null || !MutantPlayer.Active)
                {
                    base.SetTarget(newTarget, replicate);
                    return;
                }
            }

            // if we have a Mutant Player and the current target is not the Mutant Player
            if (IsEnraged && MutantPlayer != null && Target != MutantPlayer)
            {
                if (MutantPlayer.Active)
                {
                    // target the Mutant Player
                    base.SetTarget(MutantPlayer, replicate);
                }
                else
                {
                    // the Mutant Player is not active, just target the selected newTarget
                    base.SetTarget(newTarget, replicate);
                }
            }
        }

        /// <summary>
        /// Starts the spawn sequence on the idle animation named by IdleAnimName.
        /// </summary>
        protected override void StateSpawning(StateStep stateStep, float deltaTime)
        {
            base.StateSpawning(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.Start:
                    PlayAnimation(IdleAnimName, false);
                    break;
            }
        }

        /// <summary>
        /// The HasChanged guard skips the animation fix when the base handler has already left Idle
        /// during this update.
        /// </summary>
        protected override void StateIdle(StateStep stateStep, float deltaTime)
        {
            base.StateIdle(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.Update:
                    {
                        if (!_fsm.HasChanged && IsFlying && Animator.CurrentAnimationID != IdleAnimFlying.GetAnimID())
                        {
                            PlayAnimation(IdleAnimName, false);
                        }
                        else if (!_fsm.HasChanged && !IsFlying && IsOnGround && Animator.CurrentAnimationID == IdleAnimFlying.GetAnimID())
                        {
                            PlayAnimation(IdleAnimName, false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Restores the idle animation when it no longer matches being airborne or grounded, for
        /// example after landing while the flying idle is still playing.
        /// </summary>
        protected override void StateRoaming(StateStep stateStep, float deltaTime)
        {
            base.StateRoaming(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.Update:
                    {
                        if (
                            (!IsFlying && IsOnGround && Animator.CurrentAnimationID == IdleAnimFlying.GetAnimID()) ||
                            (IsFlying && Animator.CurrentAnimationID == IdleAnim.GetAnimID()))
                        {
                            PlayAnimation(IdleAnimName, false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The base hurt start runs first, so when airborne its animation is replaced with the
        /// flying hitstun.
        /// </summary>
        protected override void StateHurt(StateStep stateStep, float deltaTime)
        {
            base.StateHurt(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.Start:
                    if (IsFlying)
                    {
                        PlayAnimation(HitstunFlyAnim.ID);
                    }
                    break;
            }
        }

        /// <summary>
        /// An airborne boss leaves Block for Roaming at once. The base handler still runs afterward
        /// for every step.
        /// </summary>
        public override void StateBlock(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Start:
                    if (IsFlying)
                    {
                        _fsm.ChangeState((byte)EnemyState.Roaming);
                    }
                    break;
                case StateStep.Update:
                    break;
                case StateStep.LateUpdate:
                    break;
                case StateStep.PreExit:
                    break;
                case StateStep.Exit:
                    break;
                default:
                    break;
            }
            base.StateBlock(stateStep, deltaTime);
        }

        /// <summary>
        /// Replaces the base grab: holds the target for GrabDuration seconds and drains energy on
        /// the cooldown, switching to the absorption animation for each drain.
        /// </summary>
        protected override void StateGrab(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Start:
                    // The grab attack is set as the current attack here so that its loop animation
                    // and HardStopOnStart flag apply.
                    CurrentAttack = (MeleeAttackStats)GrabAttack.GetAttack();
                    StartGrab();
                    PlayAnimation(CurrentAttack.AnimNormal.AnimLoop.ID);
                    _localTimer = 0.0f;
                    _grabStealthTimer = 0.0f;
                    if (CurrentAttack.HardStopOnStart)
                    {
                        BodyComponent.Displacement.ResetSpeed();
                    }
                    break;
                case StateStep.Update:
                    // With the defaults, drains happen on the first update and then about once a
                    // second, until _localTimer reaches 3 and the grab moves to Release.
                    _localTimer += deltaTime;
                    if (_grabStealthTimer > 0)
                    {
                        _grabStealthTimer -= deltaTime;
                    }
                    else
                    {
                        _grabStealthTimer = GrabFocusAbsorptionCooldown;
                        if (GrabTarget != null)
                        {
                            (GrabTarget as Player).TryConsumeEnergy(GrabFocusAbsorptionAmount);
                            PlayAnimation(GrabFocusAbsorptionAnim.ID);
                        }
                    }

                    // Goes back to the grab loop once the absorption animation has played out.
                    if (Animator.Finished && Animator.CurrentAnimationID == GrabFocusAbsorptionAnim.GetAnimID())
                    {
                        PlayAnimation(CurrentAttack.AnimNormal.AnimLoop.ID);
                    }

                    // A target that vanished ends the grab right away. Otherwise the grab lasts
                    // until the duration runs out.
                    if (GrabTarget == null)
                    {
                        StopGrab(StopGrabReason.AttackerDisappeared);
                    }
                    else if (_localTimer >= GrabDuration)
                    {
                        _fsm.ChangeState((byte)EnemyState.Release);
                    }

                    break;
                case StateStep.LateUpdate:
                    break;
                case StateStep.PreExit:
                    break;
                case StateStep.Exit:
                    // Release and Hurt are left to end the grab themselves. Any other next state
                    // stops it here as an interruption.
                    if (_fsm.NextState != (byte)EnemyState.Release && _fsm.NextState != (byte)EnemyState.Hurt)
                    {
                        StopGrab(StopGrabReason.AttackerInterrupted);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Flies up and off screen, shows a marker where it will land, then drops onto the side
        /// opposite the arena center. Depending on the authority's coin flip it either lands with
        /// an impact or hovers and chains another attack.
        /// </summary>
        protected void StateFlyToPosition(StateStep stateStep, float deltaTime)
        {
            if (stateStep == StateStep.Start)
            {
                // Only the authority rolls the landing choice. Other peers wait for the value to
                // arrive through ReadPacketInternal.
                if (HasAuthority)
                {
                    _flyDownOnGround = ParisMath.GetRandom(0.0, 1.0) > 0.5;
                    _replicateFlyDown = true;
                }
                // Picks the far side: a boss right of center heads to the top left X, otherwise to
                // the top right X. Y stays the same.
                float Xfinale = Position.X > AttackPositionCenter.X ? AttackPositionTopLeft.X : AttackPositionTopRight.X;
                _flyTargetPosition = new Vector2(Xfinale, Position.Y);

                if (IsFlying)
                {
                    PlayAnimation(FlyUpStartFlyingAnim.ID);
                }
                else
                {
                    PlayAnimation(FlyUpStartAnim.ID);
                }
                // Clearing IsFlying and ShouldUpdateFlyingMovement keeps the normal flying
                // movement from fighting the scripted vertical flight.
                _wasFlying = IsFlying;
                IsFlying = false;
                ShouldUpdateFlyingMovement = false;

                BodyComponent.Displacement.ResetSpeed();
                _localTimer = 0.0f;
                CurrentAttackPhase = AttackPhase.Startup;
            }
            else if (stateStep == StateStep.Update)
            {
                if (CurrentAttackPhase == AttackPhase.Startup)
                {
                    if (Animator.Finished)
                    {
                        if (Animator.CurrentAnimationID == FlyUpStartAnim.GetAnimID() ||
                            Animator.CurrentAnimationID == FlyUpStartFlyingAnim.GetAnimID())
                        {
                            PlayAnimation(FlyUpAnim.ID);
                            StartFlyUp();
                        }
                    }
                }

                // _localTimer is still zero when the boss first leaves the screen, so the marker
                // is spawned only once. The timer then counts the off-screen delay down.
                if (CurrentAttackPhase == AttackPhase.Startup)
                {
                    if (!IsVisibleOnScreen && _localTimer == 0.0f)
                    {
                        BodyComponent.Displacement.ResetSpeed();
                        // The marker sits at the playfield height under the target point, not at
                        // the boss's altitude.
                        var posInfo = Scene.Playfield.GetHeightAtPos(_flyTargetPosition);
                        _flyDownFx = (FX)GameObjectPoolManager.Singleton.SpawnObject(FlyTargetFX, new Vector3(_flyTargetPosition, posInfo.Height));
                        _localTimer = FlyOutOfScreenDelay;
                    }
                    if (_localTimer > 0.0f)
                    {
                        _localTimer -= deltaTime;
                        if (_localTimer <= 0.0f)
                        {
                            PlayAnimation(FlyDownAnim.ID);
                            StartFlyDown(_flyTargetPosition);
                            Face(Target);
                            _flyDownFx.Active = false;
                            _flyDownFx.Despawn();
                            CurrentAttackPhase = AttackPhase.Active;
                        }
                    }
                }

                // During the fall the downward speed is reapplied so the drop keeps a steady rate.
                if (CurrentAttackPhase == AttackPhase.Active)
                {
                    if (BodyComponent.Displacement.Speed.Y > -FlyVerticalSpeed)
                    {
                        BodyComponent.Displacement.Speed = new Vector3(0, 0, -FlyVerticalSpeed);
                        BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, -FlyVerticalSpeed);
                    }
                    // Landing mode ends on ground contact and hover mode ends at the flight floor
                    // offset. IsFlying is then set to match the chosen mode.
                    if ((_flyDownOnGround && IsOnGround) ||
                        (!_flyDownOnGround && Position.Z <= GameSettings.Singleton.FlightFloorOffset))
                    {
                        IsFlying = !_flyDownOnGround;
                        if (_flyDownOnGround)
                        {
                            PlayAnimation(LandAnim.ID);
                            if (HasAuthority)
                            {
                                // Only the authority spawns the impact projectile, so it exists
                                // once across peers.
                                Projectile.Spawn((GameObject2d)this, FlyToPositionAirImpact.GetAttack(),
                            Position, Vector3.Zero);
                            }
                        }
                        else
                        {
                            if (HasAuthority)
                            {
                                BodyComponent.Displacement.ResetSpeed();
                            }
                        }
                        CurrentAttackPhase = AttackPhase.Recovery;
                    }
                }
                if (CurrentAttackPhase == AttackPhase.Recovery)
                {
                    // A landing waits for the land animation to finish before roaming, with a
                    // fresh random delay before flying toward the target. A hover skips the wait,
                    // turns toward the target and tries to chain the next attack, falling back to
                    // Roaming.
                    if (!_flyDownOnGround || Animator.Finished)
                    {
                        if (_flyDownOnGround)
                        {
                            StopAttack(false);
                            _switchFlyingToTargetDelayTimer = SwitchFlyingToTargetDelay.GetRandomFloat();
                            _fsm.ChangeState((byte)EnemyState.Roaming);
                        }
                        else
                        {
                            if (ShouldFaceTarget())
                            {
                                TurnToFace(Target);
                            }
                            StopAttack(false);
                            if (_selectedNextAttack != null)
                            {
                                TrySelectNextAttack(false);
                            }
                            if (!SelectAttackState())
                            {
                                _fsm.ChangeState((byte)EnemyState.Roaming);
                            }
                        }
                    }
                }
                // Safety exit: if no phase is active and no transition happened this update, the
                // state falls back to Roaming.
                if (CurrentAttackPhase == AttackPhase.None && !_fsm.HasChanged)
                {
                    _fsm.ChangeState((byte)EnemyState.Roaming);
                }
            }
            else if (stateStep == StateStep.Exit)
            {
                // Gives flying movement back to the base logic. Unless the boss is enraged with a
                // preferred player, it also drops its target and slot so it can pick a new one
                // after moving.
                ShouldUpdateFlyingMovement = true;

                if (!IsEnraged || MutantPlayer == null)
                {
                    base.SetTarget(null);
                    ReleaseCurrentSlot();
                    UpdateTarget();
                }
            }
        }

        /// <summary>
        /// The charge runs with armor and grab detection built from the current attack. When the
        /// active phase catches a player, the authority turns the charge into the custom grab
        /// state.
        /// </summary>
        protected override void StateCharge(StateStep stateStep, float deltaTime)
        {
            base.StateCharge(stateStep, deltaTime);
            switch (stateStep)
            {
                case StateStep.Start:
                    SetGrabTarget(null);
                    CurrentGrabDetectionDamageInfo = CurrentAttack.GenerateDamageInfo(this);
                    HasArmor = true;
                    break;
                case StateStep.Update:
                    if (HasAuthority)
                    {
                        if (CurrentAttackPhase == AttackPhase.Active)
                        {
                            if (GrabTarget != null)
                            {
                                _fsm.ChangeState((byte)EnemyState.Grab);
                            }
                        }
                    }
                    break;
                case StateStep.LateUpdate:
                    break;
                case StateStep.PreExit:
                    break;
                case StateStep.Exit:
                    HasArmor = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Swoops down from the air, skims the ground in the facing direction, then climbs back to
        /// flight height. Hitting the camera edge reverses the direction and starts the climb
        /// early.
        /// </summary>
        protected void StateTalonTrail(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Start:
                    if (Target != null)
                    {
                        Face(Target);
                    }
                    StartAttack(CurrentAttack);
                    break;
                case StateStep.Update:
                    if (Animator.Finished)
                    {
                        if (CurrentAttackPhase == AttackPhase.Startup)
                        {
                            // The descent starts only if the boss is airborne when the startup
                            // animation ends.
                            if (IsFlying)
                            {
                                CurrentAttackPhase = AttackPhase.Active;
                                IsFlying = false;
                                PlayAnimation(TalonTrailDescendAnim.ID);
                                BodyComponent.Displacement.Speed = new Vector3(CurrentAttack.HorizontalDisplacement.Speed * (IsFacingRight ? 1 : -1), 0, CurrentAttack.VerticalDisplacement.Speed);
                                BodyComponent.Displacement.MaxSpeed = new Vector3(CurrentAttack.HorizontalDisplacement.Speed, 0, CurrentAttack.VerticalDisplacement.Speed);
                                BodyComponent.Displacement.Acceleration = new Vector3(CurrentAttack.HorizontalDisplacement.Deceleration, 0, CurrentAttack.VerticalDisplacement.Deceleration);
                            }
                        }
                    }
                    // Ground contact during the descent switches to the loop, keeps the horizontal
                    // speed, drops vertical motion and applies gravity.
                    if (IsOnGround && Animator.CurrentAnimationID == TalonTrailDescendAnim.GetAnimID())
                    {
                        PlayAnimation(CurrentAttack.AnimNormal.AnimLoop.ID);
                        BodyComponent.Displacement.Speed = new Vector3(CurrentAttack.HorizontalDisplacement.Speed * (IsFacingRight ? 1 : -1), 0, 0);
                        BodyComponent.Displacement.MaxSpeed = new Vector3(CurrentAttack.HorizontalDisplacement.Speed, 0, 0);
                        BodyComponent.Displacement.Acceleration = new Vector3(CurrentAttack.HorizontalDisplacement.Deceleration, 0, GravityAcceleration);
                    }
                    if (Animator.Finished && CurrentAttackPhase == AttackPhase.Active)
                    {
                        if (Animator.CurrentAnimationID == CurrentAttack.AnimNormal.AnimLoop.GetAnimID())
                        {
                            PlayAnimation(TalonTrailAscendAnim.ID);
                            BodyComponent.Displacement.Speed = new Vector3(CurrentAttack.HorizontalDisplacement.Speed * (IsFacingRight ? 1 : -1), 0, -CurrentAttack.VerticalDisplacement.Speed);
                            BodyComponent.Displacement.MaxSpeed = new Vector3(CurrentAttack.HorizontalDisplacement.Speed, 0, -CurrentAttack.VerticalDisplacement.Speed);
                            BodyComponent.Displacement.Acceleration = new Vector3(CurrentAttack.HorizontalDisplacement.Deceleration, 0, CurrentAttack.VerticalDisplacement.Deceleration);
                        }
                    }
                    // Reaching the flight floor while climbing ends the attack: the boss is flying
                    // again, stops moving, and goes back to normal gravity limits for the recovery
                    // animation.
                    if (Position.Z >= GameSettings.Singleton.FlightFloorOffset &&
                        Animator.CurrentAnimationID == TalonTrailAscendAnim.GetAnimID())
                    {
                        CurrentAttackPhase = AttackPhase.Recovery;
                        IsFlying = true;
                        PlayAnimation(CurrentAttack.AnimNormal.AnimRecovery.ID);
                        BodyComponent.Displacement.Speed = Vector3.Zero;
                        BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Speed.WithZ(GravityMaxSpeed);
                        BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(GravityAcceleration);
                    }
                    // A non-zero camera collision on X flips the sprite and mirrors the horizontal
                    // speed. It clears the horizontal max speed and starts the climb so the boss
                    // bounces back into view.
                    if (BodyComponent.CameraCollision.X != 0.0f)
                    {
                        if (Animator.CurrentAnimationID != TalonTrailAscendAnim.GetAnimID())
                        {
                            PlayAnimation(TalonTrailAscendAnim.ID);
                        }
                        HorizontalFlipped = !HorizontalFlipped;
                        BodyComponent.Displacement.Speed = new Vector3(-BodyComponent.Displacement.Speed.X, 0, -CurrentAttack.VerticalDisplacement.Speed);
                        BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, -CurrentAttack.VerticalDisplacement.Speed);
                        BodyComponent.Displacement.Acceleration = new Vector3(SprintCameraCollisionHorizontalBounce.Deceleration, 0, CurrentAttack.VerticalDisplacement.Deceleration);
                    }
                    if (Animator.Finished && CurrentAttackPhase == AttackPhase.Recovery)
                    {
                        Face(Target);
                        _fsm.ChangeState((byte)EnemyState.Roaming);
                    }
                    break;
                case StateStep.LateUpdate:
                    break;
                case StateStep.PreExit:
                    break;
                case StateStep.Exit:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Flies off screen, triggers the summons and a sound while hidden, then drops back down at
        /// the same X and Y and lands before roaming.
        /// </summary>
        protected void StateSavageLands(StateStep stateStep, float deltaTime)
        {
            if (stateStep == StateStep.Start)
            {
                StartAttack(CurrentAttack);
                if (IsFlying)
                {
                    PlayAnimation(FlyUpStartFlyingAnim.ID);
                }
                else
                {
                    PlayAnimation(FlyUpStartAnim.ID);
                }
                _wasFlying = IsFlying;
                IsFlying = false;
                ShouldUpdateFlyingMovement = false;
                _localTimer = 0.0f;
                CurrentAttackPhase = AttackPhase.Startup;
            }
            else if (stateStep == StateStep.Update)
            {
                if (CurrentAttackPhase == AttackPhase.Startup)
                {
                    if (Animator.Finished)
                    {
                        if (Animator.CurrentAnimationID == FlyUpStartAnim.GetAnimID() ||
                            Animator.CurrentAnimationID == FlyUpStartFlyingAnim.GetAnimID())
                        {
                            PlayAnimation(FlyUpAnim.ID);
                            StartFlyUp();
                        }
                    }
                }
                // Runs once, the first time the boss is off screen. Resetting the summon cooldown
                // lets UpdateSummons spawn right away, and only the authority spawns, since
                // summons are not updated outside this state.
                if (!IsVisibleOnScreen && CurrentAttackPhase == AttackPhase.Startup && _localTimer == 0.0f)
                {
                    BodyComponent.Displacement.ResetSpeed();
                    _localTimer = SavageLandsOffscreenTime;
                    if (HasAuthority)
                    {
                        _summonCooldownTimer = 0.0f;
                        UpdateSummons(deltaTime);
                    }
                    // The sound plays on every peer, not just the authority.
                    AudioManagerBase.Singleton.PlaySound(SavageLandsSound);
                }
                if (_localTimer > 0.0f)
                {
                    _localTimer -= deltaTime;
                    if (_localTimer <= 0.0f)
                    {
                        _localTimer = 0.0f;
                        PlayAnimation(FlyDownAnim.ID);
                        // The boss comes down where it went up, because the target passed is its
                        // current X and Y.
                        StartFlyDown(Position2D);
                        CurrentAttackPhase = AttackPhase.Active;
                    }
                }
                if (IsOnGround && CurrentAttackPhase == AttackPhase.Active)
                {
                    PlayAnimation(LandAnim.ID);
                    CurrentAttackPhase = AttackPhase.Recovery;
                }
                if (Animator.Finished && CurrentAttackPhase == AttackPhase.Recovery)
                {
                    FinishAttack();
                    _fsm.ChangeState((byte)EnemyState.Roaming);
                }
            }
            else if (stateStep == StateStep.Exit)
            {
                // Clears the enraged attack request and restores the flying flag saved at takeoff.
                // It then rescans for a preferred player, since the summons or the party may have
                // changed.
                _shouldTriggerEnragedAttack = false;
                IsFlying = _wasFlying;
                ShouldUpdateFlyingMovement = true;

                CheckForMutantPlayer();
            }
        }
    }
}
