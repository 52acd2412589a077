/*
 * Phoenix is a player character whose power attack is a grab that reels the held enemy toward an
 * animation anchor and can chain into a mash-and-throw sequence. Power attack input is mapped to
 * the Grab state, and each frame that state pulls the target through MagnetGrabbedEnemy. The
 * PowerGrabMash state, added to the state machine, repeats a melee hit on the held target until a
 * throw, a pull-away or a timeout. Several grab properties check the state machine so the grab
 * survives the move into PowerGrabMash. With the passive unlocked and energy full, tackle and air
 * attacks switch to fire variants.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Paris.Engine;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Paris.Engine.Scene;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Game.Attacks;
using Paris.Engine.Damage;
using Paris.Engine.Combat;
using Paris.Engine.Stats;


namespace Paris.Game.Actor
{
    public class Phoenix : Player
    {
        /// <summary>
        /// Custom state IDs for this class: PowerGrabMash is 41, so Count and Custom both equal 42.
        /// </summary>
        protected enum PhoenixState
        {
            PowerGrabMash = 41,
            Count,
            Custom = Count
        }

        /// <summary>
        /// Pull rate in distance per second; MagnetGrabbedEnemy moves the target at most PullSpeed
        /// * deltaTime per frame, e.g. 400 * 0.02 = 8 units.
        /// </summary>
        [GameObjectAttributes()]
        public float PullSpeed { get; set; } = 400;

        /// <summary>
        /// Attack IDs are resolved with GetAttack when each attack starts; the tackle and air IDs
        /// also mark kills for the burn statistic.
        /// </summary>
        AttackID _powerMashAttack = new AttackID("PhoenixMashAttack");
        AttackID _fireModeTackleAttack = new AttackID("PhoenixFireTackle");
        AttackID _fireModeAirAttack = new AttackID("PhoenixFireAirAttack");

        /// <summary>
        /// Power attack maps to the Grab state, and GetActivatedState relies on this to route
        /// PowerAttack input into StateGrab.
        /// </summary>
        protected override byte PowerAttackState
        {
            get { return (byte)Player.PlayerState.Grab; }
        }

        /// <summary>
        /// Held enemies cannot break out while the mash sequence runs.
        /// </summary>
        public override bool CanGrabBeInterupted
        {
            get { return !_fsm.IsInState((byte)PhoenixState.PowerGrabMash); }
        }

        /// <summary>
        /// During the mash sequence the repeated melee hits count as grab attacks that land on the
        /// held target.
        /// </summary>
        public override bool GrabAttackAffectsGrabTarget
        {
            get
            {
                return base.GrabAttackAffectsGrabTarget ||
                    _fsm.IsInState((byte)PhoenixState.PowerGrabMash);
            }
        }

        /// <summary>
        /// After a boss grab break the grab ends in Breakfall; any other abort returns to Idle.
        /// </summary>
        protected override byte GrabAbortState
        {
            get { return _shouldGrabAbort ? (byte)Player.PlayerState.Breakfall : (byte)Player.PlayerState.Idle; }
        }

        protected override PlayerState GrabAttackState
        {
            get { return Player.PlayerState.Count; }
        }

        /// <summary>
        /// A grab that is being left for PowerGrabMash is not released, so the mash state starts
        /// with the target still held.
        /// </summary>
        public override bool ShouldStopGrabInDestructor
        {
            get { return base.ShouldStopGrabInDestructor && _fsm.NextState != (byte)PhoenixState.PowerGrabMash; }
        }

        /// <summary>
        /// Fire mode needs the unlocked passive and energy exactly at its maximum, so any spend
        /// turns it off.
        /// </summary>
        protected bool OnFire
        {
            get { return IsPassiveUnlocked && Energy == MaxEnergy; }
        }

        public override void Init()
        {
            base.Init();
        }

        protected override void AddStates()
        {
            base.AddStates();
            _fsm.AddState(new State(this.StatePowerGrabMash));
        }

        public override void OnAttackOutcome(AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
        {
            base.OnAttackOutcome(attackResult, attackBoxIndex, vulnerabilityBoxIndex);

            // Only a kill made by one of the two fire attacks adds one to the saved burn
            // statistic.
            if (attackResult.VictimHasJustDied)
            {
                if (CurrentAttack != null && (CurrentAttack.ID == _fireModeAirAttack.ID || CurrentAttack.ID == _fireModeTackleAttack.ID))
                {
                    StatsManagerBase.Singleton.IncrementStatForSave(CurrentSave, (int)Stat.kills_feeling_the_burn, 1.0f);
                }
            }
        }

        protected override PlayerState GetActivatedState(PlayerState state)
        {
            switch (state)
            {
                case (PlayerState.PowerAttack):
                    return (PlayerState)PowerAttackState;
                default:
                    return base.GetActivatedState(state);
            }
        }

        public override Vector3 GetProjectileSpawnPosition(ProjectileSpawnInfo projectileSpawnInfo)
        {
            Vector3 spawnPos = base.GetProjectileSpawnPosition(projectileSpawnInfo);
            if (this._fsm.IsInState((byte)Player.PlayerState.AirAttack))
            {
                spawnPos = spawnPos.WithY(spawnPos.Y - .1f);
            }
            return spawnPos;
        }

        protected override void OnProjectileJustShot(Projectile projectile)
        {
            base.OnProjectileJustShot(projectile);
            // Projectiles fired during the air attack stay one extra second off screen before they
            // are destroyed.
            if (this._fsm.IsInState((byte)Player.PlayerState.AirAttack))
            {
                projectile.MinimumOffScreenTimeBeforeDestroying += 1.0f;
            }
        }

        protected override void OnProjectileSpawnedFromNetwork(Projectile projectile)
        {
            // A projectile spawned from the network runs through the base network hook, then gets
            // the extra second only when this actor lacks authority.
            base.OnProjectileSpawnedFromNetwork(projectile);
            if (!this.HasAuthority)
            {
                projectile.MinimumOffScreenTimeBeforeDestroying += 1.0f;
            }
        }

        protected override PlayerAttackStats GetTackleAttack()
        {
            // The fire variant is chosen only if OnFire holds at the moment the attack is fetched.
            if (OnFire) return _fireModeTackleAttack.GetAttack<PlayerAttackStats>();
            else return base.GetTackleAttack();
        }
        protected override PlayerAttackStats GetAirAttack()
        {
            if (OnFire) return _fireModeAirAttack.GetAttack<PlayerAttackStats>();
            else return base.GetAirAttack();
        }

        /// <summary>
        /// Drags the grabbed enemy toward the hand point and reports arrival; callers must make
        /// sure GrabTarget is non-null.
        /// </summary>
        private bool MagnetGrabbedEnemy(float deltaTime)
        {
            Vector2 grabPos = Vector2.Zero;
            // If the current animation has no GrabOffset anchor, the target is not moved and the
            // method reports it as arrived.
            if (!Animator.TryGetAnchorPointByName("GrabOffset", out grabPos, false)) return true;

            // The hand point is this actor's position plus the anchor, with X mirrored when facing
            // left and the anchor's Y applied to world Z; dir points from the target to it.
            Vector3 dir = Position + new Vector3(IsFacingRight ? grabPos.X : -grabPos.X, 0, -grabPos.Y) - GrabTarget.Position;
            float myDist = dir.Length();
            // The step is capped at the remaining distance so the target cannot overshoot: 50 away
            // with 400 * 0.05 = 20 moves 20 and leaves 30 for later frames.
            float distToTravel = Math.Min(myDist, PullSpeed * deltaTime);
            if (distToTravel > 0)
            {
                dir.Normalize();
                GrabTarget.Position += dir * distToTravel;
            }
            // Arrival is judged on the distance before this frame's move, within 20 units.
            return myDist < 20;
        }

        protected override Vector3 GetGrabVictimPosition()
        {
            return GrabTarget?.Position ?? base.GetGrabVictimPosition();
        }

        /// <summary>
        /// Gives outside callers the same hand-point vector that MagnetGrabbedEnemy uses; it is
        /// zero when nothing is held.
        /// </summary>
        public Vector3 GetGrabVictimOffset()
        {
            if (GrabTarget == null) return Vector3.Zero;

            Vector2 grabPos = Vector2.Zero;
            // If the anchor is missing, grabPos stays zero and the offset runs from the target to
            // this actor's position.
            Animator.TryGetAnchorPointByName("GrabOffset", out grabPos, false);

            return Position + new Vector3(IsFacingRight ? grabPos.X : -grabPos.X, 0, -grabPos.Y) - GrabTarget.Position;
        }

        public override bool InGrabState()
        {
            return base.InGrabState() || _fsm.IsInState((byte)PhoenixState.PowerGrabMash);
        }

        protected override void DoThrow(AttackStats throwAttack, bool powerThrow, bool ignorePosition = true)
        {
            // 400 is 20 squared, the reach MagnetGrabbedEnemy treats as arrived; ignorePosition
            // becomes true only when the target is farther than that, and with no target the
            // caller's value stands.
            if (GrabTarget != null) ignorePosition = GetGrabVictimOffset().LengthSquared() > 400; // outside of hand stretch

            base.DoThrow(throwAttack, powerThrow, ignorePosition);
        }

        /// <summary>
        /// Set when a boss breaks the grab on entry; GrabAbortState reads it, and it is cleared on
        /// every enter and exit.
        /// </summary>
        bool _shouldGrabAbort;
        public override void StateGrab(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.ENTER:
                    _shouldGrabAbort = false;

                    // A boss that can break grabs ends the grab at once, and the early return
                    // skips the sound and the base grab entry.
                    if (GrabTarget != null)
                    {
                        if ((GrabTarget is Boss) && (GrabTarget as Boss).CanDoGrabBreak)
                        {
                            _shouldGrabAbort = true;
                            StopGrab(StopGrabReason.VictimInterrupted);
                            return;
                        }
                    }

                    AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.PowerAttackSound);
                    break;

                case StateStep.UPDATE:

                    if (GrabTarget != null)
                    {
                        MagnetGrabbedEnemy(deltaTime);
                    }

                    break;

                case StateStep.EXIT:

                    _shouldGrabAbort = false;

                    break;
            }

            base.StateGrab(stateStep, deltaTime);
        }

        int _mashCount;
        bool _doneMash;
        /// <summary>
        /// Mash loop: ENTER starts the first hit; each frame the hit animation plays out, the grab
        /// pose returns, and the player may hit again, throw, or let the one-second timer run out.
        /// </summary>
        public void StatePowerGrabMash(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.ENTER:

                    // Four charges, one taken by each finished hit: after three hits the count is
                    // 1, and the next attack press pulls away instead of hitting.
                    _mashCount = 4;
                    _localTimer = 1.0f;

                    StartAttack(_powerMashAttack.GetAttack<MeleeAttackStats>(), false, HomingDataType.Normal, true, AttackPhase.RECOVERY);
                    _doneMash = false;
                    break;

                case StateStep.UPDATE:

                    if (GrabTarget != null) MagnetGrabbedEnemy(deltaTime);

                    // When the grab pose is showing, the latest hit animation has finished;
                    // otherwise the else branch waits for it.
                    if (Animator.CurrentAnimationID == CurrentCharacterInfo.GrabAnim.GetAnimID()) // grab pose held
                    {
                        // Only the authoritative instance decides the outcome, and only after the
                        // current hit has been counted.
                        if (_doneMash && HasAuthority)
                        {
                            _localTimer -= deltaTime;

                            // A power attack press throws, and it takes priority over ending the
                            // grab or starting another hit.
                            if (GrabTarget != null && ShouldPowerAttack(true)) // power attack input to throw
                            {
                                var throwAttack = CurrentCharacterInfo.ThrowAttack.GetAttack();
                                DoThrow(throwAttack, false);
                                return;
                            }
                            else if (_mashCount <= 0 || _localTimer <= 0 || GrabTarget != null && GrabTarget.IsDead)
                            {
                                // Out of charges, out of time or with a dead target: release the
                                // grab, end the attack and go Idle.
                                StopGrab(StopGrabReason.AttackerInterrupted);
                                StopAttack(false);
                                _fsm.ChangeState((byte)Player.PlayerState.Idle);
                                return;
                            }
                            else if (CheckAttackInput(ActionBackBuffers.Attack))
                            {
                                if (_mashCount == 1) // do pull away
                                {
                                    // The step is set before ChangeState, so it is already in
                                    // place when the Throw state enters.
                                    _currentAttackStep = 3;

                                    _fsm.ChangeState((byte)Player.PlayerState.Throw); // pull away
                                }
                                else
                                {
                                    // Another hit: clearing the flag and resetting the timer lets
                                    // the new hit be counted once when its animation ends.
                                    _doneMash = false;
                                    _localTimer = 1.0f;
                                    StopAttack(false);
                                    StartAttack(_powerMashAttack.GetAttack<MeleeAttackStats>(), false, HomingDataType.Normal, true, AttackPhase.RECOVERY);
                                }
                            }
                        }
                    }
                    else
                    {                       
                        // When the hit animation ends the grab pose plays, and _doneMash makes
                        // sure the hit is counted once rather than on every later frame.
                        if (Animator.Finished)
                        {
                            PlayAnimation(CurrentCharacterInfo.GrabAnim.ID, false);
                            if (!_doneMash)
                            {
                                _mashCount--;
                                _doneMash = true;
                                CurrentAttackPhase = AttackPhase.RECOVERY_2;
                            }
                        }
                    }
                    break;

                case StateStep.EXIT:
                    // Releases the grab on exit unless the next state is PowerGrabMash itself.
                    if (ShouldStopGrabInDestructor) StopGrab(StopGrabReason.AttackerInterrupted);
                    break;
            }
        }
    }
}
