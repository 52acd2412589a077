/*
 * Chooses the animations for the character's current attack, moves that attack through its
 * anticipation, active and recovery phases, and decides whether each incoming hit is ignored,
 * parried, blocked, dodged, passed through a shield or applied as damage. UpdateAttack runs each
 * frame. It gets its animation names from GetAttackAnimationInfo, using flags from
 * GetCurrentAttackAnimationFlags, and calls OnAttackAnticEnd or OnAttackRecoveryStart at each
 * phase change; StopAttack and ClearAttackHoming reset that state. For incoming hits,
 * ProcessVulnerabilityBoxCollisionsDetected first masks the box indexes to -1. ApplyAttack or
 * ApplyAttackDirect then runs, and each first sets _isAttackAppliedDirectly, which
 * ShouldIgnoreAttack reads. The shield, parry, dodge and KO box tests all classify boxes through
 * GetVulnerabilityBoxInfo.
 */
namespace Paris.Game.Actor
{
    using Paris;
    using Paris.Engine;
    using Paris.Engine.Combat;
    using Paris.Engine.Damage;
    using Paris.Engine.GameObject;
    using Paris.Engine.Graphics;
    using Paris.Engine.Graphics.Animations;
    using Paris.Engine.Helper;
    using Paris.Engine.Networking;
    using Paris.Engine.Scene;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Paris.Game.Attacks;
    using Paris.Game.Effects;
    using Paris.Game.Damage;
    using Paris.Game.Combat;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;

