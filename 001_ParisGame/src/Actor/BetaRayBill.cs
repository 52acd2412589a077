using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

using Microsoft.Xna.Framework;

using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Game.Damage;
using Paris.Game.System;
using Paris.Game.System.Attacks;
using Paris.Game.System.Components;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Hero whose hammer can be thrown as a projectile; while it is held he uses the hammer attack
    /// set and the overlay's hitboxes, and while it is out it drains ammo once per second.
    /// </summary>
    public class BetaRayBill : Player
    {
        public const string BETA_RAY_BILL_CATEGORY  = "Beta Ray Bill";
        public const string HAMMER_ANIM_SUFFIX      = "Hammer";

        protected enum BetaRayBillState
        {
            /// <summary>
            /// Numbered 41, the same value as the other hero's special state, so it has to stay
            /// clear of the values PlayerState already uses.
            /// </summary>
            Special = 41
        }

        #region Attributes

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// The amount of energy the hammer uses per second while it's out.
        /// </summary>
        /// ----------------------------------------------------------------------------
        [GameObjectAttributes]
        [Category(BETA_RAY_BILL_CATEGORY)]
        [Description("The amount of energy the hammer uses per second while it's out.")]
        public int HammerEnergyUsagePerSecond { get; set; } = 3;

        #endregion

        #region Fields

        private OverlayComponent _hammerComponent = new OverlayComponent();
        private float _thrownHammerTimer; // To stop the ammo gauge from draining too fast, we use a timer of 1 second.
        private HammerProjectile _hammerProjectile; // The hammer thrown. If any.
        private Projectile _specialProjectile; // The special projectile that Beta Ray Bill might spawn.
        private bool _hammerDisabled;

        private bool _useRetaliationOnNextAttack;

        // Attacks used while the hammer is held.
        private AttackID _tackleAttackHammer    = new AttackID("BetaRayBillTackleAttackHammer");
        private AttackID _attack1Hammer         = new AttackID("BetaRayBillAttack1Hammer");
        private AttackID _attack2Hammer         = new AttackID("BetaRayBillAttack2Hammer");
        private AttackID _attack3Hammer         = new AttackID("BetaRayBillAttack3Hammer");
        private AttackID _airAttackHammer       = new AttackID("BetaRayBillAirAttackHammer");
        private AttackID _attackFinisherHammer  = new AttackID("BetaRayBillAttackFinisherHammer");
        private List<PlayerAttackStats> _hammerCombo = new List<PlayerAttackStats>();

        #endregion

        #region Properties

        /// <summary>
        /// True only when neither the thrown hammer nor the spinning special projectile is out;
        /// both of them take the hammer out of his hands.
        /// </summary>
        private bool HasHammer
        {
            get
            {
                return _hammerProjectile == null && _specialProjectile == null;
            }
        }

        #region Passive Overrides

        protected override bool IsPassiveAbilityReady
        { 
            get
            {
                return _useRetaliationOnNextAttack;
            }
        }

        #endregion

        #endregion

        #region Overrides - GameObject2d

        public override void Init()
        {
            base.Init();

            _hammerComponent.Init();
            _hammerComponent.CanTrackOwner = true;
            _hammerComponent.AnimationSetPath = Animator.AnimationSetPath;
            AddComponent(_hammerComponent);
        }

        public override void Uninit()
        {
            base.Uninit();

            RemoveComponent(_hammerComponent);
            _hammerComponent.Uninit();
            _hammerComponent = null;

            _useRetaliationOnNextAttack = false;
        }

        public override void Reset()
        {
            base.Reset();

            _specialProjectile      = null;
            _hammerProjectile       = null;
            _hammerComponent.Visible = true;
            _hammerDisabled         = false;
        }

        public override void WritePacket(BinaryWriter packetWriter, bool forGameSync)
        {
            // Save the hammer.
            NetworkHelper.WriteGORef(packetWriter, _hammerProjectile);
            // The write order has to match ReadPacket: the hammer first, then the special
            // projectile, then the base data.
            NetworkHelper.WriteGORef(packetWriter, _specialProjectile);

            // Save the base character (also saves the overlay :O ) last because it can require working references.
            base.WritePacket(packetWriter, forGameSync);
        }

        public override bool ReadPacket(BinaryReader packetReader, bool forGameSync)
        {
            // Read the hammer reference.
            _hammerProjectile   = (HammerProjectile)NetworkHelper.ReadGORef(packetReader);
            // The casts assume the stream was written by WritePacket in this same order; reading
            // in a different order would give the wrong types.
            _specialProjectile  = (Projectile)NetworkHelper.ReadGORef(packetReader);

            // Read the base character.
            bool result = base.ReadPacket(packetReader, forGameSync);

            // Sync back the overlay if needed.
            PlayOverlayAnimation(Animator.CurrentAnimationName);
            // The overlay animation is replayed after the base read so the hammer frame follows
            // the body's frame on the receiving side.
            SyncOverlay();
            return result;
        }

        #endregion

        #region Overrides - Character

        protected override void SyncOverlay()
        {
            base.SyncOverlay();

            // Set extra variables for the overlay.
            if (_hammerComponent != null)
            {
                // Copying the frame, delay and speed keeps the hammer drawn in step with the body
                // animation.
                _hammerComponent.Animator.CurrentFrameID    = Animator.CurrentFrameID;
                _hammerComponent.Animator.Delay             = Animator.Delay;
                _hammerComponent.Animator.PlaySpeed         = Animator.PlaySpeed;
            }
        }

        #region Attacks

        protected override void SetupAttacks()
        {
            // The character data may have not been set yet.
            if (CurrentCharacterInfo == null)
            {
                // Attack lookups rely on character data, so the combo is left empty until that
                // data exists.
                return;
            }

            // Load the attacks for the combo.
            _hammerCombo.Clear();
            // The list order sets the combo order: entry 0 is the first hit and entry 2 is the
            // last.
            _hammerCombo.Add(_attack1Hammer.GetAttack<PlayerAttackStats>());
            _hammerCombo.Add(_attack2Hammer.GetAttack<PlayerAttackStats>());
            _hammerCombo.Add(_attack3Hammer.GetAttack<PlayerAttackStats>());

            // Call the base version.
            base.SetupAttacks();
        }

        protected override PlayerAttackStats GetStandardAttack(int index)
        {
            if (HasHammer)
            {
                // The index is clamped to the last entry, so with three hammer hits, index 5 gives
                // attack 3 instead of throwing.
                return _hammerCombo[Math.Min(index, _hammerCombo.Count - 1)];
            }
            return base.GetStandardAttack(index);
        }

        protected override int GetStandardAttackCount()
        {
            if (HasHammer)
            {
                return _hammerCombo.Count;
            }
            return base.GetStandardAttackCount();
        }

        protected override bool HasStandardAttack(PlayerAttackStats attackStats)
        {
            if (HasHammer)
            {
                // Check which of Beta Ray Bill's hammer attacks was used.
                return _hammerCombo.Contains(attackStats);
            }
            return base.HasStandardAttack(attackStats);
        }

        protected override PlayerAttackStats GetStandardAttackFinisher()
        {
            if (HasHammer)
            {
                return _attackFinisherHammer.GetAttack<PlayerAttackStats>();
            }
            return base.GetStandardAttackFinisher();
        }

        protected override PlayerAttackStats GetTackleAttack()
        {
            if (HasHammer)
            {
                return _tackleAttackHammer.GetAttack<PlayerAttackStats>();
            }
            return base.GetTackleAttack();
        }

        protected override PlayerAttackStats GetAirAttack()
        {
            if (HasHammer)
            {
                return _airAttackHammer.GetAttack<PlayerAttackStats>();
            }
            return base.GetAirAttack();
        }

        #endregion

        #region Deflections

        public override void OnAttackParry(DamageInfoEx attackInfo, AttackResult attackResult)
        {
            /*
             * Beta Ray Bill's end parry is a deflection instead of a parry.
             */
            Projectile victimProjectile = attackResult.Instigator as Projectile;
            // A projectile that hit him is sent back only if it allows parry deflection; the
            // normal parry handling runs either way.
            if (victimProjectile != null && victimProjectile.CanBeDeflectedByParry)
            {
                victimProjectile.Deflect(this, HasAuthority);
            }

            base.OnAttackParry(attackInfo, attackResult);
        }

        #endregion

        #endregion

        #region Overrides - Animations

        public override void AnimationCustomMessageReceived(Animator2d animator, AnimationCustomMessage message)
        {
            // Is this a combat reaction message?
            if (message.Type == CustomMessageTypes.CombatReaction)
            {
                // Get the data associated with the reaction message. Cancel if there's no data.
                CombatReactionAnimationMessageData data = message.GetData<CombatReactionAnimationMessageData>();
                if (data == null)
                {
                    return;
                }

                // What kind of reaction was this?
                // Only handle events on the authority. Others will be ignored. 
                if (data.ReactionState == CombatReactionAnimationMessageData.Reaction.SpawnProjectile)
                {
                    // Only the authority spawns projectiles; the others get them through the
                    // network, where OnProjectileSpawnedFromNetwork picks them up.
                    if (!HasAuthority)
                    {
                        return;
                    }

                    // What kind of attack is the owner of the animation using?
                    List<ProjectileAttackStep> shots = CurrentAttack?.ProjectileAttackSteps;
                    if (shots != null && shots.Count > 0)
                    {
                        // Beta Ray Bill encapsulation.
                        if (AttackShotIndex > 0 && _fsm.IsInState((byte)PlayerState.PowerAttack))
                        {
                            // Follow-up shots of the power attack come out of the thrown hammer,
                            // with zero speed. When an anchor is set, nothing is spawned here.
                            if (!HasHammer && string.IsNullOrEmpty(data.Anchor))
                            {
                                Vector3 spawnPos    = new Vector3(_hammerProjectile.Position.X, _hammerProjectile.Position.Y, 0f);
                                Vector3 speed       = Vector3.Zero;
                                ShootProjectileAttack(GetCurrentProjectileSpawnInfo(GetProjectileAttackStep(CurrentAttack, AttackShotIndex).ProjectileAttack), spawnPos, speed);
                                return;
                            }
                        }
                        else if (AttackShotIndex == 0)
                        {
                            // Dispatch the first projectile in the attack.
                            ShootProjectileAttack(GetCurrentProjectileSpawnInfo(GetProjectileAttackStep(CurrentAttack, AttackShotIndex).ProjectileAttack, data.Anchor));
                        }
                    }

                    return;
                }
            }

            base.AnimationCustomMessageReceived(animator, message);
        }

        public override void PlayAnimation(string animation, bool keepFrame = false, float speed = 1f)
        {
            base.PlayAnimation(animation, keepFrame, speed);
            PlayOverlayAnimation(animation, keepFrame, speed);
        }

        public override void PlayOverlayAnimation(string animation, bool keepFrame = false, float speed = 1f)
        {
            // Is there an overlay animator?
            if (_hammerComponent == null)
            {
                return;
            }

            // We try to play the animation on the hammer, if we can't then disable it temporarily.
            string overlayAnimation = animation + HAMMER_ANIM_SUFFIX;
            // The hammer counts as disabled unless an animation with the "Hammer" suffix exists,
            // so frames without such an animation have no hammer hitboxes and no visible hammer.
            _hammerDisabled = true;
            if (_hammerComponent != null && _hammerComponent.TryPlay(overlayAnimation, keepFrame, speed))
            {
                _hammerDisabled = false;
                if (keepFrame)
                {
                    // If the animation has changed, switch the animation but keep the frame position.
                    _overlay.Animator.Delay = Animator.Delay;
                }
            }
        }

        #endregion

        #region Overrides - Attacks / Damage

        /// <summary>
        /// Gets the attack box count of BRB.
        /// </summary>
        /// <remarks>
        /// The attack box count includes the hammer when held.
        /// </remarks>
        /// <returns>The attack box count.</returns>
        public override int GetAttackBoxCount()
        {
            // Hammer boxes come after the body boxes: with 2 body boxes and 3 hammer boxes,
            // indices 2 to 4 belong to the hammer.
            int boxCount = base.GetAttackBoxCount();
            if (HasHammer && !_hammerDisabled)
            {
                boxCount += _hammerComponent.Animator.GetAttackBoxCount();
            }
            return boxCount;
        }

        /// <summary>
        /// Gets a specific attack box.
        /// </summary>
        /// <remarks>
        /// The attack boxes include the hammer so the base character will return
        /// his boxes first and we return the hammer boxes after that.
        /// The hammer boxes don't need to be translated because the overlay
        /// component takes care of that.
        /// </remarks>
        /// <param name="index">The attack box index.</param>
        /// <param name="global">Whether the box is returned in global coordinates.</param>
        /// <returns>The attack box.</returns>
        public override Rectangle GetAttackBox(int index, bool global = true)
        {
            int boxCount = base.GetAttackBoxCount();
            if (HasHammer && !_hammerDisabled && index >= boxCount)
            {
                // The index is shifted back by the body box count so it addresses the hammer
                // animator's own boxes.
                return _hammerComponent.Animator.GetAttackBox(index - boxCount, global);
            }
            return base.GetAttackBox(index, global);
        }

        public override Animator2dData.HitBox GetAttackBoxInfo(int index)
        {
            int boxCount = base.GetAttackBoxCount();
            if (HasHammer && !_hammerDisabled && index >= boxCount)
            {
                return _hammerComponent.Animator.GetAttackBoxInfo(index - boxCount);
            }
            return base.GetAttackBoxInfo(index);
        }

        #endregion

        #region Overrides - Buttons

        protected override bool CheckPowerAttack(bool inRecoveryOnly = false)
        {
            // If the hammer is out, return it instead. (*after dash buffering for power attacks)
            if (!HasHammer && CheckAttackInput(ActionBackBuffers.PowerAttack, inRecoveryOnly))
            {
                // While the hammer is out, the power-attack button calls it back instead of
                // starting a new power attack.
                _hammerProjectile.Return();
                return false;
            }
            return base.CheckPowerAttack(inRecoveryOnly);
        }

        #endregion

        #region Overrides - GameObject2d

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            // Update the hammer visibility every frame.
            if (_hammerComponent != null)
            {
                // The held hammer is only drawn when it is in hand and its animation could be
                // played.
                _hammerComponent.Visible = HasHammer && !_hammerDisabled;
            }

            // A hammer that has gone inactive is taken as caught. The catch animation plays only
            // in Neutral and within 40 units; the reference is cleared either way.
            if (_hammerProjectile != null && !_hammerProjectile.Active)
            {
                // Play an animation if Beta Ray Bill reclaimed the hammer.
                if (_fsm.IsInState((byte)PlayerState.Neutral))
                {
                    if ((_hammerProjectile.Position2D - Position2D).Length() < 40f)
                    {
                        PlayAnimation("Hammercatch");
                    }
                }

                _hammerProjectile   = null;
                _thrownHammerTimer  = 0f;
            }
            
            if (_hammerProjectile != null && !_hammerProjectile.FlyingBack)
            {
                // Substract a hammer ammo if it's out for a certain time.
                _thrownHammerTimer += deltaTime;
                // Ammo is taken in whole ticks of one second. If only the authority runs out, it
                // recalls the hammer, and its flight back does not count toward the timer.
                if (_thrownHammerTimer >= 1f)
                {
                    _thrownHammerTimer = 0f;
                    if(HasAuthority && !TryConsumeAmmo())
                    {
                        _hammerProjectile.Return();
                    }
                }
            }

            /* Whenever Beta Ray Bill is not the active player, his hammer flies back
             * to him once it reaches its spin state.
             */
            if (_hammerProjectile != null && !IsActivePlayerObject)
            {
                // When he is not the active player, the hammer is handed off to fly back by
                // itself, and he stops tracking it, so it no longer drains ammo.
                _hammerProjectile.ShouldFlyBackAfterReachingSpinState = true;
                _hammerProjectile = null;
            }
        }

        #endregion

        #region Overrides - Player

        protected override bool CanRegenAmmo(GamePlayerHeroInfo heroInfo)
        {
            // Ammo does not regenerate while the hammer is thrown.
            return base.CanRegenAmmo(heroInfo) && _hammerProjectile == null;
        }

        protected override Projectile ShootProjectileAttack(ProjectileSpawnInfo projectileSpawnInfo)
        {
            Projectile projectile = base.ShootProjectileAttack(projectileSpawnInfo);
            InitializeProjectile(projectile);
            return projectile;
        }

        protected override void OnProjectileSpawnedFromNetwork(Projectile projectile)
        {
            base.OnProjectileSpawnedFromNetwork(projectile);
            InitializeProjectile(projectile);
        }

        /// <summary>
        /// Runs on both the local and the network spawn paths, so every peer tracks the same hammer
        /// and special projectile.
        /// </summary>
        private void InitializeProjectile(Projectile proj)
        {
            // Could be the hammer...
            HammerProjectile hammer = proj as HammerProjectile;
            if (hammer != null)
            {
                _hammerProjectile = hammer;
                return;
            }

            // Could be the special that has to be cancel-able. (e.g. Mjolnir)
            if (proj.ProjectileMoveType == Projectile.MoveType.SpinAroundTarget)
            {
                _specialProjectile = proj;
                // Projectiles that spin around a target are made to circle him and are held so the
                // special can stop them.
                _specialProjectile.SetSpinTarget(this);
            }
        }

        public override Vector3 GetProjectileSpawnPosition(ProjectileSpawnInfo projectileSpawnInfo)
        {
            /* For Beta Ray Bill, if his hammer is gone and the anchor is not set, the projectile
             * spawns where the hammer was last seen.
             */
            if (_fsm.IsInState((byte)PlayerState.PowerAttack) && !HasHammer && string.IsNullOrEmpty(projectileSpawnInfo.AnchorName))
            {
                // Only reached when the hammer is out, so _hammerProjectile is set at this point.
                return _hammerProjectile.Position;
            }
            return base.GetProjectileSpawnPosition(projectileSpawnInfo);
        }

        protected override void SelectMovementState(float deltaTime, bool canGoIdle = true)
        {
            // If the (passive) hammer is out, then we can't move when we're on the ground.
            if (!IsActivePlayerObject && _fsm.IsInState((byte)PlayerState.Idle) && !HasHammer)
            {
                return;
            }

            base.SelectMovementState(deltaTime, canGoIdle);
        }

        public override void StartAttack(MeleeAttackStats attack, bool inMovement, HomingDataType dataType = HomingDataType.Normal, bool checkHoming = true, AttackPhase skipToAttackPhase = AttackPhase.Startup)
        {
            base.StartAttack(attack, inMovement, dataType, checkHoming, skipToAttackPhase);

            // It's a retaliation (Beta Ray Bill passive ability).
            if (CurrentAttackDamageInfo != null && _useRetaliationOnNextAttack)
            {
                // The damage type is cloned before it is changed, so the electric flag does not
                // leak into the shared attack data.
                CurrentAttackDamageInfo.DamageType          = CurrentAttackDamageInfo.DamageType.Clone();
                CurrentAttackDamageInfo.DamageType.Elemental = DamageType.ElementalFlag.Electric;
                // The retaliation is used up by the first attack that has damage info.
                _useRetaliationOnNextAttack = false;
            }
        }

        public void OnHammerReturnedWithHits()
        {
            // This only occurs if the passive is unlocked.
            if (!IsPassiveUnlocked)
            {
                return;
            }

            ReadyPassiveAbility();
        }

        #region Power Attack

        protected override void ReadyPassiveAbility()
        {
            base.ReadyPassiveAbility();
            _useRetaliationOnNextAttack = true;
        }

        protected override void ConsumePassiveAbility(bool timedOut)
        {
            base.ConsumePassiveAbility(timedOut);
            _useRetaliationOnNextAttack = false;
        }

        #endregion

        #region States

        public override void StatePowerAttack(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
            case StateStep.Begin:
                // The drain timer restarts with each power attack, so the first ammo tick comes a
                // full second after the throw.
                _thrownHammerTimer = 0f;
                break;
            }

            base.StatePowerAttack(stateStep, deltaTime);
        }

        protected override void StateSpecialAttack(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
            case StateStep.Begin:
                if (_hammerProjectile != null)
                {
                    // Starting the special recalls any thrown hammer at once and stops tracking
                    // it.
                    _hammerProjectile.Return(true);
                    _hammerProjectile = null;
                }
                break;
            case StateStep.Exec:
                // Once the spinning projectile is gone, the special skips straight to recovery.
                if (_specialProjectile != null && !_specialProjectile.Active) // if the attack is over and there are no projectiles out (no anchor or different animation)
                {
                    _specialProjectile = null;
                    Animator.Play(CurrentAttack.AnimNormal.AnimRecovery);
                    CurrentAttackPhase = AttackPhase.Recover;
                }
                // While the projectile spins, the loop animation repeats and the base state is not
                // run.
                if (CurrentAttackPhase == AttackPhase.Attack)
                {
                    if (_specialProjectile != null && Animator.Finished)
                    {
                        Animator.Play(CurrentAttack.AnimNormal.AnimLoop);
                    }
                    if (_specialProjectile != null)
                    {
                        return;
                    }
                }

                if (CurrentAttackPhase == AttackPhase.Recover && _specialProjectile != null) // force the projectile to stop when we can cancel.
                {
                    _specialProjectile.StopSpin();
                    _specialProjectile = null;
                }
                break;
            case StateStep.End:
                // A special interrupted while the projectile still spins stops it, so it does not
                // keep circling him.
                if (_specialProjectile != null) // only forcefully stop when the state is legit interrupted.
                {
                    _specialProjectile.StopSpin();
                    _specialProjectile = null;
                }
                break;
            }

            base.StateSpecialAttack(stateStep, deltaTime);
        }

        #endregion

        #endregion       
    }
}
