/*
 * Drives a character's physical reactions to being knocked down or thrown, along with its
 * reinforced armor bar and the effects tied to status effects. A knockdown runs in this order:
 * PauseKnockdownHit or UpdateKnockdownHit sets the launch velocity once, PostUpdateKnockdownHit
 * handles bounces each frame, StartKnockdownBounce fires on ground contact, and StopKnockdownHit
 * restores the state. A throw runs in a similar order: StartThrown stores the impulses, DoThrow
 * applies them, then UpdateThrown, StartThrownBounce and StopThrown follow. Both paths share
 * _currentHitReceivedResult, HasStartedHitReaction and _cameraCollisionsEnabledBeforeHit, which
 * records the camera collision flag from before the reaction so the stop methods can put it back.
 * Status effect callbacks spawn, advance and retire pooled FX, and they apply cosmic-hold damage
 * ticks and health regeneration.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Scene;
using Paris.Engine.Effects;
using Paris.Engine.Graphics;
using Paris.Engine.Combat;
using Paris.Game.Combat;
using Paris.Game.Damage;
using Paris.Engine.Messaging;
using Paris.Engine.Networking;
using Paris.Game.Data;
using Paris.Engine.Data;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Paris.Engine.Audio;
using Paris.Engine.Physic;

using Paris.Game.Attacks;

namespace Paris.Game.Actor
{
	/// <summary>
	/// Generic character class.
	/// </summary>
	public abstract partial class Character : Actor2d, IDamageTaker, IHealthStat, IFreezable, IPushback, IShakable, IAutoScrollObject
	{
        #region Hit reaction

        /// <summary>
        /// Applies the knockdown launch only once per reaction, because HasStartedHitReaction stays
        /// true until ResetKnockdownHit clears it. Nothing happens while the character is frozen or
        /// while PauseKnockdownHit has paused the hit.
        /// </summary>
        public void UpdateKnockdownHit(float deltaTime)
        {
            if (!IsFrozen && !HasStartedHitReaction && !_isKnockdownHitPaused)
            {
                if (_currentHitReceivedResult != null)
                {
                    // Only extended damage info carries knockdown impulses. A blocked hit, or any
                    // other info type, discards the stored result instead, so StartKnockdownBounce
                    // later sees null and uses its default bounce.
                    DamageInfoEx damageInfo = _currentHitReceivedResult.DamageInfo as DamageInfoEx;
                    if (damageInfo != null && _currentHitReceivedResult.Result != (int)AttackResults.BLOCK)
                    {
                        // friction
                        Impulse fric = _customKnockdownHorizontalImpulse ?? damageInfo.KnockdownHorizontalImpulse;

                        // A custom impulse takes priority over the attack's impulse separately for
                        // each axis. StopKnockdownHit clears both custom impulses, so the next
                        // knockdown falls back to the attack values.
                        Impulse rise = _customKnockdownVerticalImpulse ?? damageInfo.KnockdownVerticalImpulse;

                        //set velocities
                        float impulseScale = CurrentKnockdownImpulseScale;
                        // With no direction set, the character is pushed against its facing
                        // (-HorizontalValue) and gets no depth speed. With a direction from
                        // SetKnockdownDirection, the horizontal speed is split across X and depth
                        // Y; for example, speed 200 with direction (0.6, 0.8) gives X 120 and Y
                        // 160, both then multiplied by impulseScale.
                        if (!_knockdownHasDirection)
                            BodyComponent.Displacement.Speed = new Vector3(fric.Speed * -HorizontalValue, 0, rise.Speed) * impulseScale;
                        else
                            BodyComponent.Displacement.Speed = new Vector3(fric.Speed * _knockdownDirection.X, fric.Speed * _knockdownDirection.Y, rise.Speed) * impulseScale;

                        // A deceleration of zero makes the X and Y caps follow the launch speed.
                        // Any nonzero deceleration sets both caps to zero.
                        float valueX = (fric.Deceleration == 0f) ? BodyComponent.Displacement.Speed.X : 0;
                        float valueY = (fric.Deceleration == 0f) ? BodyComponent.Displacement.Speed.Y : 0;
                        BodyComponent.Displacement.MaxSpeed = new Vector3(valueX * impulseScale, valueY * impulseScale, GravityMaxSpeed);

                        // The deceleration uses the absolute value of each direction component, so
                        // each axis slows in proportion to its share of the push whatever the
                        // sign. Z always carries gravity.
                        if (!_knockdownHasDirection)
                            BodyComponent.Displacement.Acceleration = new Vector3(fric.Deceleration, 0, GravityAcceleration);
                        else
                            BodyComponent.Displacement.Acceleration = new Vector3(fric.Deceleration * Math.Abs(_knockdownDirection.X), fric.Deceleration * Math.Abs(_knockdownDirection.Y), GravityAcceleration);

                        // Records whether the instigator allows the pushback to be mirrored, and
                        // arms a one-frame wait. CheckKnockdownPushbackMirror, called from
                        // PostUpdateKnockdownHit, uses both values.
                        Character instigatorCharacter = _currentHitReceivedResult.Instigator as Character;
                        _checkKnockdownPushbackMirror = instigatorCharacter?.CanPushbackBeMirrored ?? false;
                        _waitFrameForKnockdownPushbackMirror = true;
                    }
                    else
                        _currentHitReceivedResult = null;
                }

                // The camera collision flag is added only while the character is on screen.
                // StopKnockdownHit removes it again.
                if (IsVisibleOnScreen && CanCollideWithCamera)
                    BodyComponent.CollisionMask |= CollisionFlag.Camera;

                // Set even when there was no hit result, so the launch step runs at most once
                // until the next reset.
                HasStartedHitReaction = true;
            }
        }
        /// <summary>
        /// Marks the reaction as started and paused so UpdateKnockdownHit does not launch. In a
        /// networked session, if the instigator's remote role is Authority and this character is
        /// not already in knockdown, it stores the result as pending and starts the knockdown
        /// directly.
        /// </summary>
        public void PauseKnockdownHit(GameObject2d instigator, AttackResultEx result)
        {
            HasStartedHitReaction = true;
            _isKnockdownHitPaused = true;
            if (NetworkManagerBase.Singleton.IsConnected)
            {
                if (instigator != null)
                {
                    if (instigator.RemoteRole == NetworkRole.Authority && IsInStateKnockdown == false)
                    {
                        _pendingHitReceivedResult = result;
                        
                        StartKnockdownHit();
                    }
                }
            }
        }
        /// <summary>
        /// Clears both guards so the next UpdateKnockdownHit applies a fresh launch.
        /// </summary>
        public void ResetKnockdownHit()
        {
            HasStartedHitReaction = false;
            _isKnockdownHitPaused = false;
        }
        /// <summary>
        /// Does wall and camera bouncing and the deferred mirror check only after a reaction has
        /// started.
        /// </summary>
        public void PostUpdateKnockdownHit(float deltaTime)
        {
            if (HasStartedHitReaction)
            {
                BounceOffCameraBoundsAndWalls();
                CheckKnockdownPushbackMirror();
            }
        }

        /// <summary>
        /// Ends the knockdown. It makes the character hurtable again when knockdown grants
        /// invulnerability, and it resets every piece of knockdown state set by the methods above.
        /// </summary>
        public void StopKnockdownHit()
        {
            if (KnockdownGrantInvulnerability)
                CanBeHurt = true;
            
            // Always clears the camera flag first, then restores it only if StartThrown recorded
            // the state from before the reaction. When nothing was recorded, the flag stays off.
            BodyComponent.CollisionMask &= ~CollisionFlag.Camera;
            if (_cameraCollisionsEnabledBeforeHit != null)
            {
                BodyComponent.CollisionMask |= _cameraCollisionsEnabledBeforeHit.Value ? CollisionFlag.Camera : 0;
                _cameraCollisionsEnabledBeforeHit = null;
            }

            _knockdownHasDirection = false;
            _knockdownDirection = Vector2.Zero;
            // Starts the post-recovery ignore timer from its full duration.
            _knockdownPostRecoveryIgnoreTimer = KnockdownPostRecoveryIgnoreDuration;
            _currentHitReceivedResult = null;
            // Stops replicating the hit result, since _currentHitReceivedResult has just been
            // cleared.
            Replication.ReplicateCurrentHitReceivedResult = false;

            IsThrownByOpponent = false;
            CurrentAttackDamageInfo = null;

            _customKnockdownVerticalImpulse = null;
            _customKnockdownHorizontalImpulse = null;
            _isKnockdownHitPaused = false;
        }
        /// <summary>
        /// The vector is used as given, so a non-unit vector scales the launch; (2, 0) doubles the
        /// X speed. The direction stays in effect until StopKnockdownHit clears it.
        /// </summary>
        public void SetKnockdownDirection(Vector2 dir)
        {
            _knockdownDirection = dir;
            _knockdownHasDirection = true;
        }

        /// <summary>
        /// Ground bounce after a knockdown launch. It starts from the character's default bounce
        /// impulses; when useFactor is set and a hit result exists, the attack's bounce factor
        /// scales the bounce and any non-empty override impulses replace the defaults.
        /// </summary>
        public void StartKnockdownBounce(bool useFactor = true)
        {
            float fact = 1.0f;

            Impulse bounceHorizontal = GroundHorizontalBounce;
            Impulse bounceVertical = GroundVerticalBounce;

            if (useFactor && _currentHitReceivedResult != null)
            {
                DamageInfoEx damageInfo = _currentHitReceivedResult.DamageInfo as DamageInfoEx;
                if (damageInfo != null)
                {
                    fact = damageInfo.KnockdownGroundBounceFactor;
                    
                    if (!damageInfo.KnockdownGroundHorizontalBounceOverride.IsEmpty)
                        bounceHorizontal = damageInfo.KnockdownGroundHorizontalBounceOverride;
                    if(!damageInfo.KnockdownGroundVerticalBounceOverride.IsEmpty)
                        bounceVertical = damageInfo.KnockdownGroundVerticalBounceOverride;
                }
            }

            float impulseScale = CurrentKnockdownImpulseScale;
            // Math.Sign keeps the bounce moving in the current X direction, and a zero X speed
            // gives no horizontal bounce. For example, speed.X -50 with bounce speed 100, fact 0.5
            // and scale 1 gives X -50, and Z is the vertical bounce speed times 0.5. Depth speed
            // is set to zero.
            BodyComponent.Displacement.Speed = new Vector3((bounceHorizontal.Speed * Math.Sign(BodyComponent.Displacement.Speed.X)) * fact, 0, bounceVertical.Speed * fact) * impulseScale;
            BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
            BodyComponent.Displacement.Acceleration = new Vector3(bounceHorizontal.Deceleration, 0, GravityAcceleration);

            // Records that a bounce happened.
            _hasBounced = true;
            AudioManagerBase.Singleton.PlaySound(BounceSound);
        }
        #endregion //end Hit Reaction

        #region Thrown Reaction

        /// <summary>
        /// Prepares a throw without launching it. It places the character at the start position
        /// pushed outside walls. With authority it copies the instigator's facing; otherwise it
        /// flips when dir is negative. The impulses are stored for DoThrow.
        /// </summary>
        public virtual void StartThrown(Character instigator, Vector3 startPosition, float dir, Impulse horizontalImpulse, Impulse verticalImpulse, 
                                Vector2 impulseFactors, Impulse depthImpulse, DamageInfoEx throwDamage)
        {
            if (instigator != null)
            {
                Position = BodyComponent.FindPositionOutsideWalls3D(startPosition);
                HorizontalFlipped = HasAuthority ? instigator.HorizontalFlipped : dir < 0;
                // Needed in case the character was already grabbed. Otherwise the grabber is not thrown.
                if (GrabTarget != null && GrabTarget != instigator)
                    SetGrabTarget(instigator);
                // Remembers the thrower so the thrown reaction can be synchronized. StopThrown
                // clears it.
                SyncedThrownReactionInstigator = instigator;
            }
            // Clears leftover motion before the thrown impulse is applied.
            BodyComponent.Displacement.ResetSpeed();

            _hasBounced = false;
            IsThrownByOpponent = true;
            HurtOnThrownBounce = true;

            // Forces a network sync only on the authority.
            ForceNetworkSync = HasAuthority;

            _thrownHorizontalImpulse = horizontalImpulse;
            _thrownVerticalImpulse = verticalImpulse;
            _thrownImpulseFactors = impulseFactors;
            _thrownDepthImpulse = depthImpulse;

            _reactionDamage = throwDamage;
            // Requires non-null throwDamage. The bounce factor is also copied separately, and
            // StartThrownBounce falls back to that copy when _reactionDamage is null.
            _bounceFactor = _reactionDamage.KnockdownGroundBounceFactor;

            // Damage info for the thrown body is generated only where this character has damage
            // authority and a thrown attack is configured. StopThrown clears it.
            if (HasDamageAuthority && _thrownAttack != null)
                CurrentAttackDamageInfo = _thrownAttack.GenerateDamageInfo(this);

            // Records the camera flag only the first time, so repeated or overlapping reactions
            // keep the state from before the first one for the stop methods to restore.
            if (_cameraCollisionsEnabledBeforeHit == null)
                _cameraCollisionsEnabledBeforeHit = (BodyComponent.CollisionMask & CollisionFlag.Camera) != 0;
            
            if (CanCollideWithCamera)
                BodyComponent.CollisionMask |= CollisionFlag.Camera;
        }
        /// <summary>
        /// Launches a prepared throw. It optionally moves the character first, resets flips,
        /// applies the stored impulse and then forces the character out of walls in case the launch
        /// position overlaps one.
        /// </summary>
        public virtual void DoThrow(Vector3? newPos = null)
        {
            if (newPos != null)
                Position = newPos.Value;
            
            ResetThrowReactionFlips();
            ApplyThrownImpulse();
            RepositionOutsideWalls(force: true);
        }

        protected void ApplyThrownImpulse()
        {
            // Facing is flipped before the speed is computed, so -HorizontalValue below pushes
            // along the flipped facing.
            HorizontalFlipped = !HorizontalFlipped;

            //set velocities
            if (_thrownHorizontalImpulse != null && _thrownVerticalImpulse != null && _thrownDepthImpulse != null)
            {
                // X is the horizontal speed along facing times factor X, Y is the unscaled depth
                // speed, and Z is the vertical speed times factor Y. For example, horizontal 300,
                // vertical 100 and factors (0.5, 2) give X ±150 and Z 200.
                BodyComponent.Displacement.Speed = new Vector3(_thrownHorizontalImpulse.Value.Speed * -HorizontalValue * _thrownImpulseFactors.X,
                    _thrownDepthImpulse.Value.Speed, _thrownVerticalImpulse.Value.Speed * _thrownImpulseFactors.Y);
                // The X and Y caps match the launch speeds, so the body cannot gain horizontal or
                // depth speed above its launch speed.
                BodyComponent.Displacement.MaxSpeed = new Vector3(BodyComponent.Displacement.Speed.X, BodyComponent.Displacement.Speed.Y, GravityMaxSpeed);

                BodyComponent.Displacement.Acceleration = new Vector3(_thrownHorizontalImpulse.Value.Deceleration, _thrownDepthImpulse.Value.Deceleration, GravityAcceleration);
            }

            _thrownHorizontalImpulse = null;
            _thrownVerticalImpulse = null;
            _thrownDepthImpulse = null;

            ForceNetworkSync = HasAuthority;
        }

        /// <summary>
        /// The thrown state reuses the grab reaction update, then bounces off the camera bounds and
        /// walls.
        /// </summary>
        protected void UpdateThrown(float deltaTime)
        {
            UpdateGrabReaction(deltaTime,false);
            BounceOffCameraBoundsAndWalls();
        }

        /// <summary>
        /// Ground bounce for a thrown character. Bounce factor and override impulses come from the
        /// throw damage when it is present; otherwise the stored bounce factor is used, or 1 if
        /// none is stored.
        /// </summary>
        protected void StartThrownBounce()
        {
            float fact = 1.0f;

            Impulse bounceHorizontal = ThrownBounceHorizontalBounce;
            Impulse bounceVertical = ThrownBounceVerticalBounce;
            
            if (_reactionDamage != null)
            {
                fact = _reactionDamage.KnockdownGroundBounceFactor;

                if (!_reactionDamage.KnockdownGroundHorizontalBounceOverride.IsEmpty)
                    bounceHorizontal = _reactionDamage.KnockdownGroundHorizontalBounceOverride;
                if (!_reactionDamage.KnockdownGroundVerticalBounceOverride.IsEmpty)
                    bounceVertical = _reactionDamage.KnockdownGroundVerticalBounceOverride;
            }
            else if (_bounceFactor != null)
                fact = _bounceFactor.Value;

            //set velocities
            float impulseScale = CurrentKnockdownImpulseScale;
            BodyComponent.Displacement.Speed = new Vector3((bounceHorizontal.Speed * Math.Sign(BodyComponent.Displacement.Speed.X)) * fact, 0, bounceVertical.Speed * fact) * impulseScale;
            BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
            BodyComponent.Displacement.Acceleration = new Vector3(bounceHorizontal.Deceleration, 0, GravityAcceleration);

            // Every thrown bounce shakes the camera and triggers rumble using global settings.
            Scene.ApplyGeneralCameraShake(GameSettings.Singleton.ThrownBounceShakeIntensity, GameSettings.Singleton.ThrownBounceShakeDuration, RumbleLevel.Level3, ParisInputType.All);

            // Damage is applied only by the authority and only while HurtOnThrownBounce is set.
            // PLAYER_HURT, carrying HP, damage rounded to int, death state, position and facing,
            // is broadcast only when Hurt succeeds.
            if (HasAuthority && HurtOnThrownBounce)
            {
                AttackResultEx aResult = new AttackResultEx(this, _reactionDamage);
                aResult.Result = (int)AttackResults.DAMAGE;

                if (Hurt(_reactionDamage))
                    SendMessageAll((int)CharacterMessages.PLAYER_HURT,
                    new AttackResultExtraInfo(aResult, HP, (int)_reactionDamage.Damage, IsDead, Position, HorizontalFlipped), true, true);
            }

            _hasBounced = true;

            AudioManagerBase.Singleton.PlaySound(BounceSound);
        }

        /// <summary>
        /// Ends the thrown reaction. It restores the camera flag the same way StopKnockdownHit does
        /// and clears the instigator, the damage info and the stored bounce factor.
        /// </summary>
        public void StopThrown()
        {
            BodyComponent.CollisionMask &= ~CollisionFlag.Camera;
            if (_cameraCollisionsEnabledBeforeHit != null)
            {
                BodyComponent.CollisionMask |= _cameraCollisionsEnabledBeforeHit.Value ? CollisionFlag.Camera : 0;
                _cameraCollisionsEnabledBeforeHit = null;
            }

            IsThrownByOpponent = false;

            // Only the authority forces a sync, so the end of the throw propagates from there.
            if (HasAuthority)
                ForceNetworkSync = true;

            SyncedThrownReactionInstigator = null;

            CurrentAttackDamageInfo = null;

            _bounceFactor = null;
            // Ensure remote clients don't go into hit reaction after thrown reaction
            if (!HasAuthority)
                _currentHitReceivedResult = null;
        }
        #endregion //end Thrown Reaction

        /// <summary>
        /// Draws a 50-wide armor bar 6 units below the position: a black box one pixel taller, then
        /// a cyan fill of width ceil(50 × fraction). For example, armor 7 of 20 gives fraction
        /// 0.35, 17.5 and a fill of 18.
        /// </summary>
        public virtual void RenderReinforcedArmorHUD(float priority)
        {
            if (ShouldRenderArmoredHP)
            {
                var charPos = Position;
                int armorWidth = 50;
                int armorHeight = 3;
                float armorFraction = ParisMath.Clamp((float)ReinforcedArmorHP/ (float)ReinforcedArmorMaxHP, 0f, 1f);
                Renderer.Singleton.DrawBox(new Rectangle((int)charPos.X - armorWidth/2, (int)charPos.Y + 6, armorWidth, armorHeight + 1), Color.Black, priority);
                Renderer.Singleton.DrawBox(new Rectangle((int)charPos.X - armorWidth/2, (int)charPos.Y + 6, (int)Math.Ceiling(armorWidth * armorFraction), armorHeight), Color.Cyan, priority);
            }
        }

        /// <summary>
        /// Has no effect unless the character has armor capacity. A repair limit of zero or less
        /// disables auto-repair. Otherwise, once the timer reaches the limit, the armor is refilled
        /// completely.
        /// </summary>
        public virtual void UpdateReinforcedArmor(float deltaTime)
        {
            if (ReinforcedArmorMaxHP <= 0)
                return;

            ReinforcedArmorRepairTimer += deltaTime;
            if (ReinforcedArmorRepairTimeLimit > 0 && ReinforcedArmorRepairTimer >= ReinforcedArmorRepairTimeLimit)
            {
                // Heals exactly the missing amount, bringing the armor back to its maximum;
                // HealReinforcedArmor also resets the timer.
                HealReinforcedArmor(ReinforcedArmorMaxHP - ReinforcedArmorHP);
            }
        }

        /// <summary>
        /// Adds the amount without clamping, and resets both the repair damage counter and the
        /// repair timer.
        /// </summary>
        public void HealReinforcedArmor(int amount)
        {
            ReinforcedArmorHP = ReinforcedArmorHP + amount;
            ReinforcedArmorRepairDamageCounter = 0;
            ReinforcedArmorRepairTimer = 0f;
        }
        /// <summary>
        /// Clamps the deduction between zero and the remaining armor, so armor never goes negative
        /// and a negative amount subtracts nothing. Armor 5 hit for 8 ends at 0 and returns true.
        /// It returns false when there is no armor left to absorb the hit, and any absorbed hit
        /// restarts the repair timer.
        /// </summary>
        public bool HurtReinforcedArmor(int amount)
        {
            if (ReinforcedArmorMaxHP > 0 && ReinforcedArmorHP > 0)
            {
                int amountActual = Math.Max(Math.Min(amount, ReinforcedArmorHP), 0);
                ReinforcedArmorHP = ReinforcedArmorHP - amountActual;
                ReinforcedArmorRepairTimer = 0f;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Refills the armor only when restore is true; otherwise it does nothing.
        /// </summary>
        public void StartReinforcedArmor(bool restore = false)
        {
            if (restore)
                HealReinforcedArmor(ReinforcedArmorMaxHP);
        }
        /// <summary>
        /// Leaves the maximum unchanged, so UpdateReinforcedArmor can still refill the armor once
        /// the repair time limit is reached.
        /// </summary>
        public void StopReinforcedArmor()
        {
            ReinforcedArmorHP = 0;
        }

        /// <summary>
        /// Spawns a pooled effect linked to this character at zero offset. An empty path returns
        /// null, and the flip and animation steps are then skipped.
        /// </summary>
        protected FX PlayFX(string particlePath, Vector3 position, string anim, bool inheritFlip = true)
        {
            FX fx = null;
            if (!string.IsNullOrEmpty(particlePath))
            {
                fx = (FX)GameObjectPoolManager.Singleton.SpawnObject(particlePath, position);
                fx.LinkAttachmentOffset = Vector3.Zero;
                fx.Link = this;
            }

            if (fx != null & inheritFlip)
                fx.HorizontalFlipped = HorizontalFlipped;

            if (fx != null && !string.IsNullOrEmpty(anim))
                fx.Animator.Play(anim);

            return fx;
        }


        #region Status Effects

        /// <summary>
        /// Status effects are held while the character is KO.
        /// </summary>
        public virtual bool CanUpdateStatusEffect(StatusEffect statusEffect)
        {
            if (IsKO)
                return false;

            return true;
        }

        /// <summary>
        /// Despawns any active slow effect before spawning a new one, so restarting the effect
        /// replaces it. The offset is mirrored for facing and shifted in depth. If the effect has
        /// no start animation set, "Start" is played.
        /// </summary>
        protected void ShowSlowVFX()
        {
            if (_slowedFX != null)
            {
                if (_slowedFX.Active)
                    _slowedFX.Despawn();
                _slowedFX = null;
            }
            if (!string.IsNullOrEmpty(_slowedFXPath))
            {
                Vector3 vfxOffset = ParisMath.InvertFacing(CurrentStatusEffectLinkOffset, IsFacingRight) + Vector3.UnitY * STATUS_EFFECT_DEPTH_OFFSET;
                _slowedFX = (FX)GameObjectPoolManager.Singleton.SpawnObject(_slowedFXPath, Position + vfxOffset);
                _slowedFX.LinkAttachmentOffset = vfxOffset;
                _slowedFX.Link = this;
                _slowedFX.DieOnPlayerNull = true;
                _slowedFX.PlayAnimation(_slowedFX.StartAnimation.IsEmpty ? "Start" : _slowedFX.StartAnimation.ID);
                // Keeps the effect alive after its start animation finishes; OnUpdateStatusEffect
                // then switches it to "Active".
                _slowedFX.OverrideDieOnAnimationFinish = false;
            }
        }

        /// <summary>
        /// Spawns the effect for each status type in the same way as ShowSlowVFX. Shocked and
        /// InfiniteEnergy have no visual.
        /// </summary>
        public virtual void OnStartedStatusEffect(StatusEffect statusEffect)
        {
            switch (statusEffect.Type)
            {
                case StatusEffectType.Slowed:
                    {
                        this.ShowSlowVFX();
                        break;
                    }
                case StatusEffectType.Burning:
                    {
                        if (_burningFX != null)
                        {
                            if (_burningFX.Active)
                                _burningFX.Despawn();
                            _burningFX = null;
                        }
                        if (!string.IsNullOrEmpty(_burningFXPath))
                        {
                            Vector3 vfxOffset = ParisMath.InvertFacing(CurrentStatusEffectLinkOffset, IsFacingRight) + Vector3.UnitY * STATUS_EFFECT_DEPTH_OFFSET;
                            _burningFX = (FX)GameObjectPoolManager.Singleton.SpawnObject(_burningFXPath, Position + vfxOffset);
                            _burningFX.LinkAttachmentOffset = vfxOffset;
                            _burningFX.Link = this;
                            // Unlike the other effects here, the burning effect is not set to die
                            // on a null player, and it starts directly in its "Active" animation.
                            _burningFX.DieOnPlayerNull = false;
                            _burningFX.PlayAnimation("Active");
                            _burningFX.OverrideDieOnAnimationFinish = false;
                        }
                        break;
                    }
                case StatusEffectType.CosmicHold:
                {
                    if (_cosmicHoldFX != null)
                    {
                        if (_cosmicHoldFX.Active)
                            _cosmicHoldFX.Despawn();
                        _cosmicHoldFX = null;
                    }
                    if (!string.IsNullOrEmpty(_cosmicHoldFXPath))
                    {
                        Vector3 vfxOffset = ParisMath.InvertFacing(CurrentStatusEffectLinkOffset, IsFacingRight) + Vector3.UnitY * STATUS_EFFECT_DEPTH_OFFSET;
                        _cosmicHoldFX = (FX)GameObjectPoolManager.Singleton.SpawnObject(_cosmicHoldFXPath, Position + vfxOffset);
                        _cosmicHoldFX.LinkAttachmentOffset = vfxOffset;
                        _cosmicHoldFX.Link = this;
                        _cosmicHoldFX.DieOnPlayerNull = true;
                        _cosmicHoldFX.PlayAnimation("Start");
                        _cosmicHoldFX.OverrideDieOnAnimationFinish = false;
                    }
                    
                    // Resets the tick timer and tick count so each cosmic hold deals its full
                    // series of ticks.
                    _cosmicDamageTimer = 0f;
                    _cosmicDamageAdditionalHitCount = 0;
                    break;
                }
                case StatusEffectType.Shocked:
                {
                    break;
                }
                case StatusEffectType.InfiniteEnergy:
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Retires each type's effect. The reference is dropped whether or not the effect is still
        /// active.
        /// </summary>
        public virtual void OnEndedStatusEffect(StatusEffect statusEffect)
        {
            switch (statusEffect.Type)
            {
                case StatusEffectType.Slowed:
                    {
                        if (_slowedFX != null)
                        {
                            if (_slowedFX.Active)
                            {
                                // Plays an "End" animation when one exists and lets the effect
                                // remove itself when it finishes; otherwise it stops at once.
                                if (_slowedFX.Animator.HasAnimationByName("End"))
                                {
                                    _slowedFX.PlayAnimation("End");
                                    _slowedFX.OverrideDieOnAnimationFinish = true;
                                }
                                else
                                {
                                    _slowedFX.Stop();
                                }
                            }
                            _slowedFX = null;
                        }
                        // Stops the tint flash only if the current one is the slow flash, so an
                        // unrelated flash is not cut short.
                        if (TintedFlashEffect.Active && TintedFlashEffect == _slowFlashFX)
                            TintedFlashEffect.Stop();
                        break;
                    }
                case StatusEffectType.Burning:
                    {
                        if (_burningFX != null)
                        {
                            if (_burningFX.Active)
                                _burningFX.Stop();
                            _burningFX = null;
                        }
                        _burnInstigator = null;
                        _residualBurnDamage = null;
                        break;
                    }
                case StatusEffectType.CosmicHold:
                {
                    if (_cosmicHoldFX != null)
                    {
                        if (_cosmicHoldFX.Active)
                        {
                            _cosmicHoldFX.PlayAnimation("End");
                            _cosmicHoldFX.OverrideDieOnAnimationFinish = true;
                        }
                        _cosmicHoldFX = null;
                    }
                    
                    // Removes the visual offset and the color tint used during cosmic hold.
                    AnimationOffset = Vector3.Zero;
                    Animator.AnimColor = Color.White;

                    _residualCosmicDamage = null;
                    break;
                }                
                case StatusEffectType.Shocked:
                {
                    break;
                }
                case StatusEffectType.InfiniteEnergy:
                {
                    break;
                }
            }
        }
        public virtual void OnUpdateStatusEffect(StatusEffect statusEffect, float deltaTime)
        {
            switch (statusEffect.Type)
            {
                case StatusEffectType.Slowed:
                    {
                        if (_slowedFX != null)
                        {
                            if (_slowedFX.Active)
                            {
                                // Moves the effect from its one-shot "Start" to the "Active"
                                // animation once "Start" finishes.
                                if (_slowedFX.Animator.Finished && _slowedFX.Animator.CurrentAnimationName == "Start")
                                    _slowedFX.PlayAnimation("Active");
                            }
                            else
                            {
                                // Drops the reference when the pooled object is no longer active.
                                _slowedFX = null;
                            }
                        }
                        break;
                    }
                case StatusEffectType.Burning:
                    {
                        if (_burningFX != null)
                        {
                            if (!_burningFX.Active)
                                _burningFX = null;
                        }
                        break;
                    }
                case StatusEffectType.CosmicHold:
                {
                    if (_cosmicHoldFX != null)
                    {
                        if (_cosmicHoldFX.Active)
                        {
                            if (_cosmicHoldFX.Animator.Finished && _cosmicHoldFX.Animator.CurrentAnimationName == "Start")
                                _cosmicHoldFX.PlayAnimation("Active");
                        }
                        else
                            _cosmicHoldFX = null;
                    }

                    // A dead character stops taking damage ticks, but its effect keeps updating
                    // above.
                    if (IsDead)
                        break;
                        
                    _cosmicDamageTimer += deltaTime;
                    // The timer keeps running during knockdown, so a tick that is due fires on the
                    // first update after knockdown ends. For example, interval 1 and 3 hits give
                    // ticks about every second until the third, after which the effect is removed.
                    if (_cosmicDamageTimer >= GameSettings.Singleton.CosmicDamageInterval && _cosmicDamageAdditionalHitCount < GameSettings.Singleton.CosmicDamageAdditionalHits && !IsInStateKnockdown && !IsDead)
                    {
                        _cosmicDamageTimer = 0f;
                        _cosmicDamageAdditionalHitCount += 1;
                        if (HasAuthority)
                        {
                            _residualCosmicDamage.RefreshAttack();
                            _residualCosmicDamage.AttackID = (int)AttackID.StatusEffectDamage;
                            // Each tick halves the residual damage, rounds it up and stores the
                            // result back, so successive ticks shrink: 10 becomes 5, 3, then 2.
                            // Damage is applied only on the authority, but every client advances
                            // the counter.
                            _residualCosmicDamage.Damage = (float)Math.Ceiling(_residualCosmicDamage.Damage * 0.5f);
                            this.ApplyAttackDirect(Position, _residualCosmicDamage);
                        }

                        if (_cosmicDamageAdditionalHitCount >= GameSettings.Singleton.CosmicDamageAdditionalHits)
                        {
                            StatusEffectList.RemoveStatusEffect(StatusEffectType.CosmicHold);
                        }
                    }
                    
                    break;
                }
                case StatusEffectType.HealthRegen:
                {
                    // The timer runs while the character is hurt, or while a radius is set so
                    // nearby enemies can be healed.
                    if (HP < MaxHP || HealthRegenRadius > 0)
                    {
                        _regenTimer += deltaTime;
                        // At each interval the character heals itself only if it is below max HP,
                        // and the timer restarts.
                        if (_regenTimer >= HealthRegenInterval)
                        {
                            if (HP < MaxHP)
                            {
                                PlayHealFX();
                                Heal(HealthRegenAmount);
                            }
                            _regenTimer = 0f;

                            // Additionally heal other Enemy characters (not myself) in radius.
                            if (HealthRegenRadius > 0)
                            {
                                foreach (Enemy target in Scene2d.Active.GetGameObjectsOfType<Enemy>())
                                {
                                    // A target qualifies only if it is active, on screen, not in a
                                    // pit, not KO, not dead, not despawning and within the radius
                                    // in 2D distance.
                                    if (target != this && target.Active && !target.IsInsidePit &&
                                        target.IsVisibleOnScreen && !target.IsKO && !target.IsDead &&
                                        !target.IsDespawning && Vector2.Distance(Position2D, target.Position2D) <= HealthRegenRadius)
                                    {
                                        target.PlayHealFX();
                                        target.Heal(HealthRegenAmount);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Resets the timer so time spent at full HP without a radius does not
                        // build up toward an early heal.
                        _regenTimer = 0f;
                    }
                    break;
                }
                case StatusEffectType.Shocked:
                {
                    break;
                }
                case StatusEffectType.InfiniteEnergy:
                {
                    break;
                }
            }
        }

        #endregion //Status Effects
	}
}