    public abstract partial class Character : Actor2d, IDamageTaker, IHealthStat, IFreezable, IPushback, IShakable,
        IAutoScrollObject
    {
        /// <summary>
        /// Fills each of the four fields on its own, choosing from the aerial, moving or normal
        /// set. Aerial wins when its flag is set and that set has a non-empty ID for the field.
        /// Moving comes next, and normal is the fallback. Within the chosen set, Alternate picks
        /// the "2" variant only if that variant's ID is non-empty. Because each field checks its
        /// own ID, the start animation can come from the aerial set while the loop comes from the
        /// normal set. Example: Aerial|Alternate with AnimAerial2.AnimStart empty gives
        /// AnimAerial.AnimStart.
        /// </summary>
        public virtual AttackAnimationInfo GetAttackAnimationInfo(
            Animator2d attackAnimator,
            MeleeAttackStats attack,
            AttackAnimationFlags flags)
        {
            AttackAnimationInfo result = default;

            if (flags.HasFlag(AttackAnimationFlags.Aerial) && !string.IsNullOrEmpty(attack.AnimAerial.AnimStart.ID))
                result.AttackAnim = !flags.HasFlag(AttackAnimationFlags.Alternate) 
                    || string.IsNullOrEmpty(attack.AnimAerial2.AnimStart.ID) 
                    ? attack.AnimAerial.AnimStart.ID
                    : attack.AnimAerial2.AnimStart.ID;
            else if (flags.HasFlag(AttackAnimationFlags.Moving) && !string.IsNullOrEmpty(attack.AnimMoving.AnimStart.ID))
                result.AttackAnim = !flags.HasFlag(AttackAnimationFlags.Alternate) 
                    || string.IsNullOrEmpty(attack.AnimMoving2.AnimStart.ID) 
                    ? attack.AnimMoving.AnimStart.ID 
                    : attack.AnimMoving2.AnimStart.ID;
            else
                result.AttackAnim = !flags.HasFlag(AttackAnimationFlags.Alternate) 
                    || string.IsNullOrEmpty(attack.AnimNormal2.AnimStart.ID) 
                    ? attack.AnimNormal.AnimStart.ID 
                    : attack.AnimNormal2.AnimStart.ID;

            // The test here is on the loop ID of each set, not the start ID. A set with a start
            // but no loop falls through to the next set for this field.
            if (flags.HasFlag(AttackAnimationFlags.Aerial) && !string.IsNullOrEmpty(attack.AnimAerial.AnimLoop.ID))
                result.AttackAnimLoop = !flags.HasFlag(AttackAnimationFlags.Alternate) 
                    || string.IsNullOrEmpty(attack.AnimAerial2.AnimLoop.ID) 
                    ? attack.AnimAerial.AnimLoop.ID 
                    : attack.AnimAerial2.AnimLoop.ID;
            else if (flags.HasFlag(AttackAnimationFlags.Moving) && !string.IsNullOrEmpty(attack.AnimMoving.AnimLoop.ID))
                result.AttackAnimLoop = !flags.HasFlag(AttackAnimationFlags.Alternate) 
                    || string.IsNullOrEmpty(attack.AnimMoving2.AnimLoop.ID) 
                    ? attack.AnimMoving.AnimLoop.ID 
                    : attack.AnimMoving2.AnimLoop.ID;
            else
                result.AttackAnimLoop = !flags.HasFlag(AttackAnimationFlags.Alternate) 
                    || string.IsNullOrEmpty(attack.AnimNormal2.AnimLoop.ID) 
                    ? attack.AnimNormal.AnimLoop.ID 
                    : attack.AnimNormal2.AnimLoop.ID;

            // Uses the same conditions as the loop ID above, so the duration is always taken from
            // the set whose loop animation was chosen.
            if (flags.HasFlag(AttackAnimationFlags.Aerial) && !string.IsNullOrEmpty(attack.AnimAerial.AnimLoop.ID))
                result.LoopDuration = !flags.HasFlag(AttackAnimationFlags.Alternate) 
                    || string.IsNullOrEmpty(attack.AnimAerial2.AnimLoop.ID) 
                    ? attack.AnimAerial.GetLoopDuration(attackAnimator) 
                    : attack.AnimAerial2.GetLoopDuration(attackAnimator);
            else if (flags.HasFlag(AttackAnimationFlags.Moving) && !string.IsNullOrEmpty(attack.AnimMoving.AnimLoop.ID))
                result.LoopDuration = !flags.HasFlag(AttackAnimationFlags.Alternate) 
                    || string.IsNullOrEmpty(attack.AnimMoving2.AnimLoop.ID) 
                    ? attack.AnimMoving.GetLoopDuration(attackAnimator) 
                    : attack.AnimMoving2.GetLoopDuration(attackAnimator);
            else
                result.LoopDuration = !flags.HasFlag(AttackAnimationFlags.Alternate) 
                    || string.IsNullOrEmpty(attack.AnimNormal2.AnimLoop.ID) 
                    ? attack.AnimNormal.GetLoopDuration(attackAnimator) 
                    : attack.AnimNormal2.GetLoopDuration(attackAnimator);

            // Recovery is resolved the same way. An empty result here makes UpdateAttack end the
            // attack instead of playing a recovery animation.
            if (flags.HasFlag(AttackAnimationFlags.Aerial) && !string.IsNullOrEmpty(attack.AnimAerial.AnimRecovery.ID))
                result.AttackAnimRecovery = !flags.HasFlag(AttackAnimationFlags.Alternate) 
                    || string.IsNullOrEmpty(attack.AnimAerial2.AnimRecovery.ID) 
                    ? attack.AnimAerial.AnimRecovery.ID 
                    : attack.AnimAerial2.AnimRecovery.ID;
            else if (flags.HasFlag(AttackAnimationFlags.Moving) && !string.IsNullOrEmpty(attack.AnimMoving.AnimRecovery.ID))
                result.AttackAnimRecovery = !flags.HasFlag(AttackAnimationFlags.Alternate) 
                    || string.IsNullOrEmpty(attack.AnimMoving2.AnimRecovery.ID) 
                    ? attack.AnimMoving.AnimRecovery.ID 
                    : attack.AnimMoving2.AnimRecovery.ID;
            else
                result.AttackAnimRecovery = !flags.HasFlag(AttackAnimationFlags.Alternate) 
                    || string.IsNullOrEmpty(attack.AnimNormal2.AnimRecovery.ID) 
                    ? attack.AnimNormal.AnimRecovery.ID 
                    : attack.AnimNormal2.AnimRecovery.ID;

            return result;
        }

        public AttackAnimationFlags GetCurrentAttackAnimationFlags()
        {
            // Alternate is set when the counter is even. A counter of 0 or 2 gives Alternate, and
            // 1 or 3 gives the plain variant, so successive attacks switch between the two.
            return GetAttackAnimationFlags(AttackStartedInMovement, AttackStartedInAir, AttackAlternateCounter % 2 == 0);
        }

        public AttackAnimationFlags GetAttackAnimationFlags(bool inMovement, bool inAir, bool alternate)
        {
            // Each bool adds its own bit through OR. With all false the result is the zero value,
            // which GetAttackAnimationInfo treats as the normal set without alternation.
            return
                (inMovement ? AttackAnimationFlags.Moving : 0) |
                (inAir ? AttackAnimationFlags.Aerial : 0) |
                (alternate ? AttackAnimationFlags.Alternate : 0);
        }

        /// <returns>Returns whether attack is done or not.</returns>
        public bool UpdateAttack(float deltaTime, HomingDataType dataType = HomingDataType.Normal)
        {
            // With no attack there is nothing to advance, so this reports the attack as done.
            var currentAttack = CurrentAttack;
            if (currentAttack is null)
                return true;

            // The animation names are recomputed every frame from the current flags, so they
            // depend on AttackStartedInMovement, AttackStartedInAir and AttackAlternateCounter
            // staying fixed for the whole attack.
            var attackAnimator = GetAttackAnimator(CurrentAttack);
            var attackData = GetAttackAnimationInfo(attackAnimator, currentAttack, GetCurrentAttackAnimationFlags());

            // The homing timer slot is indexed by the cast enum value. A null slot means no homing
            // is active for that data type.
            if (_homingTimer[(int)dataType].HasValue)
            {
                _homingTimer[(int)dataType] -= deltaTime;

                if (_homingTimer[(int)dataType] <= 0)
                {
                    // When homing expires, both the vertical speed and its cap are zeroed so the
                    // homing climb or drop stops at once.
                    BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithY(0);
                    BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithY(0);

                    _homingTimer[(int)dataType] = null;

                    // Stops sending this slot's homing data once the slot is cleared locally.
                    Replication.ReplicateHomingData[(int)dataType] = false;
                }
            }

            // Finished animations are checked in order: start (or anything still in anticipation),
            // then the loop during recovery, then recovery. Each one either chains to the next
            // animation or ends the attack.
            if (attackAnimator.Finished)
            {
                // The anticipation-phase clause also advances the attack when the finished
                // animation is not the expected start animation.
                if (String.Equals(attackAnimator.CurrentAnimationName, attackData.AttackAnim, StringComparison.InvariantCultureIgnoreCase)
                    || CurrentAttackPhase == AttackPhase.Anticipation)
                {
                    if (!string.IsNullOrEmpty(attackData.AttackAnimLoop))
                    {
                        // The guard keeps OnAttackAnticEnd, and the pushback it applies, from
                        // running a second time if the phase is already Active.
                        if (CurrentAttackPhase != AttackPhase.Active)
                        {
                            OnAttackAnticEnd();
                        }

                        // A finished start with no loop animation ends the attack at once, so
                        // recovery is never reached on that path.
                        PlayAttackAnimation(currentAttack, attackData.AttackAnimLoop);
                    }
                    else
                        return true;
                }
                else if (CurrentAttackPhase == AttackPhase.Recovery && String.Equals(attackAnimator.CurrentAnimationName, attackData.AttackAnimLoop, StringComparison.InvariantCultureIgnoreCase) && string.IsNullOrEmpty(attackData.AttackAnimRecovery))
                {
                    // Ends the attack when the loop finishes during recovery and there is no
                    // recovery animation to play.
                    return true;
                }
                else if (String.Equals(attackAnimator.CurrentAnimationName, attackData.AttackAnimRecovery, StringComparison.InvariantCultureIgnoreCase))
                {
                    // A finished recovery animation always ends the attack.
                    return true;
                }
            }

            // The loop countdown runs only while the loop animation is playing, the timer is
            // non-null and the character is not frozen, so a freeze pauses the attack's duration.
            if (String.Equals(attackAnimator.CurrentAnimationName, attackData.AttackAnimLoop, StringComparison.InvariantCultureIgnoreCase) &&
                AttackLoopTimer != null && IsFrozen == false)
            {
                AttackLoopTimer -= deltaTime;

                // When the countdown reaches zero, the attack moves to recovery if there is one;
                // otherwise it ends.
                if (AttackLoopTimer <= 0)
                {
                    if (!string.IsNullOrEmpty(attackData.AttackAnimRecovery))
                    {
                        // The guard keeps the recovery hook from firing again if the phase was
                        // already switched.
                        if (CurrentAttackPhase != AttackPhase.Recovery)
                        {
                            OnAttackRecoveryStart();
                        }
                        
                        PlayAttackAnimation(currentAttack, attackData.AttackAnimRecovery);
                    }
                    else
                        return true;
                }
            }

            // False means the attack is still in progress and UpdateAttack should be called again
            // next frame.
            return false;
        }

        protected virtual void OnAttackAnticEnd()
        {
            // Switches to the active phase first. The displacement below applies only when the
            // character is on the ground or the attack sets BypassGroundCheckForDisplacement.
            CurrentAttackPhase = AttackPhase.Active;

            if (CurrentAttack != null)
            {
                if (IsOnGround || CurrentAttack.BypassGroundCheckForDisplacement)
                {
                    // The horizontal lunge needs a non-empty displacement, and it needs the
                    // character to be moving or the attack to allow displacement while stationary.
                    if (!CurrentAttack.HorizontalDisplacement.IsEmpty &&
                        (!IsStationary || CurrentAttack.DisplacementWhenStationary))
                    {
                        // Multiplying the direction by HorizontalValue makes the pushback follow
                        // the character's horizontal sign, so the lunge goes the way the character
                        // faces.
                        InitializePushback(CurrentAttack.HorizontalDisplacement, Vector3.UnitX * HorizontalValue);
                        ApplyPushback(null);
                    }
                }

                // Vertical attacker movement is separate from the ground check, so it applies in
                // the air as well.
                if (CurrentAttack.AttackerVerticalMovementEnabledDelivery)
                    ApplyAttackVerticalMovement();
            }
        }

        protected virtual void OnAttackRecoveryStart()
        {
            // Only records the phase. UpdateAttack reads it to choose between the loop and
            // recovery branches.
            CurrentAttackPhase = AttackPhase.Recovery;
        }

        public virtual void StopAttack(bool isContinuingAttack = false)
        {
            // While _keepAttackDataOnPacketRead is set, the whole reset is skipped and the attack
            // state is left as it is.
            if (!_keepAttackDataOnPacketRead)
            {
                // A continuing attack keeps CurrentAttack but still clears the phase, timer,
                // homing and damage info below.
                if (!isContinuingAttack)
                {
                    CurrentAttack = null;
                }

                // The damage info is reset before the reference is dropped, so any state it holds
                // is cleared as well.
                CurrentAttackDamageInfo?.Reset();
                CurrentAttackDamageInfo = null;
                CurrentAttackPhase = AttackPhase.None;
                AttackLoopTimer = null;
                ClearAttackHoming();
                AttackShotIndex = 0;

                // Attack armor is turned back on whenever an attack stops.
                _isAttackArmorActive = true;
            }
        }

        public void ClearAttackHoming()
        {
            // Clears both homing slots, the same two that UpdateAttack indexes through the
            // HomingDataType cast, and stops replicating each one.
            for (var dataType = 0; dataType < 2; dataType++)
            {
                _homingTimer[dataType] = null;
                _homingTarget[dataType] = null;
                _homingSpeedY[dataType] = 0f;

                Replication.ReplicateHomingData[dataType] = false;
            }
        }
        
        protected override bool ShouldIgnoreAttack(DamageInfo dmg)
        {
            // Checks run in order, and the first one that matches makes the hit ignored. True
            // means the hit is skipped entirely.
            if (base.ShouldIgnoreAttack(dmg))
                return true;
            
            // Projectiles that have not been deflected are ignored when this character is off
            // screen, when it fired them, or when it is in their ignore list. A deflected
            // projectile skips these checks and can hit its own shooter.
            if (dmg.Owner is Projectile projectile && !projectile.WasDeflected)
            {
                if (!IsVisibleOnScreen ||
                    projectile.Owner == this ||
                    projectile.ObjectsToIgnore?.Any(x => x == this) == true)
                    return true;
            }

            // in this case, the damage can be processed later when ApplyAttack is called
            // a workaround to when a car bounces after hitting a character, so the character can lose during a thrown grab
            if (dmg?.Owner is Character owner && owner.GrabTarget == this && owner.GrabAttackAffectsGrabTarget == false && _isAttackAppliedDirectly == false)
                return true;

            // This may be null when the damage is a plain DamageInfo; the multi-hit checks below
            // only run when it is not null.
            var dmgEx = dmg as DamageInfoEx;
            
            // This applies only to hits routed through ApplyAttack, because ApplyAttackDirect sets
            // _isAttackAppliedDirectly to true before calling here.
            if (dmg?.Owner is Character owner2 && this.IsThrownByOpponent && !this._hasBounced && this.SyncedThrownReactionInstigator == owner2
                && dmgEx.IsUsedForGrabDetection == false && _isAttackAppliedDirectly == false) // hacky attempt to prevent a damage after multi-hit while carried
                return true;
                
            // Multi-hit rules apply only to damage with a hit count above zero or an infinite
            // count.
            if (dmgEx != null)
            {
                // multi hit checks
                if (dmg.MultiHitCount > 0 || dmg.MultiHitInfinite)
                {
                    // On a boss, a finite multi-hit that would knock down has its knockdown turned
                    // off. Knockdown is restored only when the MultiHitEvent already recorded for
                    // this AttackID has a MultiHitQuantity of 1 or less. On any other character,
                    // the attack is ignored once a MultiHitEvent is recorded for its AttackID, so
                    // only the first hit lands.
                    if (dmgEx.MultiHitBossOnly)
                    {
                        if (this is Boss) 
                        {
                            if (!dmg.MultiHitInfinite && dmgEx.Attack.DamageType.GetDamageType().DoesKnockdown)
                            {
                                dmgEx.IsKnockdown = false;
                                
                                if (_hitsProcessed.TryGetValue(dmg.AttackID, out var hit) && hit is MultiHitEvent multiHitEvent && multiHitEvent.MultiHitQuantity <= 1)
                                    dmgEx.IsKnockdown = true;
                            }
                        }   
                        else if (_hitsProcessed.TryGetValue(dmg.AttackID, out var hit) && hit is MultiHitEvent)
                        {
                            return true;
                        }
                    }
                }
            }
            
            return false;
        }
        
        public override AttackResult ApplyAttackDirect(Vector3 origin, DamageInfo dmg, int vulnerabilityBoxIndex = -1)
        {
            // The flag is set before ShouldIgnoreAttack so the grab and thrown-character
            // exceptions there do not block direct hits.
            _isAttackAppliedDirectly = true;
            
            if (ShouldIgnoreAttack(dmg))
                return AttackResult.Unaffected;

            var dmgEx = dmg as DamageInfoEx;

            // Without attack data, the hit direction is judged relative to the pivot. The last
            // argument gives the side: a victim at X=10 hit from X=4 gets sign +1.
            var hitDirectionReaction = dmgEx?.Attack?.HitDirectionType ?? 
                                       HitDirectionReaction.RelativeToPivot; // default
            var attackResult = new AttackResultEx(this, dmgEx)
            {
                Normal = Vector3.UnitX *
                         AttackResultEx.GetHitDirection(hitDirectionReaction, 
                             dmgEx?.Owner, this, Math.Sign(Position.X - origin.X))
            };
            
            // A body shield, or a hit on a shield or full-guard box, goes through shield
            // processing. A blocked hit returns Unaffected here, and only a hit that passed
            // through the shield goes on to damage.
            if (HasBodyShield || (vulnerabilityBoxIndex >= 0 && IsShieldBox(vulnerabilityBoxIndex)))
            {
                if (!ProcessIncomingShieldAttack(dmg?.Owner, -1, dmgEx, vulnerabilityBoxIndex, attackResult))
                    return AttackResult.Unaffected;

                if (!attackResult.PassedThroughShield)
                    return AttackResult.Unaffected;
            }
            
            // The hit is recorded before damage so that later multi-hit checks in
            // ShouldIgnoreAttack see this AttackID.
            AddHitToProcessed(dmg);
            LastAttacker = dmg?.Owner;

            // Damage is cut to an int before the test, so 0.6 becomes 0 and deals nothing unless
            // CanKillAtZeroDamage is set.
            var damageCanBeDealt = (int) dmgEx?.GetEffectiveDamage(this).Damage > 0 ||
                                   dmg.DamageProperties.HasFlag(DamageFlag.CanKillAtZeroDamage);
            
            // True when there is no current attack or the current attack is not marked
            // IsInvincible; damage is applied only when this is true.
            var isInvincible = CurrentAttack?.IsInvincible != true;

            // A projectile whose attack cannot hurt its owner deals no damage to the character
            // that owns it.
            if (dmg?.Owner is Projectile dmgProjectile && dmgProjectile.CurrentAttack != null && dmgProjectile.CurrentAttack.CanHurtOwner == false)
                damageCanBeDealt = damageCanBeDealt && (dmgProjectile.Owner != this);

            if (damageCanBeDealt && isInvincible)
            {
                var instantKo = IsInstantKOBox(vulnerabilityBoxIndex);
            
                InternalHurt(dmgEx, attackResult, instantKo);
                // Only this direct path marks the damage as having hit.
                dmg.HasHit = true; // landed, as a hit through the attack boxes
                return attackResult;
            }

            return AttackResult.Unaffected;
        }

        /// <summary>
        /// <para>Determines whether the character can automatically block the attack,
        /// without actually pressing any button. That is, has the attack been done
        /// towards the back of the target character? Does it have a shield that can
        /// block the type of attack?</para>
        /// </summary>
        /// <param name="attacker">Attacking GameObject2d</param>
        /// <param name="attackBoxIndex">Attack box index used when <paramref name="attacker"/>
        /// is an <see cref="AnimatedGameObject"/>, otherwise null</param>
        /// <param name="dmg">Attack Damage info</param>
        /// <param name="vulnerabilityBoxIndex">Vulnerability box index used if available</param>
        /// <returns>True if it can be auto blocked, false if not</returns>
        public virtual bool CanAutoBlockAttack(GameObject2d attacker, int? attackBoxIndex, DamageInfoEx dmg,
            int? vulnerabilityBoxIndex)
        {
            // The base character never auto-blocks; subclasses override this to add automatic
            // blocking.
            return false;
        }

        /// <summary>
        /// There are three outcomes. False means no shield outcome, which callers treat as
        /// Unaffected. True with PassedThroughShield unset means blocked. True with
        /// PassedThroughShield set means the hit goes on to damage.
        /// </summary>
        protected bool ProcessIncomingShieldAttack(GameObject2d attacker, int attackBoxIndex, DamageInfoEx dmg,
            int vulnerabilityBoxIndex, AttackResultEx attackResult)
        {
            // Skip grab attacks colliding with detection box, unless explicitly allowed.
            if (dmg.IsUsedForGrabDetection && dmg.CanBeBlocked)
                return false;

            // obs: auto block works even when shield block is None or Shield

            var canAutoBlock = CanAutoBlockAttack(attacker, attackBoxIndex, dmg, vulnerabilityBoxIndex);
            // A hit breaks the shield when it is marked as a breaker, or when the shield type is
            // None and the hit cannot be blocked. Example: None with CanBeBlocked false passes
            // straight through.
            var shieldBreaker = dmg.IsShieldBreaker || (ShieldBlockType == ShieldType.None && !dmg.CanBeBlocked);
            
            // A hit that is not a breaker, or that can be auto-blocked, is blocked only if
            // auto-block applies, the hit is blockable, or the shield type is Shield. An
            // unblockable hit against any other shield type returns false.
            if (canAutoBlock || !shieldBreaker)
            { 
                if (canAutoBlock || dmg.CanBeBlocked || ShieldBlockType == ShieldType.Shield)
                {
                    // The hit is recorded as processed even when blocked, so the same attack is
                    // not blocked again.
                    AddHitToProcessed(dmg);

                    BlockIncomingAttack(dmg, attackResult);

                    return true;
                }

                return false;
            }
            else
            {
                // The hit is marked as passing through so the caller goes on to apply damage.
                attackResult.PassedThroughShield = true;
                
                return true;
            }
        }
        
        private bool WasHitInValidShieldBox(AnimatedGameObject animatedAttacker, int vulnerabilityBoxIndex)
        {
            // A body shield counts every box as a valid shield hit, whatever the direction.
            if (HasBodyShield)
                return true;
            
            var box = GetVulnerabilityBoxInfo(vulnerabilityBoxIndex);
            if (box == null)
                return false;

            // For a shield box, a moving projectile or a moving airborne attacker is judged by its
            // direction of travel. Otherwise both sides must face each other.
            if (box.BoxType == Animator2dData.HitBox.HitBoxType.Shield)
            {
                // Vulnerability x attack and facing direction check if:
                // 1 - it's a projectile and moving to the left
                // 2 - it's a character and is not on the ground (special attack or air attack)
                if (animatedAttacker is Projectile attackerProjectile)
                {
                    var speed = attackerProjectile.BodyComponent.Displacement.Speed.X;     
                    
                    // Travel toward negative X counts only if this character faces right, so the
                    // shield holds only against hits coming at its front. Example: speed -3 while
                    // facing right is valid.
                    if (speed != 0f)
                        return speed < 0f == IsFacingRight;
                }
                
                if (animatedAttacker is Character attackerCharacter)
                {
                    if (!attackerCharacter.IsOnGround)
                    {
                        var speed = attackerCharacter.BodyComponent.Displacement.Speed.X;
                        
                        if (speed != 0f)
                            return speed < 0f == IsFacingRight;
                    }
                }
                
                // && binds tighter than ||, so a null attacker is always valid, and any other
                // attacker needs both sides to face each other.
                return animatedAttacker == null || IsFacing(animatedAttacker) && animatedAttacker.IsFacing(this); 
            }
            // A full-guard box blocks from any direction.
            if (box.BoxType == Animator2dData.HitBox.HitBoxType.FullGuard)
                return true;

            return false;
        }

        private bool WasHitInValidParryBox(AnimatedGameObject animatedAttacker, int vulnerabilityBoxIndex)
        {
            // Uses the same direction rules as the shield test, but with no body-shield or
            // projectile case. Only Shield boxes qualify, not FullGuard.
            var box = GetVulnerabilityBoxInfo(vulnerabilityBoxIndex);
            if (box != null && box.BoxType == Animator2dData.HitBox.HitBoxType.Shield)
            {
                if (animatedAttacker is Character attackerCharacter)
                {
                    if (!attackerCharacter.IsOnGround)
                    {
                        var speed = attackerCharacter.BodyComponent.Displacement.Speed.X;
                        
                        if (speed != 0f)
                            return speed < 0f == IsFacingRight;
                    }
                }
                
                return animatedAttacker == null || IsFacing(animatedAttacker) && animatedAttacker.IsFacing(this); 
            }

            return false;
        }
        
        protected bool WasHitInValidDodgeBox(AnimatedGameObject animatedAttacker, int vulnerabilityBoxIndex)
        {
            var box = GetVulnerabilityBoxInfo(vulnerabilityBoxIndex);
            // A perfect-dodge box counts with no direction check.
            if (box != null && box.BoxType == Animator2dData.HitBox.HitBoxType.PerfectDodge)
                return true;

            return false;
        }

        public bool IsShieldBox(int vulnerabilityBoxIndex)
        {
            var box = GetVulnerabilityBoxInfo(vulnerabilityBoxIndex);
            // Full-guard boxes count as shield boxes here, which sends ApplyAttackDirect into
            // shield processing for them.
            if (box != null && (box.BoxType == Animator2dData.HitBox.HitBoxType.Shield ||
                                box.BoxType == Animator2dData.HitBox.HitBoxType.FullGuard))
                return true;

            return false;
        }

        public bool IsInstantKOBox(int vulnerabilityBoxIndex)
        {
            var box = GetVulnerabilityBoxInfo(vulnerabilityBoxIndex);
            // A missing box, for example index -1, is never an instant-KO box.
            return box != null && box.BoxType == Animator2dData.HitBox.HitBoxType.InstantKO;
        }

        public override void ProcessAttackBoxCollisionsDetected(GameObject2d victim, List<int> vulnerabilityBoxIndexes)
        {
            // Online, a character thrown by an opponent, holding reaction authority but not
            // authority, and whose thrower is not the local authority has every attack-box hit set
            // to -1, so none of those hits is processed on this side.
            if (NetworkManagerBase.Singleton.IsConnected &&
                this.IsThrownByOpponent &&
                this.HasReactionAuthority == true &&
                this.HasAuthority == false &&
                this.SyncedThrownReactionInstigator?.HasAuthority != true)
            {
                for (int i = 0; i < vulnerabilityBoxIndexes.Count; i++)
                    vulnerabilityBoxIndexes[i] = -1;
            }
        }
        
        public override void ProcessVulnerabilityBoxCollisionsDetected(DamageInfo dmg, List<int> vulnerabilityBoxIndexes, out bool dodged)
        {
            // Box indexes set to -1 are dropped from processing. Each shield setup filters the
            // list in place.
            var dmgEx = dmg as DamageInfoEx;
            dodged = false;

            // Allow blocking to occur only for the first detected collision:
            if (dmgEx != null && ShieldSetup == ShieldSetupType.ShieldBlocker)
            {
                var shieldBoxIndex = -1;

                // Keeps only the first valid shield box: [2,5,7] with 5 valid becomes [-1,5,-1],
                // so the shield alone takes the hit.
                foreach (var index in vulnerabilityBoxIndexes)
                {
                    bool validShieldBox = WasHitInValidShieldBox(dmg.Owner as AnimatedGameObject, index);

                    if (validShieldBox)
                    {
                        shieldBoxIndex = index;
                        break;
                    }
                }

                if (shieldBoxIndex != -1)
                {
                    for (int i = 0; i < vulnerabilityBoxIndexes.Count; i++)
                    {
                        if (vulnerabilityBoxIndexes[i] != shieldBoxIndex)
                            vulnerabilityBoxIndexes[i] = -1;
                    }
                }
            }
            else if (dmgEx != null && ShieldSetup == ShieldSetupType.WeakSpots)
            {
                bool foundInvalidBox = false;
                var shieldBoxIndex = -1;
                
                // The last valid shield box found is remembered, and the flag notes whether any
                // non-shield box was hit as well.
                foreach (var index in vulnerabilityBoxIndexes)
                {
                    bool validShieldBox = WasHitInValidShieldBox(dmg.Owner as AnimatedGameObject, index);
                    
                    if (validShieldBox)
                        shieldBoxIndex = index;
                    else
                        foundInvalidBox = true;
                }
                
                // When a weak spot and a shield box are hit together, the shield box is removed so
                // the weak spot takes the hit: [2,5] with 5 valid becomes [2,-1]. If only shield
                // boxes were hit, the list is left as it is.
                if (foundInvalidBox && shieldBoxIndex != -1)
                {
                    for (int i = 0; i < vulnerabilityBoxIndexes.Count; i++)
                    {
                        if (vulnerabilityBoxIndexes[i] == shieldBoxIndex)
                            vulnerabilityBoxIndexes[i] = -1;
                    }
                }
            }
            else if (dmgEx != null && ShieldSetup == ShieldSetupType.PerfectDodger)
            {   
                // A perfect dodger only reports a dodge when any box is a dodge box and leaves the
                // indexes untouched.
                foreach (var index in vulnerabilityBoxIndexes)
                {
                    bool validDodgeBox = WasHitInValidDodgeBox(dmg.Owner as AnimatedGameObject, index);

                    if (validDodgeBox)
                    {
                        dodged = true;
                        break;
                    }
                }
            }
        }
        
        public override AttackResult ApplyAttack(GameObject2d attacker, int attackBoxIndex, DamageInfo dmg, int vulnerabilityBoxIndex)
        {
            // Clearing the flag lets ShouldIgnoreAttack apply its grab and thrown-character
            // exceptions to this box-based hit.
            _isAttackAppliedDirectly = false;
            
            if (ShouldIgnoreAttack(dmg))
                return AttackResult.Unaffected;

            var vulBoxGo = GetVulnerabilityBox(vulnerabilityBoxIndex, true); // it can be the Skeleton
            var dmgEx = dmg as DamageInfoEx;

            //create an AttackResultEx with info already in (mobile-casual / for knockback)
            var attackResult = CreateDefaultAttackResult(attacker, attackBoxIndex, dmgEx, vulnerabilityBoxIndex);

            // Incoming hits are handled in order: parry, then manual block, then shield
            // processing, then sticky projectile, then grab detection, then damage.
            LastAttacker = attacker;
            
            // A parry needs a parryable hit, a valid parry box and a successful parry state, and
            // it takes priority over blocking.
            if (dmgEx.CanBeParried && WasHitInValidParryBox(dmg.Owner as AnimatedGameObject, vulnerabilityBoxIndex)
                && IsSuccessfulParry)
            {
                AddHitToProcessed(dmg);

                ParryIncomingAttack(dmgEx, attackResult);
                
                return attackResult;
            }
            
            // A manual block needs a blockable hit, a valid shield box and a successful block
            // state.
            if (dmgEx.CanBeBlocked && WasHitInValidShieldBox(dmg.Owner as AnimatedGameObject, vulnerabilityBoxIndex)
                && IsSuccessfulBlock)
            {
                AddHitToProcessed(dmg);

                BlockIncomingAttack(dmgEx, attackResult);

                return attackResult;
            }
            
            // Shield boxes that were not parried or manually blocked still go through the
            // automatic shield rules.
            if (WasHitInValidShieldBox(dmg.Owner as AnimatedGameObject, vulnerabilityBoxIndex))
            {
                if (!ProcessIncomingShieldAttack(attacker, attackBoxIndex, dmgEx, vulnerabilityBoxIndex, attackResult))
                {
                    var dmgEx2 = dmg as DamageInfoEx;
                    
                    // ProcessIncomingShieldAttack returns false at once for blockable grab
                    // detection. This branch keeps that result from being turned into Unaffected,
                    // and the PassedThroughShield check below then decides whether processing
                    // continues.
                    if (dmgEx2 != null && dmgEx2.IsUsedForGrabDetection && dmgEx2.CanBeBlocked)
                    {
                        attackResult.Result = AttackResult.Hit; // workaround to count this grab as successful on the attacker's side
                    }
                    else
                    {
                        return AttackResult.Unaffected;
                    }
                }
                    

                if (!attackResult.PassedThroughShield)
                    return attackResult;
            }

            // A sticky projectile that has not been deflected attaches to a living victim
            // character, even before damage is decided.
            if (dmg.Owner is Projectile attackerProjectile && attackerProjectile.IsProjectileSticky 
                                                           && !attackerProjectile.WasDeflected 
                                                           && attackResult.Victim != null)
            {
                // Turning projectile into a sub-object and add it to victim
                if (attackResult.Victim is Character victimCharacter && !attackerProjectile.IsDead)
                {
                    attackerProjectile.OnStickToTarget(victimCharacter);
                }
            }
            
            AddHitToProcessed(dmg);

            // A grab detection hit takes no damage: a character that can be grabbed tells the attacker it is grabbed.
            if (dmgEx != null && dmgEx.IsUsedForGrabDetection && CanCurrentlyBeGrabbed)
            {
                attackResult.Result = AttackResult.OutcomeType.Grabbed;
                return attackResult;
            }

            // Precedence is (damage > 0 and not CannotBeBlocked) or CanKillAtZeroDamage. Example:
            // 5 damage flagged CannotBeBlocked deals nothing here unless CanKillAtZeroDamage is
            // also set, unlike the direct path.
            var damageCanBeDealt = (int)dmgEx?.GetEffectiveDamage(this).Damage > 0 &&
                                   !dmg.DamageProperties.HasFlag(DamageFlag.CannotBeBlocked) ||
                                   dmg.DamageProperties.HasFlag(DamageFlag.CanKillAtZeroDamage);
            
            var isInvincible = CurrentAttack?.IsInvincible != true;

            if (damageCanBeDealt && isInvincible)
            {
                // The float test counts a hit only for positive damage. A zero-damage kill is not
                // registered, while 0.5 is registered even though the int test above fails.
                if (dmgEx != null && dmgEx.GetEffectiveDamage(this).Damage > 0f)
                    RegisterHit();
                
                // An instant-KO box hit passes instantKo to InternalHurt.
                var instantKo = IsInstantKOBox(vulnerabilityBoxIndex);
                
                InternalHurt(dmgEx, attackResult, instantKo);
            }

            return attackResult;
        }
        
        public override void DodgeAttack(GameObject2d attacker, int attackBoxIndex, DamageInfo dmg, int vulnerabilityBoxIndex)
        {
            // Dodges skip ShouldIgnoreAttack and do not record the hit as processed. They only
            // build the default result and pass it on.
            var dmgEx = dmg as DamageInfoEx;
            
            // create an AttackResultEx with info already in (mobile-casual / for knockback)
            var attackResult = CreateDefaultAttackResult(attacker, attackBoxIndex, dmgEx, vulnerabilityBoxIndex);
            
            DodgeIncomingAttack(dmgEx, attackResult);
        }

        public static Rectangle GetAdjustedIncomingAttackBox(bool is3D, float selfY, float attackerY, Rectangle attackBox)
        {
            // In 3D the box is shifted by the depth difference, cut to an int. Example: self 120.7
            // and attacker 100 shift Y by 20. Rectangle is a struct, so the caller's box is not
            // changed.
            if (is3D)
            {
                var yDif = selfY - attackerY;
                attackBox.Offset(0, (int)yDif);
            }

            return attackBox;
        }
    }
}
