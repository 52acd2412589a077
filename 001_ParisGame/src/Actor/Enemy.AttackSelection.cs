/*
 * Chooses, validates and launches an enemy's attacks, and sets up the facing, movement and
 * projectile direction those attacks use. Candidates from the melee and ranged lists are filtered
 * by cooldown, chance, grab, reaction and target checks, weighted by their chance plus a priority
 * bonus, and one is drawn by a weighted roll. The pick waits in _selectedNextAttack until
 * SelectAttackState checks it again, possibly swapping it for a valid attack of the same group,
 * and StartEnemyAttack applies its cooldown, sets its first step and switches the state machine.
 * Timers limit how often selection and quick ranged checks run, and SelectCombatRingLayer picks a
 * free layer of the target's combat ring.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Engine.Combat;
using Paris.Game.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A non-player controlled Character.
    /// </summary>
    public partial class Enemy : NonPlayerCharacter
    {
        #region TurnToFace
        /// <summary>
        /// Goes through the turning-around state only when a turn animation exists, the facing
        /// would really change and a wait duration is set; otherwise the base turn is applied at
        /// once. The early return while already turning keeps repeated calls from requesting the
        /// turning state again mid-turn.
        /// </summary>
        protected override void TurnToFacePosition(Vector3 pos)
        {
            if (IsTurningAround) return;

            var newFlip = ParisMath.GetUpdatedFlipToTarget(Position, pos, HorizontalFlipped);
            if (TurnAnim.IsValid && newFlip != HorizontalFlipped && WaitToTurnDuration > 0f)
            {
                _fsm.ChangeState(FSM_TURNING_AROUND);
            }
            else
                base.TurnToFacePosition(pos);
        }

        /// <summary>
        /// True only when facing is allowed, the target is within the always-face distance (a
        /// negative AlwaysFaceTargetDist removes that limit) and the target is at least 8 units
        /// away along X. The distance is compared squared with the cached squared threshold, so no
        /// square root is taken. The 8-unit gap stops a target that is almost straight above or
        /// below from causing a turn.
        /// </summary>
        public bool ShouldFaceTarget()
        {
            if (CanFaceTarget)
            {
                float distSqr = Vector2.DistanceSquared(Position2D, Target.Position2D);
                if (AlwaysFaceTargetDist < 0f || distSqr < _alwaysFaceTargetDistSqr)
                {
                    if (Math.Abs(Target.Position.X - Position.X) >= 8.0f)
                        return true;
                }
            }
            return false;
        }

        public virtual void CheckSeekingTurn()
        {
            if (ShouldFaceTarget())
                TurnToFace(Target);
        }

        /// <summary>
        /// Only restores the animation playback speed to normal; position and velocity are not
        /// touched here.
        /// </summary>
        public void StopWalk()
        {
            SetAnimationSpeed(1.0f);
        }

        /// <summary>
        /// Every attempt that gets past the timer resets it from the difficulty-based interval,
        /// even when the target is too close or no attack is found, so the check runs at most once
        /// per interval. True is returned only when an attack was drawn, a slot token was granted
        /// and the attack started; the token is requested only after an attack was found.
        /// </summary>
        protected virtual bool TryQuickRangedAttack()
        {
            if (IsReadyToAttack && CombatRingSlot != null && IsVisibleOnScreen && Target != null)
            {
                if (_attackQuickRangedCheckTimer <= 0.0f)
                {
                    _attackQuickRangedCheckTimer = AttackQuickRangedCheckInterval.Get(GameInfo.Singleton.DifficultySetting);

                    // Check Target is not too close before attacking
                    if (Math.Abs(Target.Position.X - Position.X) < RangeAttackMinimumDistance)
                        return false;

                    // Reaction None skips the reaction filter in IsAttackValid, and the depth
                    // check is always requested for quick ranged shots.
                    var rangedAttack = GetRandomAttack(EnemyAttackSettings.AttackRangeCategory.Ranged, EnemyAttackSettings.AttackReaction.None, true);
                    if (rangedAttack != null && RequestSlotToken() && StartEnemyAttack(rangedAttack))
                    {
                        SelectCombatRingLayer(rangedAttack);
                        return true;
                    }
                }
            }
            return false;
        }

        public virtual void StartSpawnSequenceAttack(AttackSpawnAction spawnAction)
        {
            // Nothing happens when no spawn sequence attack ID is set or it resolves to no attack.
            if (!SpawnSequenceAttackID.IsEmpty)
            {
                var atk = SpawnSequenceAttackID.GetAttack();
                if (atk != null)
                {
                    // The flag is set before starting so StartEnemyAttack can skip the
                    // move-to-start step and GetProjectileSpawnDirection can use the attack's
                    // direction settings.
                    _isInSpawnSequenceAttack = true;
                    StartEnemyAttack(atk);
                }
            }
        }

        /// <summary>
        /// Skips selection, cooldowns and CurrentEnemyAttack: the given stats become the current
        /// attack and the melee attack state is entered directly. A null attack does nothing.
        /// </summary>
        public virtual void StartDropFallAttack(MeleeAttackStats atk)
        {
            if (atk != null)
            {
                CurrentAttack = atk;
                _fsm.ChangeState(FSM_ATTACK_MELEE);
            }
        }

        /// <summary>
        /// The base version allows every attack with no extra chance; overrides can return false to
        /// exclude an attack in IsAttackValid or add to its weight through chanceModifier.
        /// </summary>
        public virtual bool TryGetAttackChoiceModifiers(EnemyAttackSettings setting, out int chanceModifier)
        {
            chanceModifier = 0;
            return true;
        }
        #endregion TurnToFace

        /// <summary>
        /// Reach is the attack box bounds of the named animation: grab animations measure their
        /// "GrabBox", others the default box. If the equipment overlay has a matching animation,
        /// its reach is merged, e.g. body (0,0,20,10) and equipment (15,0,30,10) union to
        /// (0,0,45,10). An animation name the animator lacks yields Rectangle.Empty.
        /// </summary>
        public override Rectangle GetAnimationAttackReach(Animator2d attackAnimator, string animName)
        {
            if (attackAnimator.TryGetAnimationByName(animName, out int anim_index))
            {
                Rectangle reach = new Rectangle();

                if (animName == "Attackgrabstart" ||
                    animName == "Grabstart" ||
                    animName == "Divinggrab" ||
                    animName == "Divinggrabstart")
                    reach = attackAnimator.GetAttackBoxReach(anim_index, "GrabBox");
                else
                    reach = attackAnimator.GetAttackBoxReach(anim_index, "");

                var equipmentAtkAnimName = FindEquipmentAnimation(animName);
                if (!string.IsNullOrEmpty(equipmentAtkAnimName))
                {
                    var finalAtkAnimName = equipmentAtkAnimName;
                    if (_equipmentOverlay != null && _equipmentOverlay.Animator.TryGetAnimationByName(finalAtkAnimName, out int anim_equipment_index))
                    {
                        var equipment_reach = _equipmentOverlay.Animator.GetAttackBoxReach(anim_equipment_index, "");
                        reach = Rectangle.Union(reach, equipment_reach);
                    }
                }

                return reach;
            }
            else
                return Rectangle.Empty;
        }

        /// <summary>
        /// Checks run in a fixed order (cooldown, chance, grab state, reaction, modifier hook, then
        /// the attack's own target test) and the first failure is returned. effectiveChance holds
        /// the base chance even on failure. Example: base chance 20, modifier 0, PrioritizeDelay 3,
        /// PriorityTimer 4 and ExtraChancePrioritized 30 give an effective chance of 50.
        /// </summary>
        public AttackChoiceResult IsAttackValid(EnemyAttackSettings attackSetting, EnemyAttackInstance attackInstance, 
            EnemyAttackSettings.AttackReaction reaction, bool needsDepthCheck, out int effectiveChance)
        {
            effectiveChance = attackSetting.GetChance(reaction);

            if (attackInstance.Cooldown > 0.0f)
                return AttackChoiceResult.Cooldown;

            if (effectiveChance <= 0)
                return AttackChoiceResult.NoChance;

            // A grab attack is rejected while the target is already in a grab reaction or while
            // this enemy is not fully on screen; both cases report TargetAlreadyInGrab.
            if (attackSetting.EnemyAttackState.Index == (byte)EnemyAttackState.GrabAttack)
            {
                if (Target != null)
                {
                    if (Target.IsInStateGrabReaction || !this.IsFullyOnScreen)
                        return AttackChoiceResult.TargetAlreadyInGrab;
                }
            }

            // A requested reaction of None accepts any attack; otherwise the attack's reaction
            // flags must share at least one bit with it.
            if (reaction != EnemyAttackSettings.AttackReaction.None && (attackSetting.Reaction & reaction) == 0)
                return AttackChoiceResult.NotValidReaction;

            if (!TryGetAttackChoiceModifiers(attackSetting, out int addedPriority))
                return AttackChoiceResult.ExcludedByChanceModifier;

            // Increasing attack selection chance by the enemy priority timer
            if (attackSetting.PrioritizeDelay > 0.0f && attackInstance.PriorityTimer >= attackSetting.PrioritizeDelay)
                addedPriority += attackSetting.ExtraChancePrioritized;

            // Rebuilt from the base chance rather than added to the earlier value, so the bonus is
            // counted once.
            effectiveChance = attackSetting.GetChance(reaction) + addedPriority;

            // Check for other conditions
            return attackSetting.IsGoodForTarget(this, Target, needsDepthCheck);
        }

        /// <summary>
        /// Attack settings and instances are paired by position, so the instance array must match
        /// the list in length and order. The melee instances are chosen only when the passed list
        /// is the MeleeAttacks object itself; any other list reads the ranged instances.
        /// maxChanceWeight is added to, not reset, so melee and ranged choices share one total.
        /// </summary>
        public void AddValidAttackChoices(List<EnemyAttackSettings> attacks, EnemyAttackSettings.AttackReaction reaction, bool needsDepthCheck, 
            List<EnemyAttackChoice> choicesResult, ref int maxChanceWeight)
        {
            EnemyAttackInstance[] attackInstances = ((object)attacks == MeleeAttacks) ? _attackMeleeInstances : _attackRangedInstances;

            for (int i = 0; i < attacks.Count; i++)
            {
                var attack = attacks[i];
                var attackInstance = attackInstances[i];
                
                if (IsAttackValid(attack, attackInstance, reaction, needsDepthCheck, out int effectiveChanceWeight) == AttackChoiceResult.Valid)
                {
                    choicesResult.Add( new EnemyAttackChoice(attack, effectiveChanceWeight) );
                    maxChanceWeight += effectiveChanceWeight;
                }
            }
        }

        /// <summary>
        /// Both list and total are reset first; a category with both flags adds melee choices
        /// before ranged ones, and that order decides which attack each roll range maps to.
        /// </summary>
        public void RecomputeAttackChoices(EnemyAttackSettings.AttackRangeCategory rangeCategory, EnemyAttackSettings.AttackReaction reaction, bool needsDepthCheck, List<EnemyAttackChoice> choicesResult, out int maxChanceWeight)
        {
            choicesResult.Clear();
            maxChanceWeight = 0;

            if ((rangeCategory & EnemyAttackSettings.AttackRangeCategory.Melee) != 0)
                AddValidAttackChoices(MeleeAttacks, reaction, needsDepthCheck, choicesResult, ref maxChanceWeight);

            if ((rangeCategory & EnemyAttackSettings.AttackRangeCategory.Ranged) != 0)
                AddValidAttackChoices(RangedAttacks, reaction, needsDepthCheck, choicesResult, ref maxChanceWeight);
        }

        /// <summary>
        /// Walks the cumulative weights and returns the first choice whose weight covers what is
        /// left of the value. Example with weights 10, 30, 20 and value 25: 25 exceeds 10 and
        /// leaves 15, which fits within 30, so the second attack is returned. Choices with zero or
        /// negative weight are never returned directly; a value beyond the total returns the last
        /// attack, and an empty list returns null.
        /// </summary>
        public EnemyAttackSettings GetAttackByChance(List<EnemyAttackChoice> choices, float chanceValue)
        {
            EnemyAttackSettings lastAttack = null;
            foreach (var choice in choices)
            {
                if (choice.EffectiveChance > 0 && chanceValue <= choice.EffectiveChance)
                    return choice.Attack;

                chanceValue -= choice.EffectiveChance;

                lastAttack = choice.Attack;
            }

            return lastAttack;
        }

        public virtual EnemyAttackSettings GetRandomAttack(EnemyAttackSettings.AttackRangeCategory rangeCategory, EnemyAttackSettings.AttackReaction reaction, bool needsDepthCheck = false, List<EnemyAttackChoice> choicesResult = null)
        {
            // Without a caller list, the shared _tempAttackChoices buffer is used, so its contents
            // are replaced by the next call.
            choicesResult = choicesResult ?? _tempAttackChoices;

            RecomputeAttackChoices(rangeCategory, reaction, needsDepthCheck, choicesResult, out int maxChance);

            if (choicesResult.Count > 0)
            {
                // The roll spans the summed weights, and GetAttackByChance maps it onto one
                // choice; null is returned when no attack passed validation.
                int randomChance = ParisMath.GetRandom(0, maxChance);
                return GetAttackByChance(choicesResult, randomChance);
            }

            return null;
        }
        
        /// <summary>
        /// Ranged attacks leave out the Near layer, and if that removes every layer the attack's
        /// full layer set is used instead. Layers whose two attack slots are both blocked for this
        /// enemy are then dropped, and one remaining layer is picked at random. If every layer was
        /// dropped, Far is used.
        /// </summary>
        public void SelectCombatRingLayer(EnemyAttackSettings atk)
        {
            CombatRingLayer availableLayers = (atk.RangeCategory == EnemyAttackSettings.AttackRangeCategory.Ranged) ? (atk.AvailableLayers & ~CombatRingLayer.Near) : atk.AvailableLayers;

            CombatRingLayer layers = (availableLayers & atk.AvailableLayers);
            // Reached when a ranged attack only allows Near; it then keeps Near rather than having
            // no layer.
            if (layers == CombatRingLayer.None)
                layers = atk.AvailableLayers;

            var combatRing = Target.CombatRing;
            int layerIndex = 0;
            // One pass per bit position up to the highest bit of _All, with layerIndex tracking
            // the bit: if _All were 0b111 the masks 1, 2 and 4 would be checked in turn.
            for (int tempLayer = (int)CombatRingLayer._All; tempLayer != 0; tempLayer >>= 1)
            {
                CombatRingLayer currentLayers = (CombatRingLayer)(1 << layerIndex);
                if ((layers & currentLayers) != 0)
                {
                    var firstAttackSlot = combatRing.GetAttackSlot(currentLayers, false);
                    var secondAttackSlot = combatRing.GetAttackSlot(currentLayers, true);

                    if (firstAttackSlot.IsBlockedFor(this) && secondAttackSlot.IsBlockedFor(this))
                        layers &= ~currentLayers;
                }
                layerIndex++;
            }

            int availableLayerCount = (atk != null) ? ParisMath.GetEnabledBitCount((int)layers) : -1;
            // A random index among the remaining set bits is turned back into that single layer's
            // mask.
            CombatRingLayer currentRandomCombatRing = (atk != null) ? (CombatRingLayer)ParisMath.MaskOfEnabledBit((int)layers, ParisMath.GetRandom(0, availableLayerCount - 1)) : CombatRingLayer.None;

            _combatRingLayer = (currentRandomCombatRing != CombatRingLayer.None) ? currentRandomCombatRing : CombatRingLayer.Far;
        }

        /// <summary>
        /// With ranged attacks available and the target at least RangeAttackMinimumDistance away
        /// along X, the result is Ranged unless the enemy is cornered, a recent seek failed or the
        /// roll falls below TryMeleeWhenAtRangeChance, all of which give Melee. Example with a
        /// chance of 0.25: a roll of 0.6 gives Ranged, 0.1 gives Melee. Closer targets or no ranged
        /// attacks give Melee when cornered or after a seek failure, and Both otherwise.
        /// </summary>
        private EnemyAttackSettings.AttackRangeCategory GetRangeCategory()
        {
            Player target = Target;
            
            var rangeCategory = EnemyAttackSettings.AttackRangeCategory.None;

            bool isCloserToAnEdge = CheckCornered();

            bool seekFailed = _seekFailureTimer > 0.0f;

            if (RangedAttacks.Count > 0 && target != null && (Math.Abs(target.Position.X - Position.X) >= RangeAttackMinimumDistance))
            {
                rangeCategory = (!isCloserToAnEdge && !seekFailed && ParisMath.GetRandom() >= TryMeleeWhenAtRangeChance) ? EnemyAttackSettings.AttackRangeCategory.Ranged : EnemyAttackSettings.AttackRangeCategory.Melee;
            }
            else
            {
                rangeCategory = (isCloserToAnEdge || seekFailed) ? EnemyAttackSettings.AttackRangeCategory.Melee : EnemyAttackSettings.AttackRangeCategory.Both;
            }

            return rangeCategory;
        }

        /// <summary>
        /// Runs only once _selectNextAttackCheckTimer has run out and a target exists; otherwise it
        /// returns false and leaves the timer alone. A successful pick waits a random
        /// AttackSelectionDelay before the next selection and gets a ring layer at once; a failed
        /// search waits the not-found delay instead.
        /// </summary>
        public bool TrySelectNextAttack(bool needsDepthCheck = false)
        {
            if (_selectNextAttackCheckTimer <= 0.0f)
            {
                if (Target != null)
                {
                    var rangeCategory = GetRangeCategory();

                    _selectedNextAttack = GetRandomAttack(rangeCategory, EnemyAttackSettings.AttackReaction.None, needsDepthCheck);

                    if (_selectedNextAttack != null)
                    {
                        _selectNextAttackCheckTimer = AttackSelectionDelay.GetRandomFloat();

                        SelectCombatRingLayer(_selectedNextAttack);
                        return true;
                    }
                    else
                    {
                        _selectNextAttackCheckTimer = SELECT_NEXT_ATTACK_DELAY_NOT_FOUND.GetRandomFloat();

                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Grudge reactions come first, then block counters, then the pending attack. With no
        /// pending attack the timer is zeroed so selection runs immediately. If StartEnemyAttack
        /// fails for a non-null attack, the attack stays pending and no delay is set.
        /// </summary>
        public virtual bool SelectAttackState()
        {
            CurrentEnemyAttack = null;

            if (IsGrudgeReactionAvailable)
            {
                StartGrudgeReaction();
                return true;
            }

            if (IsBlockCounterReactionAvailable)
            {
                StartBlockCounterReaction();
                return true;
            }

            if (_selectedNextAttack == null)
            {
                _selectNextAttackCheckTimer = 0.0f;
                TrySelectNextAttack();
            }

            if (_selectedNextAttack != null)
            {
                // Ensure the selected attack is valid
                if (_selectedNextAttack.IsGoodForTarget(this, Target) != AttackChoiceResult.Valid)
                {
                    // Any category other than Melee searches the ranged list.
                    List<EnemyAttackSettings> attackList = (_selectedNextAttack.RangeCategory == EnemyAttackSettings.AttackRangeCategory.Melee) ? MeleeAttacks : RangedAttacks;

                    EnemyAttackSettings foundAttack = null;
                    foreach (var attack in attackList)
                    {
                        if (attack != _selectedNextAttack && !_selectedNextAttack.AttackGroup.IsEmpty && attack.AttackGroup.ID == _selectedNextAttack.AttackGroup.ID)
                        {
                            if (attack.IsGoodForTarget(this, Target) == AttackChoiceResult.Valid)
                            {
                                foundAttack = attack;
                                break;
                            }
                        }
                    }
                    _selectedNextAttack = foundAttack;
                }

                if (_selectedNextAttack != null && StartEnemyAttack(_selectedNextAttack))
                {
                    return true;
                }
                else if (_selectedNextAttack == null)
                    _selectNextAttackCheckTimer = SELECT_NEXT_ATTACK_DELAY_ATTACK_INVALIDATED.GetRandomFloat();
            }

            return false;
        }

        /// <summary>
        /// The cooldown goes to the instance at InternalIndex, while AddValidAttackChoices reads
        /// instances by list position, so the two must agree. Attacks whose category is neither
        /// Melee nor Ranged get no cooldown here.
        /// </summary>
        protected virtual bool StartEnemyAttack(EnemyAttackSettings atk)
        {
            if (atk == null)
                return false;

            if (atk.RangeCategory == EnemyAttackSettings.AttackRangeCategory.Melee)
                _attackMeleeInstances[atk.InternalIndex].ApplyCooldown(atk.Cooldown);
            else if (atk.RangeCategory == EnemyAttackSettings.AttackRangeCategory.Ranged)
                _attackRangedInstances[atk.InternalIndex].ApplyCooldown(atk.Cooldown);

            CurrentAttackStep = 0;

            CurrentEnemyAttack = atk;

            // Set the first attack, if it exists
            var attackList = atk.AttackList;
            // The first step's attack must be a MeleeAttackStats, as the explicit cast throws
            // otherwise; an empty step list leaves CurrentAttack null.
            CurrentAttack = (attackList.Count > 0) ? (MeleeAttackStats)attackList[0].AttackID.GetAttack() : null;

            // Clearing the pick and its timer keeps SelectAttackState from launching the same
            // attack again and lets the next selection run without waiting.
            _selectedNextAttack = null;
            _selectNextAttackCheckTimer = 0.0f;

            var newAttackState = (byte)atk.EnemyAttackState.Index;

            // Attacks that need a specific spot first enter the move-to-start state, remembering
            // which attack state to enter after it. Spawn-sequence attacks skip this when
            // SpawnSequenceAttackIgnoreMoveToStart is set. True is returned although the attack
            // state itself is not entered yet.
            if (atk.RequiresMoveToSpecificSpot && (!_isInSpawnSequenceAttack || !SpawnSequenceAttackIgnoreMoveToStart))
            {
                _moveToStartActionNextState = GetStateByEnemyAttackState(newAttackState);
                _fsm.ChangeState(FSM_MOVE_TO_ATTACK_STARTING_LOCATION);
                return true;
            }

            if (StartEnemyAttackState(newAttackState))
                return true;

            return false;
        }

        /// <summary>
        /// Maps an attack-state index to its state machine state; byte.MaxValue passes through as
        /// the invalid marker, and any unlisted value triggers the assert.
        /// </summary>
        protected virtual byte GetStateByEnemyAttackState(byte attackState)
        {
            if (attackState == byte.MaxValue)
                return byte.MaxValue; // Invalid

            switch ((EnemyAttackState)attackState)
            {
                case EnemyAttackState.AttackMelee: return FSM_ATTACK_MELEE;
                case EnemyAttackState.AttackRanged: return FSM_ATTACK_RANGED;
                case EnemyAttackState.DiveAttack: return FSM_ATTACK_DIVE;
                case EnemyAttackState.Charge: return FSM_ATTACK_CHARGE;
                case EnemyAttackState.JumpAttack: return FSM_ATTACK_JUMP;
                case EnemyAttackState.StrafeAttack: return FSM_ATTACK_STRAFE;
                case EnemyAttackState.GrabAttack: return FSM_ATTACK_GRAB;
                case EnemyAttackState.GrabDiveAttack: return FSM_ATTACK_GRAB_DIVE;
                default:
                    Engine.Utilities.Assert.Throw(false, "Unsupported state {0}", attackState);
                    return 0;
            }
        }

        /// <summary>
        /// Fails only when the mapping yields the invalid marker.
        /// </summary>
        protected virtual bool StartEnemyAttackState(byte attackState)
        {
            byte newState = GetStateByEnemyAttackState(attackState);
            if (newState != byte.MaxValue)
            {
                _fsm.ChangeState(newState);
                return true;
            }
            return false;
        }

        #region Common Enemy Attacks
        /// <summary>
        /// Only shots fired while in the strafe state are stored in _strafeProjectile with
        /// _strafeProjectileSpawned set; other shots get only the base handling.
        /// </summary>
        protected override void OnProjectileJustShot(Projectile projectile)
        {
            base.OnProjectileJustShot(projectile);

            if (_fsm.IsInState(FSM_ATTACK_STRAFE))
            {
                _strafeProjectileSpawned = true;
                _strafeProjectile = projectile;
            }

        }

        /// <summary>
        /// UseProjectileDirectionSettings keeps the base direction outright. Spawn-sequence shots
        /// using the attack's direction fire diagonally down, diagonally up or straight, mirrored
        /// for facing. In the ranged state the direction from the animation is used with its X sign
        /// taken from the base direction, e.g. _rangeDir (1,0,-1) with a negative base X gives
        /// (-1,0,-1).
        /// </summary>
        public override Vector3 GetProjectileSpawnDirection(ProjectileSpawnInfo projectileSpawnInfo)
        {
            var baseSpawnDir = base.GetProjectileSpawnDirection(projectileSpawnInfo);
            if (UseProjectileDirectionSettings)
                return baseSpawnDir;

            if (_isInSpawnSequenceAttack && SpawnSequenceAttackUseEnemyAttackDirection)
            {
                // Direction comes from settings
                if (CurrentEnemyAttack.DirectionDown)
                    return ParisMath.InvertFacing(new Vector3(1f, 0f, -1f), IsFacingRight);
                else if (CurrentEnemyAttack.DirectionUp)
                    return ParisMath.InvertFacing(new Vector3(1f, 0f, 1f), IsFacingRight);
                else
                    return ParisMath.InvertFacing(new Vector3(1f, 0f, 0f), IsFacingRight);
            }
            else if (_fsm.IsInState(FSM_ATTACK_RANGED))
            {
                // Direction comes from animation
                return ParisMath.WithX(_rangeDir, Math.Abs(_rangeDir.X) * Math.Sign(baseSpawnDir.X));
            }

            return baseSpawnDir;
        }

        /// <summary>
        /// Only changes the direction for a flying shooter aiming a horizontal shot at a grounded
        /// target. Z is the vertical axis here, so x is the distance in the X/Y plane. Under
        /// gravity the launch angle comes from sin(2θ) = g·x/v²: g 980, x 100 and v 700 give 0.2,
        /// so θ ≈ 0.1007 rad. If g·x/v² exceeds 1 the target is out of reach, Asin yields NaN and
        /// the base direction is kept.
        /// </summary>
        protected virtual Vector3 GetBestAngleForProjectile(ProjectileSpawnInfo projectile, Vector3 baseDir)
        {
            // Check how to spawn the projectile from
            if (Target == null || baseDir.Y != 0.0f || !Target.IsOnGround || !IsFlying)
                return baseDir;

            // This will calculate the velocity required if this projectile will be affected by the global gravity
            Vector3 offset = Target.Position - Position;
            Vector3 dir = Vector3.Normalize(offset);

            if (projectile.ProjectileAttack.ApplyGameGravityAndMaxSpeed)
            {
                float g = GameSettings.Singleton.GravityAcceleration * projectile.ProjectileAttack.GravityFactor;

                float x = new Vector2(offset.X, offset.Y).Length();
                float y = dir.Z;
                float v = projectile.ProjectileAttack.Speed.Length();

                float theta = 0.5f * (float)Math.Asin((g * x) / (v * v));

                if (float.IsNaN(theta))
                    return baseDir;

                // The launch velocity is normalized, so the result is a direction, not a velocity.
                return Vector3.Normalize(new Vector3(dir.X * v * (float)Math.Cos(theta), dir.Y * v * (float)Math.Cos(theta),
                                                 (v * (float)Math.Sin(theta) - y)));
            }

            // Input direction
            float angle = MathHelper.ToDegrees((float)Math.Atan2(dir.Z, dir.X));

            // target angle
            float a = MathHelper.ToRadians((HorizontalValue == -1)
                ? MathHelper.Clamp(angle, -180.0f, -135.0f)
                : MathHelper.Clamp(angle, -45.0f, 0.0f));

            return new Vector3((float)Math.Cos(a), 0f, (float)Math.Sin(a));
        }

        public override void PlayAttackAnimation(AttackStats attack, string animationName)
        {
            string finalAnimationName = animationName;
            if (_fsm.IsInState(FSM_ATTACK_RANGED))
            {
                // Starts from a straight shot for the current facing; a down or up variant
                // replaces it only when that animation exists.
                _rangeDir = ParisMath.InvertFacing(new Vector3(1f, 0f, 0f), IsFacingRight);
                // Use different animations based on target position
                float diffY = 0.0f;
                if (Target != null)
                    diffY = Position.Z - Target.Position.Z;
                else if (CurrentEnemyAttack != null && _isInSpawnSequenceAttack && SpawnSequenceAttackUseEnemyAttackDirection)
                {
                    // Direction comes from settings
                    if (CurrentEnemyAttack.DirectionDown)
                        diffY = 80.0f;
                    else if (CurrentEnemyAttack.DirectionUp)
                        diffY = -80.0f;
                }

                // The vertical gap is compared with half of FlightFloorOffset: with an offset of
                // 100, a gap above 50 picks the down variant and one below -50 the up variant.
                // Without a target, a spawn-sequence attack's direction flags stand in as a gap of
                // ±80.
                if (diffY > GameSettings.Singleton.FlightFloorOffset * 0.5f)
                {
                    string firingDownAnim = finalAnimationName.Substring(0, finalAnimationName.Length - 1) + "df"; // replace 'F' with 'Df'
                    // Change states to adapt from 2D to 3D
                    if (Animator.TryGetAnimationByName(firingDownAnim, out int animIndex))
                    {
                        finalAnimationName = firingDownAnim;
                        _rangeDir.Z = -1f;
                    }
                }
                else if (diffY < -GameSettings.Singleton.FlightFloorOffset * 0.5f)
                {
                    // The up variant is built from the current attack's start animation ID, not
                    // from the passed animation name.
                    string firingUpAnim = CurrentAttack.AnimNormal.AnimStart.ID.Substring(0, CurrentAttack.AnimNormal.AnimStart.ID.Length - 1) + "uf"; // replace 'F' with 'Uf'
                    // Change states to adapt from 2D to 3D
                    if (Animator.TryGetAnimationByName(firingUpAnim, out int animIndex))
                    {
                        finalAnimationName = firingUpAnim;
                        _rangeDir.Z = 1f;
                    }
                }
            }
            else if (_fsm.IsInState(FSM_ATTACK_DIVE) || _fsm.IsInState(FSM_ATTACK_GRAB_DIVE))
            {
                switch (CurrentAttackPhase)
                {
                    // When the idle phase starts, the dive is launched forward along the facing
                    // with the attack's vertical speed, capped by DiveAttackVerticalMaxSpeed, with
                    // the decelerations used as acceleration; both charge phases hold the body
                    // still.
                    case AttackPhase.Idle:
                        var diveSpeed = new Vector3((IsFacingRight ? 1.0f : -1.0f) * CurrentAttack.HorizontalDisplacement.Speed, 0.0f, CurrentAttack.VerticalDisplacement.Speed);

                        BodyComponent.Displacement.Speed = diveSpeed;
                        BodyComponent.Displacement.MaxSpeed = new Vector3(0f, 0f, DiveAttackVerticalMaxSpeed);
                        BodyComponent.Displacement.Acceleration = new Vector3(CurrentAttack.HorizontalDisplacement.Deceleration,
                                                                              CurrentAttack.HorizontalDisplacement.Deceleration,
                                                                              CurrentAttack.VerticalDisplacement.Deceleration);
                        break;
                    case AttackPhase.Charge1:
                        BodyComponent.Displacement.ResetSpeed();
                        break;
                    case AttackPhase.Charge2:
                        BodyComponent.Displacement.ResetSpeed();
                        break;
                }
            }
            else if (_fsm.IsInState(FSM_ATTACK_JUMP) && CurrentAttack != null)
            {
                switch (CurrentAttackPhase)
                {
                    case AttackPhase.Charge1:
                        BodyComponent.Displacement.ResetSpeed();
                        break;
                    // The jump uses the attack's launch speeds but the game gravity and its max
                    // speed vertically, so the arc falls like a normal jump; the charge phase
                    // holds the body still.
                    case AttackPhase.Idle:
                        var jumpSpeed = new Vector3((IsFacingRight ? 1.0f : -1.0f) * CurrentAttack.HorizontalDisplacement.Speed, 0.0f, CurrentAttack.VerticalDisplacement.Speed);

                        BodyComponent.Displacement.Speed = jumpSpeed;
                        BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GameSettings.Singleton.GravityMaxSpeed);
                        BodyComponent.Displacement.Acceleration = new Vector3(CurrentAttack.HorizontalDisplacement.Deceleration,
                                                                              CurrentAttack.HorizontalDisplacement.Deceleration,
                                                                              GameSettings.Singleton.GravityAcceleration);
                        break;
                }
            }
            base.PlayAttackAnimation(attack, finalAnimationName);
        }

        /// <summary>
        /// A move-to-start state counts as an attack state when the state it will enter next does,
        /// found by recursing on _moveToStartActionNextState. Grab, grab dive and charge states are
        /// not in the list and return false.
        /// </summary>
        protected virtual bool IsStateAttackState(EnemyState state)
        {
            switch (state)
            {
                case EnemyState.MoveToStartAction:
                    return IsStateAttackState((EnemyState)_moveToStartActionNextState);


                case EnemyState.AttackMelee:
                case EnemyState.AttackRanged:
                case EnemyState.DiveAttack:
                case EnemyState.StrafeAttack:
                case EnemyState.JumpAttack:
                    return true;

                default:
                    return false;
            }
        }
        #endregion Common Enemy Attacks
    }
}
