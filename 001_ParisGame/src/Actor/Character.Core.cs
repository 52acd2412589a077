/*
 * The shared core of every beat-'em-up character: health and armor, attack start-up and projectile
 * shooting, hits taken, grabs, hit stop, flashes, shakes and area explosions. A hit goes through
 * InternalHurt, which applies damage, stores the result as pending and broadcasts it.
 * StartNormalHit or StartKnockdownHit later promote that pending result to the current one and
 * push the character from it. Projectile shots share a ProjectileSpawnInfo built from
 * CurrentAttack and AttackShotIndex, and each shot advances the index. Grabs link two characters
 * through GrabTarget and GrabInstigator; each side's stop method releases the other only while the
 * link still points back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using NLog;
using Paris.Engine;
using Paris.Engine.Physic;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using static Paris.Engine.Graphics.Animations.Animator2dData.HitBox;
using Paris.Engine.Context;
using Paris.Engine.Scene;
using Paris.Engine.Audio;
using Paris.Engine.Helper;
using Paris.Engine.Combat;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Damage;
using Paris.Game.System;
using Paris.Game.System.Components;
using Paris.Game.System.Attacks;
using Paris.Engine.Graphics.Font;
using Paris.Engine.Damage;
using Paris.Game.Camera;
using Paris.Engine.Gameplay;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Paris.Engine.Attributes;
using Paris.Engine.Effects;
using Paris.Game.Data;
using Paris.Engine.Data;

namespace Paris.Game.Actor;

public abstract partial class Character : Actor2d, IDamageTaker, IHealthStat, IFreezable, IPushback, IShakable, IAutoScrollObject
{
    #region structs
    /// <summary>
    /// Animation names for the three parts of an attack: wind-up, active loop and recovery.
    /// StartAttack picks which one to play first, and copies LoopDuration into AttackLoopTimer;
    /// null means the loop has no timed length.
    /// </summary>
    public struct AttackAnimationInfo
    {
        public string AttackAnim;
        public string AttackAnimLoop;
        public float? LoopDuration;
        public string AttackAnimRecovery;
    }

    /// <summary>
    /// Everything one projectile shot needs, captured once so that the position, direction and
    /// spawn overloads all read the same attack, shot index and step, even if CurrentAttack changes
    /// in between.
    /// </summary>
    public struct ProjectileSpawnInfo
    {
        public MeleeAttackStats LauncherAttack;
        /// <summary>
        /// Chooses the ProjectileStep through GetProjectileAttackStep, which wraps it around the
        /// attack's step list.
        /// </summary>
        public int ShotIndex;
        public ProjectileAttackStep ProjectileStep;
        public ProjectileAttackStats ProjectileAttack;
        public string AnchorName;
        public int AnimIndex;
    }
    #endregion

    #region enums
    public enum ShieldSetupType
    {
        ShieldBlocker = 0,
        WeakSpots,
        PerfectDodger
    }

    public enum ShieldType
    {
        Normal,
        Shield,
        None,
    }

    public enum StopGrabReason
    {
        VictimNormalReaction,
        VictimInterrupted,
        AttackerInterrupted,
        AttackerDisappeared,
        AuthoritativeReplication,
        SimultaneousGrabArbitration,
        /// <summary>
        /// Shares the numeric value of AttackerDisappeared, so the two names compare equal and a
        /// switch cannot tell them apart.
        /// </summary>
        OwnerInitiated = AttackerDisappeared,
    }
    #endregion

    #region constants
    private static readonly FontID DAMAGE_DISPLAY_FONT = new FontID("NutshellNews");
    private static readonly FontID DAMAGE_CRIT_DISPLAY_FONT = new FontID("Groundhog");

    private static readonly Vector2 DAMAGE_DISPLAY_DROPSHADOWOFFSET = new Vector2(0.0f, 2.0f);
    #endregion

    #region methods
    /// <summary>
    /// Makes the sprite flicker between white and up to half-way to black. The flicker amplitude
    /// ramps in over the first 0.3 seconds of _localTimer, so the hold starts without a hard flash.
    /// </summary>
    protected void UpdateCosmicHoldAnimation()
    {
        float maxFlickerTimer = 0.3f;
        float flickerFrequency = 3.0f;
        float flickerAmplitude = 0.25f;
        float flickerOffset = 0.25f;
        // factor = sin(t*3) * ramp * 0.25 + 0.25, which stays in [0, 0.5] once the ramp is full.
        // Example: at t = 0.15 the ramp is 0.5 and sin(0.45) ≈ 0.435, so factor ≈ 0.435 * 0.5 *
        // 0.25 + 0.25 ≈ 0.30.
        float factor = (float)Math.Sin(_localTimer * flickerFrequency)
                     * ParisMath.Clamp(_localTimer / maxFlickerTimer, 0.0f, 1.0f)
                     * flickerAmplitude
                     + flickerOffset;

        Animator.AnimColor = ParisMath.Lerp(Color.White, Color.Black, factor);
    }

    /// <summary>
    /// IsDead is derived only from HP, so setting HP to zero is what makes the character count as
    /// dead. No animation, effect or state change is started here.
    /// </summary>
    public void Die()
    {
        HP = 0;
        CanBeHurt = false;
        CanDoDamage = false;
    }

    /// <summary>
    /// Does nothing when CanRevive is false. Otherwise it resets the freeze and the damage taker
    /// and restores CanDoDamage; HP itself is not written here.
    /// </summary>
    public void Revive()
    {
        if (CanRevive)
        {
            _freezable.Reset();
            _damageTaker.Reset(true);
            CanDoDamage = true;
        }
    }

    protected void StartPreDeath()
    {
        BodyComponent.CanTreatPitLikeFloor = false;
        // Clears every status effect except those in _statusEffectsToMaintainDuringPreDeath, so a
        // running burn keeps showing through the pre-death phase.
        StatusEffectList.ClearStatusEffects(_statusEffectsToMaintainDuringPreDeath);

        if (null != BodyComponent && !String.IsNullOrEmpty(PreDeathFXPath))
        {
            var preDeath = GameObjectPoolManager.Singleton.SpawnObject(PreDeathFXPath, Position);
            if (null != preDeath && PreDeathFXInheritFlip)
            {
                preDeath.HorizontalFlipped = HorizontalFlipped;
            }

            // The countdown is armed only when an FX was asked for. Otherwise the timer is null
            // and UpdatePreDeath reports the phase finished on its first call.
            _preDeathTimer = PreDeathDuration;
        }
        else
        {
            _preDeathTimer = null;
        }
    }

    /// <summary>
    /// Returns true once pre-death is over: at once when no timer is armed, otherwise when the
    /// countdown reaches zero. Example: PreDeathDuration 0.5 with 0.2-second ticks gives 0.3, 0.1
    /// and then -0.1, so the third call returns true.
    /// </summary>
    protected bool UpdatePreDeath(float deltaTime)
    {
        if (_preDeathTimer.HasValue)
        {
            _preDeathTimer -= deltaTime;
            return _preDeathTimer <= 0.0f;
        }

        return true;
    }

    protected void EndPreDeath()
    {
    }

    protected virtual void StartDeath()
    {
        StatusEffectList.ClearStatusEffects();
    }

    /// <summary>
    /// Returns null when no DeathFXPath is set or the pool returns nothing. The pooled object must
    /// be a ParticleFX, because the direct cast throws for any other non-null type.
    /// </summary>
    protected ParticleFX PlayDeathFX()
    {
        ParticleFX deathFX = null;
        if (!String.IsNullOrEmpty(DeathFXPath))
        {
            deathFX = (ParticleFX) GameObjectPoolManager.Singleton.SpawnObject(DeathFXPath, Position);
        }

        if (null != deathFX && DeathFXInheritFlip)
        {
            deathFX.HorizontalFlipped = HorizontalFlipped;
        }

        return deathFX;
    }

    protected void EndDeath()
    {
    }

    /// <summary>
    /// Snapshots the attack being delivered and the current shot index. The step is resolved from
    /// that index now, so later shots of the same attack get their own step.
    /// </summary>
    protected ProjectileSpawnInfo GetCurrentProjectileSpawnInfo(ProjectileAttackStats projectileAttack, string anchorName = null, int animIndex = 0)
    {
        return new ProjectileSpawnInfo() { LauncherAttack = CurrentAttack, ShotIndex = AttackShotIndex, ProjectileStep = GetProjectileAttackStep(CurrentAttack, AttackShotIndex), ProjectileAttack = projectileAttack, AnchorName = anchorName, AnimIndex = animIndex };
    }

    /// <summary>
    /// Walks the step list cyclically. Example: with 3 steps, shot indices 0, 1, 2, 3, 4 pick steps
    /// 0, 1, 2, 0, 1. Returns null when there is no launcher attack or it has no steps, and the
    /// callers then fall back to a zero offset and a default direction.
    /// </summary>
    public ProjectileAttackStep GetProjectileAttackStep(MeleeAttackStats launcherAttack, int shotIndex)
    {
        var projectileAttackSteps = launcherAttack?.ProjectileAttackSteps;

        return projectileAttackSteps != null && projectileAttackSteps.Count > 0
            ? projectileAttackSteps[shotIndex % projectileAttackSteps.Count]
            : null;
    }

    public Vector3 GetProjectileSpawnPosition(ProjectileAttackStats projectileAttack, string anchorName = null, int animIndex = 0)
    {
        return GetProjectileSpawnPosition(GetCurrentProjectileSpawnInfo(projectileAttack, anchorName, animIndex));
    }

    public virtual Vector3 GetProjectileSpawnPosition(ProjectileSpawnInfo projectileSpawnInfo)
    {
        // The anchor comes from the attack's animator, which may be a different one than the
        // character's own (see GetAttackAnimator).
        Animator2d animator = GetAttackAnimator(projectileSpawnInfo.ProjectileAttack);
        Vector2 anchorPos = Vector2.Zero;
        if (!String.IsNullOrEmpty(projectileSpawnInfo.AnchorName))
        {
            animator.TryGetAnchorPointByName(projectileSpawnInfo.AnchorName, out anchorPos);
        }
        else
        {
            // With no anchor name, the first anchor point of the frame is used. If the frame has
            // no anchors, the top of the current frame rectangle is used: a negative Y, since
            // sprite Y grows downward.
            anchorPos = animator.GetAnchorPointCount() > 0 ? animator.GetAnchorPoint(0) : -animator.GetCurrentFrameRect().Height * Vector2.UnitY;
        }

        Vector3 pos = Position;
        Vector3 projectileOffset = projectileSpawnInfo.ProjectileStep?.Offset ?? Vector3.Zero;
        // The anchor X is mirrored by HorizontalValue, while the step offset is added as it is.
        // The anchor's sprite Y becomes height by subtracting it from Z. Example: position (100,
        // 50, 0), offset (10, 0, 0), anchor (20, -40), HorizontalValue -1 gives (100 + 10 - 20,
        // 50, 0 + 40) = (90, 50, 40).
        return new Vector3(pos.X + projectileOffset.X + HorizontalValue * anchorPos.X, pos.Y + projectileOffset.Y, pos.Z + projectileOffset.Z - anchorPos.Y);
    }

    public Vector3 GetProjectileSpawnDirection(ProjectileAttackStats projectileAttack, string anchorName = null, int animIndex = 0)
    {
        return GetProjectileSpawnDirection(GetCurrentProjectileSpawnInfo(projectileAttack, anchorName, animIndex));
    }

    public virtual Vector3 GetProjectileSpawnDirection(ProjectileSpawnInfo projectileSpawnInfo)
    {
        // The step's direction, or else (1, 0, 1) (equal parts along X and Z), is passed through
        // InvertFacing with the current facing.
        return projectileSpawnInfo.ProjectileStep != null
            ? projectileSpawnInfo.ProjectileStep.Direction.InvertFacing(IsFacingRight)
            : new Vector3(1, 0, 1).InvertFacing(IsFacingRight);
    }

    protected Projectile ShootProjectileAttack(ProjectileAttackStats projectileAttack, string anchor = null, int animIndex = 0)
    {
        return ShootProjectileAttack(GetCurrentProjectileSpawnInfo(projectileAttack, anchor, animIndex));
    }

    protected virtual Projectile ShootProjectileAttack(ProjectileSpawnInfo projectileSpawnInfo)
    {
        // Position and direction are both computed from the same spawn info before the projectile
        // is made.
        Vector3 spawn = GetProjectileSpawnPosition(projectileSpawnInfo);
        Vector3 spawnDir = GetProjectileSpawnDirection(projectileSpawnInfo);
        return ShootProjectileAttack(projectileSpawnInfo, spawn, spawnDir);
    }

    protected virtual Projectile ShootProjectileAttack(ProjectileSpawnInfo projectileSpawnInfo, Vector3 spawnPosition, Vector3 spawnDirection)
    {
        Projectile projectileObject = Projectile.Spawn(this, projectileSpawnInfo.ProjectileAttack, spawnPosition, spawnDirection, DefaultProjectileObjectsToIgnore, projectileSpawnInfo.AnimIndex, true);
        // Moves the new projectile out of any wall, searching back along the reverse of its
        // horizontal direction, so a shot fired with its muzzle inside a wall starts on the open
        // side.
        projectileObject.Position = projectileObject.BodyComponent.FindPositionOutsideWalls3D(spawnPosition, spawnDirection.ToVector2() * -1.0f, true);
        // With ReuseDamageID, the first shot of an attack (index 0) records its attack ID and
        // every later shot takes that same ID. This gives all shots of one attack the first shot's
        // ID. The index is read before it is incremented below, and that order is what makes index
        // 0 mean the first shot.
        if (projectileSpawnInfo.ProjectileAttack.ReuseDamageID)
        {
            DamageInfo dmgInfo = projectileObject.GetAttackBoxDamageInfo(0);
            if (null != dmgInfo)
            {
                if (AttackShotIndex > 0 && projectileSpawnInfo.ProjectileAttack.ReuseDamageID)
                {
                    dmgInfo.AttackID = _lastProjectileDamageID;
                }
                else
                {
                    _lastProjectileDamageID = dmgInfo.AttackID;
                }
            }
        }

        // Advancing the index after each shot moves the next call to the next projectile step and
        // marks that shot as a follow-up for ID reuse.
        AttackShotIndex++;
        OnProjectileJustShot(projectileObject);
        return projectileObject;
    }

    protected virtual void OnProjectileJustShot(Projectile projectile)
    {

    }

    protected virtual void OnProjectileSpawnedFromNetwork(Projectile projectile)
    {

    }

    public void Face(GameObject2d obj)
    {
        Face(obj, Position);
    }

    public void Face(GameObject2d obj, Vector3 fromPosition)
    {
        // A projectile that has not been deflected stands for the character that shot it, so the
        // character turns toward the shooter instead of the bullet. This does not apply when the
        // owner is a Trigger3D.
        if(obj is Projectile proj && proj.Owner != null && !proj.WasDeflected && proj.Owner is not Trigger3D)
        {
            obj = proj.Owner;
        }

        // A null target leaves the facing as it was.
        if (null != obj)
        {
            HorizontalFlipped = fromPosition.GetFlipToTarget(obj.Position);
        }
    }

    public void Face(Vector2 pos)
    {
        HorizontalFlipped = Position2D.GetFlipToTarget(pos);
    }

    public void Face(Vector3 pos)
    {
        HorizontalFlipped = Position.GetFlipToTarget(pos);
    }

    /// <summary>
    /// Reverses the character's travel when it runs into the camera bounds or a wall. On each axis
    /// a camera collision takes precedence over a playfield collision.
    /// </summary>
    private void BounceOffCameraBoundsAndWalls()
    {
        float ccolx = (BodyComponent.CameraCollision.X != 0) ? BodyComponent.CameraCollision.X : BodyComponent.PlayfieldCollision.X;
        float ccoly = (BodyComponent.CameraCollision.Y != 0) ? BodyComponent.CameraCollision.Y : BodyComponent.PlayfieldCollision.Y;
        const float bounceRatio = 1.0f;
        // Bounces only when the character is moving into the collision, that is, when MaxSpeed has
        // the opposite sign to the collision value. The else-if means one call reverses X or Y,
        // never both.
        if (ccolx != 0 && BodyComponent.Displacement.MaxSpeed.X != 0 && Math.Sign(BodyComponent.Displacement.MaxSpeed.X) == -Math.Sign(ccolx))
        {
            BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithX(-BodyComponent.Displacement.Speed.X * bounceRatio);
            BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithX(-BodyComponent.Displacement.MaxSpeed.X * bounceRatio);
            // The sound plays only for a hard impact, when the X speed is above 100 in either
            // direction after the reversal; with bounceRatio 1 this is the speed it hit with.
            if (Math.Abs(BodyComponent.Displacement.Speed.X) > 100)
            {
                AudioManagerBase.Singleton.PlaySound(BounceSound);
            }
        }
        else if (ccoly != 0 && BodyComponent.Displacement.MaxSpeed.Y != 0 && Math.Sign(BodyComponent.Displacement.MaxSpeed.Y) == -Math.Sign(ccoly))
        {
            // The Y bounce reverses speed and cap at full strength and plays no sound.
            BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithY(-BodyComponent.Displacement.Speed.Y);
            BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithY(-BodyComponent.Displacement.MaxSpeed.Y);
        }
    }

    // LEGACY BUG
    // if we bounce a character against a wall, they should not be blocked and start a pushback but they do
    // to emulate this, we simply reverse the knockback that started.
    private void CheckKnockdownPushbackMirror()
    {
        // Runs over two calls after being armed: the first only clears the wait flag, which gives
        // the knockdown one frame to move. The second checks for a wall on X and then disarms the
        // check whatever it found.
        if (_checkKnockdownPushbackMirror)
        {
            if (_waitFrameForKnockdownPushbackMirror)
            {
                _waitFrameForKnockdownPushbackMirror = false;
            }
            else
            {
                if (BodyComponent.PlayfieldCollision.X != 0)
                {
                    if (_pendingHitReceivedResult.Instigator is Character instigatorCharacter)
                    {
                        if (instigatorCharacter.IsOnGround)
                        {
                            if (instigatorCharacter.CurrentAttack != null)
                            {
                                DamageType damageType = instigatorCharacter.CurrentAttack.DamageType.GetDamageType();
                                if (!damageType.PushbackImpulse.IsEmpty)
                                {
                                    // The grounded attacker is pushed by its attack's damage-type
                                    // pushback impulse, opposite to the way it faces.
                                    instigatorCharacter.InitializePushback(damageType.PushbackImpulse, Vector3.UnitX * -instigatorCharacter.HorizontalValue);
                                    instigatorCharacter.ApplyPushback();
                                }
                            }
                        }
                    }
                }

                _checkKnockdownPushbackMirror = false;
            }
        }
    }

    /// <summary>
    /// Shifting right by 8 buckets X and Y into 256-unit cells; Z is ignored. The arithmetic shift
    /// floors negative values. Example: X 300 gives cell 1, and X -10 gives cell -1.
    /// </summary>
    private static Point ToQuadrant(Vector3 vect)
    {
        return new Point((int)vect.X >> 8, (int)vect.Y >> 8);
    }

    /// <summary>
    /// Hits one character with a spherical blast. Only the peer with reaction authority applies it,
    /// and only to a live, active target with its body enabled.
    /// </summary>
    private static bool DoExplodeOnCharacter(Character target, GameObject2d instigator, AttackStats attack, Vector3 origin, float radius, DamageInfo dmgInfo = null)
    {
        if (null != target && target.Active && target.BodyComponent.Enabled && !target.IsDead &&
            target.HasReactionAuthority)
        {
            Point targetQuad = ToQuadrant(target.Position);
            Point instigatorQuad = ToQuadrant(instigator.Position);
            Point delta = targetQuad - instigatorQuad;
            // A coarse pre-check: the target must be in the same or a neighbouring 256-unit cell
            // as the instigator, not as the blast origin. Example: an instigator at X 250 (cell 0)
            // never reaches a target at X 520 (cell 2), however large the radius.
            if (Math.Abs(delta.X) <= 1 && Math.Abs(delta.Y) <= 1)
            {
                int boxCount = target.GetVulnerabilityBoxCount();
                for (int b = 0; b < boxCount; ++b)
                {
                    Rectangle targetVulnBoundingBox = target.GetVulnerabilityBox(b);
                    CollisionFlag targetVulnBoxType = target.GetVulnerabilityBoxType(b);
                    Animator2dData.HitBox targetVulnBoundingBoxInfo = target.GetVulnerabilityBoxInfo(b);
                    // Boxes with no collision type, an empty rectangle, or a NonTargetable or
                    // HittableByProjectilesOnly flag cannot take blast damage.
                    if (target.Active && targetVulnBoxType != 0 &&
                        !targetVulnBoundingBox.IsEmpty && (targetVulnBoundingBoxInfo.BoxType & (HitBoxType.NonTargetable | HitBoxType.HittableByProjectilesOnly)) == 0)
                    {
                        if (ParisMath.IntersectSphereHitbox(origin, radius, target.Position, targetVulnBoundingBox, target.VulnerabilityBoxDepth))
                        {
                            // A damage info passed in is shared by every target. Otherwise a new
                            // one is generated per target from the attack; it is null when the
                            // attack is null too.
                            DamageInfo attackDmgInfo = dmgInfo ?? attack?.GenerateDamageInfo(instigator);

                            // direct hit
                            target.ApplyAttackDirect(origin, attackDmgInfo, b);
                            // Returns after the first box the sphere touches, so a target takes at
                            // most one hit per blast.
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns null when there is no instigator or scene; otherwise returns the list of characters
    /// hit, which may be empty. Players come from every list in the scene's player table and are
    /// cast to Character. Pass the previous result as exclusionList to keep a repeated blast from
    /// hitting the same characters again.
    /// </summary>
    public static List<Character> ExplodeOnCharacters(GameObject2d instigator, AttackStats attack, Vector3 origin, float radius, AttackTargetType targetType, List<Character> exclusionList = null, DamageInfo dmgInfo = null)
    {
        if (null == instigator || null == instigator.Scene) return null;

        List<Character> exploded = new List<Character>();
        if(targetType == AttackTargetType.All || targetType == AttackTargetType.Players)
        {
            foreach (var plist in instigator.Scene.Players.Values)
            {
                foreach (var player in plist)
                {
                    if (null == exclusionList || !exclusionList.Contains((Character)player))
                    {
                        if (DoExplodeOnCharacter((Character)player, instigator, attack, origin, radius, dmgInfo))
                        {
                            exploded.Add((Character)player);
                        }
                    }
                }
            }
        }

        if(targetType == AttackTargetType.All || targetType == AttackTargetType.Enemies)
        {
            // Enemies are found only in the wave content of the BeatEmUpCamera's current camera
            // block. Enemies outside that block, or any enemy when there is no such camera or
            // block, are never hit.
            var camera2d = instigator.Scene.CurrentCamera as BeatEmUpCamera;
            if (null != camera2d && null != camera2d.CameraBlock)
            {
                // Walking backward means that if an entry is removed from WaveContent during a
                // hit, the entries still to be visited do not shift.
                for (int i = camera2d.CameraBlock.WaveContent.Count - 1; i >= 0; i--)
                {
                    if (camera2d.CameraBlock.WaveContent[i] is Enemy enemy)
                    {
                        if (null == exclusionList || !exclusionList.Contains(enemy))
                        {
                            if (DoExplodeOnCharacter(enemy, instigator, attack, origin, radius, dmgInfo))
                            {
                                exploded.Add(enemy);
                            }
                        }
                    }
                }
            }
        }

        return exploded;
    }
    #endregion

    #region overrides
    public override Rectangle GetVisibilityZone()
    {
        Rectangle zone = base.GetVisibilityZone();

        // if we have an equipment overlay, we account for it in the visibility zone
        if (null != _equipmentOverlay && _equipmentOverlay.Visible)
        {
            // Widens the zone to include a visible equipment overlay, so it is not culled while
            // the body is still on screen.
            zone = Rectangle.Union(zone, _equipmentOverlay.GetCurrentFrameRect());
        }

        return zone;
    }


    public virtual void StartWalking()
    {
        // Restarts only when a different animation is playing, so calling this every frame does
        // not keep resetting the walk to its first frame.
        if (Animator.CurrentAnimationName != WalkAnimName)
        {
            PlayAnimation(WalkAnimName);
        }
    }

    public virtual void UpdateWalking()
    {
        // Once another animation, such as a one-shot, has finished, the walk cycle plays again.
        if (Animator.Finished && Animator.CurrentAnimationName != WalkAnimName)
        {
            PlayAnimation(WalkAnimName);
        }
    }

    public void EndWalking()
    {
    }

    public virtual void StartRunning()
    {
        // Same guard as StartWalking: the run animation is not restarted while it is already
        // playing.
        if (Animator.CurrentAnimationName != RunAnimName)
        {
            PlayAnimation(RunAnimName);
        }
    }

    public virtual void UpdateRunning()
    {
        // Returns to the run cycle once a different animation finishes.
        if (Animator.Finished && Animator.CurrentAnimationName != RunAnimName)
        {
            PlayAnimation(RunAnimName);
        }
    }

    public void EndRunning()
    {
    }

    public virtual void StartIdle()
    {
        // Same guard as StartWalking, applied to the idle animation.
        if (Animator.CurrentAnimationName != IdleAnimName)
        {
            PlayAnimation(IdleAnimName);
        }
    }

    public virtual bool UpdateIdle()
    {
        // If players are idle because they can't do anything, ensure they always revert
        // back to their idle animation when it's finished.

        if (Animator.CurrentAnimationName != IdleAnimName)
        {
            if (Animator.Finished)
            {
                PlayAnimation(IdleAnimName);
            }
            else
            {
                // Returns true while some other animation is still playing. It returns false when
                // idle is already playing or has just been restarted.
                return true;
            }
        }
        return false;
    }

    public virtual void EndIdle()
    {
    }

    public override void ValidateSetup(ContextValidator validator)
    {
        base.ValidateSetup(validator);
        // Breakables only need an idle animation; every other character also needs run, hit,
        // knockdown, down and KO animations.
        validator.CheckCondition(!IdleAnim.IsEmpty, ContextValidateLogSeverity.Error, $"No IdleAnim.", this);

        if (!(this is Breakable))
        {
            validator.CheckCondition(!RunAnim.IsEmpty, ContextValidateLogSeverity.Error, $"No RunAnim.", this);

            validator.CheckCondition(!HitstunAnim.IsEmpty, ContextValidateLogSeverity.Error, $"No HitstunAnim.", this);
            validator.CheckCondition(!StaggerAnim.IsEmpty, ContextValidateLogSeverity.Error, $"No StaggerAnim.", this);
            validator.CheckCondition(!KnockdownAscendingAnim.IsEmpty, ContextValidateLogSeverity.Error, $"No KnockdownAscendingAnim.", this);
            validator.CheckCondition(!KnockdownDescendingAnim.IsEmpty, ContextValidateLogSeverity.Error, $"No KnockdownDescendingAnim.", this);
            validator.CheckCondition(!KnockdownBounceAnim.IsEmpty, ContextValidateLogSeverity.Error, $"No KnockdownBounceAnim.", this);
            validator.CheckCondition(!DownAnim.IsEmpty, ContextValidateLogSeverity.Error, $"No DownAnim.", this);
            validator.CheckCondition(!KOAnim.IsEmpty, ContextValidateLogSeverity.Error, $"No KOAnim.", this);

            bool jumpAnyNonEmpty = !JumpUpAnim.IsEmpty || !JumpApexAnim.IsEmpty || !JumpDownAnim.IsEmpty;
            bool jumpAllNonEmpty = !JumpUpAnim.IsEmpty && !JumpApexAnim.IsEmpty && !JumpDownAnim.IsEmpty;
            // Jump animations are all-or-nothing: having none is valid, but having one or two of
            // up, apex and down is an error.
            validator.CheckCondition(!jumpAnyNonEmpty || jumpAllNonEmpty, ContextValidateLogSeverity.Error, $"Missing Jump animation(s).", this);
        }

        // Both sides of the collision box must be at least one tile. Example: with TileScale 16, a
        // 24x12 box fails on its height.
        validator.CheckCondition(CollisionBox.Width >= Scene.Playfield.CollisionLayer.TileScale && CollisionBox.Height >= Scene.Playfield.CollisionLayer.TileScale, ContextValidateLogSeverity.Error, $"CollisionBox smaller than size of a tile.", this);
    }

    public override string ToString()
    {
        return Name;
    }

    public override void LogDump()
    {
        base.LogDump();

        // The two homing targets are read by indexing _homingTarget with the HomingDataType
        // values.
        _log.Info($"HP={HP}/{MaxHP} CanBeHurt={CanBeHurt} IsFrozen={IsFrozen} HasArmor={HasArmor} HasArmorNoKO={HasArmorNoKO} IsCurrentlyArmored={IsCurrentlyArmored} CanDie={CanDie} CanDoDamage={CanDoDamage} CurrentAttack={CurrentAttack?.ToString() ?? "NULL"} CurrentAttackPhase={CurrentAttackPhase} HomingTargetNormal={_homingTarget[(int)HomingDataType.Normal]?.ToString() ?? "NULL"} HomingTargetSuper={_homingTarget[(int)HomingDataType.Super]?.ToString() ?? "NULL"} ");
        foreach(var component in _components)
        {
            component.LogDump();
        }
    }

    /// <summary>
    /// Returns true for every property name here; subclasses may override it per property.
    /// </summary>
    public virtual bool ConditionalPropertyVisible(string propertyName)
    {
        return true;
    }
    #endregion

    #region events/delegates
    protected virtual void OnBurningStarted(bool withKnockDown)
    {
    }

    /// <summary>
    /// Records which character caused the stagger. ClearStaggerInstigator and Reset clear it.
    /// </summary>
    public void SetStaggerInstigator(Character instigator)
    {
        StaggerInstigator = instigator;
    }

    protected void ClearStaggerInstigator()
    {
        StaggerInstigator = null;
    }
    #endregion
    #region fields
    /// <summary>
    /// Only Burning survives StartPreDeath's clearing; StartDeath later clears everything, this
    /// included.
    /// </summary>
    protected static HashSet<StatusEffectType> _statusEffectsToMaintainDuringPreDeath = new HashSet<StatusEffectType>() { StatusEffectType.Burning };
    #endregion
}

/// <summary>
/// Flags that mark which parts of a character's state need sending to peers. ProcessAttackResult
/// sets ReplicateCurrentHitReceivedResult; Reset clears all the flags.
/// </summary>
public abstract class CharacterReplication
{
    public bool ReplicateCurrentHitReceivedResult;
    public bool ReplicateInstantaneousHitReceivedResult;
    /// <summary>
    /// Two entries, one for each homing data slot, read by index 0 and 1 in ShouldUpdateNetwork.
    /// </summary>
    public bool[] ReplicateHomingData = new bool[2];
    public bool ReplicateGrabTarget;
    public bool ReplicateLastAttacker;

    public virtual bool ShouldUpdateNetwork
    {
        get
        {
            // ReplicateLastAttacker is not part of this test, so setting it alone does not make
            // ShouldUpdateNetwork true.
            return ReplicateCurrentHitReceivedResult ||
                   ReplicateInstantaneousHitReceivedResult ||
                   ReplicateHomingData[0] ||
                   ReplicateHomingData[1] ||
                   ReplicateGrabTarget;
        }
    }

    public virtual void Reset()
    {
        ReplicateCurrentHitReceivedResult = false;
        ReplicateInstantaneousHitReceivedResult = false;
        // Assigns a fresh two-element array instead of clearing the old one, so any code holding
        // the previous array reference does not see it reset.
        ReplicateHomingData = new bool[2];
        ReplicateGrabTarget = false;
        ReplicateLastAttacker = false;
    }
}

public abstract partial class Character
{
    /// <summary>
    /// One NLog logger shared by all character types; LogDump writes its state line through it.
    /// </summary>
    protected static readonly Logger _log = LogManager.GetCurrentClassLogger();

    #region Message ids

    // Messages a character sends to itself (replicated to its peers) or to the game. Those the
    // HUD and the game already listen to are the game's message types; the others follow the
    // game's custom ones.

    // Int constants: message handlers switch on the int message type with these as cases.
    public static class GameMessages
    {
        public const int Attacked = (int)GameMessageType.CharacterAttacked;
        public const int PlayerEnergyLack = (int)GameMessageType.EnergyBarInsufficient;
        public const int PlayerAmmoEmpty = (int)GameMessageType.AmmoDepleted;
        public const int PlayerAmmoLack = (int)GameMessageType.AmmoInsufficient;
        /// <summary>
        /// Custom ids start at Custom + 20; the next two follow at +21 and +22. The enums below
        /// begin at +30, +31, +40 and +50, so the ranges do not overlap.
        /// </summary>
        public const int WebPullerStart = (int)GameMessageType.Custom + 20;
        public const int PlayerChangeDirectionInWebPull = WebPullerStart + 1;
        public const int PlayerChangedSoHardyMessage = WebPullerStart + 2;
    }

    public enum CharacterMessages
    {
        PLAYER_HURT = GameMessageType.Custom + 30
    }

    public enum CharacterMessageType
    {
        GrabThrowTarget = GameMessageType.Custom + 31,
        /// <summary>
        /// Takes the next value implicitly: Custom + 32.
        /// </summary>
        Grabbing
    }

    public enum PlayerMessage
    {
        ThrownOutcomePlaying = GameMessageType.Custom + 40,
        /// <summary>
        /// Custom + 41, the value after ThrownOutcomePlaying.
        /// </summary>
        Jump
    }

    public enum PlayerMessages
    {
        BeginBlockState = GameMessageType.Custom + 50
    }

    #endregion

    #region Attributes (read by the serializer)

    [GameObjectAttributes]
    [global::System.ComponentModel.Category("Combat")]
    public bool CanGrab { get; set; }

    [GameObjectAttributes]
    [global::System.ComponentModel.Category("Combat")]
    public bool CanBeGrabbed { get; set; } = true;

    [GameObjectAttributes]
    [global::System.ComponentModel.Category("Combat")]
    public bool HasPermanentArmor { get; set; }

    [GameObjectAttributes]
    [global::System.ComponentModel.Category("Combat")]
    public bool ApplyPushbackOnKO { get; set; } = true;

    /// <summary>
    /// When set, StartKnockdownHit turns CanBeHurt off. Nothing in StartKnockdownHit turns it back
    /// on.
    /// </summary>
    [GameObjectAttributes]
    [global::System.ComponentModel.Category("Combat")]
    public bool KnockdownGrantInvulnerability { get; set; }

    [GameObjectAttributes]
    [global::System.ComponentModel.Category("Combat")]
    public float KnockdownPostRecoveryIgnoreDuration { get; set; }

    [GameObjectAttributes]
    [global::System.ComponentModel.Category(CATEGORY_VFX)]
    public bool FlashOnHurt { get; set; } = true;

    /// <summary>
    /// Seconds the pre-death phase lasts. StartPreDeath arms it only when a PreDeathFXPath is set.
    /// </summary>
    [GameObjectAttributes]
    [global::System.ComponentModel.Category(CATEGORY_VFX)]
    public float PreDeathDuration { get; set; }

    [GameObjectAttributes]
    [global::System.ComponentModel.Category(CATEGORY_VFX)]
    public bool PreDeathFXInheritFlip { get; set; }

    [GameObjectAttributes]
    [global::System.ComponentModel.Category(CATEGORY_VFX)]
    public bool DeathFXInheritFlip { get; set; }

    [GameObjectAttributes]
    [global::System.ComponentModel.Category(CATEGORY_VFX)]
    public AnimationID BlobAnimation { get; set; } = new AnimationID();

    [GameObjectAttributes]
    [global::System.ComponentModel.Category(CATEGORY_VFX)]
    public Vector2 TossedScalePivotOffset { get; set; }

    [GameObjectAttributes]
    [global::System.ComponentModel.Category(CATEGORY_VFX)]
    public int ShaderPaletteIndex
    {
        get => _shaderPaletteIndex;
        set => _shaderPaletteIndex = value;
    }

    [GameObjectAttributes]
    [global::System.ComponentModel.Category(CATEGORY_SHADOW)]
    public bool HasShadow
    {
        get => _hasShadow;
        set => _hasShadow = value;
    }

    [GameObjectAttributes]
    [global::System.ComponentModel.Category(CATEGORY_SHADOW)]
    public global::Paris.Game.Effects.ShadowRenderer.ShadowTypes ShadowType
    {
        get => _shadowType;
        set => _shadowType = value;
    }

    [GameObjectAttributes]
    [global::System.ComponentModel.Category("Equipment")]
    public string EquipmentAnimationSet
    {
        get => _equipmentAnimationSet;
        set => _equipmentAnimationSet = value;
    }

    [GameObjectAttributes]
    [global::System.ComponentModel.Category("Health Regen")]
    public bool EnableHealthRegen { get; set; }

    [GameObjectAttributes]
    [global::System.ComponentModel.Category("Health Regen")]
    public float HealthRegenRadius { get; set; }

    #endregion

    #region Health

    /// <summary>
    /// Starts at 1 so a character is not dead before its first Reset, which then sets _hp to MaxHP
    /// directly, bypassing any override of the HP setter.
    /// </summary>
    private int _hp = 1;

    /// <summary>The engine's damage taker of this character (health stat, invulnerability).</summary>
    public global::Paris.Engine.Combat.DamageTaker DamageTaker => _damageTaker;

    /// <summary>
    /// Die, Heal and HurtDirect all write HP through this virtual property, so a subclass override
    /// sees every change they make.
    /// </summary>
    public virtual int HP
    {
        get => _hp;
        set => _hp = value;
    }

    public virtual int MaxHP { get; set; } = 1;

    /// <summary>HP a hit cannot take the character under (1 while the min-HP cheat is on).</summary>
    public int MinHP { get; set; }

    /// <summary>
    /// Any value at or below zero counts as dead, so an HP pushed negative is still dead.
    /// </summary>
    public bool IsDead => HP <= 0;

    /// <summary>
    /// True when dead, and also when the character is in its KO state with HP left.
    /// </summary>
    public bool IsKO => IsDead || IsInStateKO;

    /// <summary>Whether a hit can hurt the character: its damage taker's flag.</summary>
    public bool CanBeHurt { get => _damageTaker.CanBeHurt; set => _damageTaker.CanBeHurt = value; }

    public bool CanDie { get; set; } = true;

    public bool CanRevive { get; set; } = true;

    public bool HasArmor { get; set; }

    public bool HasArmorNoKO { get; set; }

    /// <summary>Armored now: by state, permanently, by reinforced armor, or by the armor of the attack being made (until its animation disables it).</summary>
    public virtual bool IsCurrentlyArmored => HasArmor || HasPermanentArmor || ReinforcedArmorHP > 0 ||
        (_isAttackArmorActive && CurrentAttack != null && CurrentAttack.AttackerEffect >= AttackerEffectType.IsArmor && CurrentAttack.AttackerEffect <= AttackerEffectType.IsArmorNoKO);

    protected virtual bool HasBodyShield => false;

    protected virtual ShieldType ShieldBlockType => ShieldType.Normal;

    protected virtual ShieldSetupType ShieldSetup => ShieldSetupType.ShieldBlocker;

    /// <summary>
    /// Counts toward IsCurrentlyArmored whenever it is above zero, whatever the other armor flags
    /// are.
    /// </summary>
    public int ReinforcedArmorHP
    {
        get => _reinforcedArmorHP;
        set => _reinforcedArmorHP = value;
    }

    public int ReinforcedArmorMaxHP { get; set; }
    public int ReinforcedArmorRepairDamageCounter { get; set; }
    public float ReinforcedArmorRepairTimer { get; set; }
    public float ReinforcedArmorRepairTimeLimit { get; set; }

    /// <summary>
    /// The armored HP display is shown only for characters with a reinforced armor maximum above
    /// zero.
    /// </summary>
    protected virtual bool ShouldRenderArmoredHP => ReinforcedArmorMaxHP > 0;

    /// <summary>Heals amount HP, up to MaxHP; true when HP went up.</summary>
    public virtual bool Heal(int amount)
    {
        int before = HP;
        // Clamped at MaxHP. Example: HP 80, MaxHP 100, amount 30 gives 100, plays the heal flash
        // and returns true; at full HP nothing changes and it returns false. A negative amount
        // lowers HP and returns false.
        HP = Math.Min(MaxHP, HP + amount);
        if (HP > before)
        {
            PlayHealFX();
            return true;
        }
        return false;
    }

    public void PlayHealFX()
    {
        // Nothing flashes when no heal flash animation is set.
        if (_healFlashFX != null)
            StartTintedFlashEffect(_healFlashFX, TintedFlashLoopType.Once);
    }

    #endregion

    #region Attack state

    private MeleeAttackStats _currentAttack;

    /// <summary>
    /// The attack being delivered. Setting it makes the damage of its hits, unless the attack
    /// comes from a packet (then the replicated damage info is kept).
    /// </summary>
    public MeleeAttackStats CurrentAttack
    {
        get => _currentAttack;
        set
        {
            _currentAttack = value;
            // While a packet is being read, the replicated damage info is kept. Otherwise every
            // assignment regenerates it, and assigning null clears it.
            if (!_keepAttackDataOnPacketRead)
                CurrentAttackDamageInfo = value?.GenerateDamageInfo(this);
        }
    }

    public DamageInfoEx CurrentAttackDamageInfo { get; set; }

    /// <summary>The character's attack boxes deal the attack being delivered.</summary>
    public override DamageInfo GetAttackBoxDamageInfo(int index) => CurrentAttackDamageInfo;

    /// <summary>The character's attack boxes reach over the depth of the attack being delivered, around its Y.</summary>
    public override Range Get3DAttackBoxDepth(int index) => CurrentAttackDamageInfo?.Depth?.Offset(Position.Y) ?? base.Get3DAttackBoxDepth(index);

    /// <summary>The character's vulnerability boxes cover its VulnerabilityBoxDepth, around its Y.</summary>
    public override Range Get3DVulnerabilityBoxDepth(int index = 0) => VulnerabilityBoxDepth.Offset(Position.Y);

    public DamageInfoEx CurrentGrabDetectionDamageInfo { get; set; }

    public AttackPhase CurrentAttackPhase { get; set; }

    /// <summary>
    /// StartAttack resets it to 0, and every projectile shot increments it. It selects the
    /// projectile step and decides whether the damage ID is reused.
    /// </summary>
    public int AttackShotIndex { get; set; }

    public float? AttackLoopTimer { get; set; }

    /// <summary>
    /// Incremented on every StartAttack call, even one with a null attack. It is never reset in
    /// this code.
    /// </summary>
    public int AttackAlternateCounter { get; set; }

    public bool AttackStartedInAir { get; set; }

    public bool AttackStartedInMovement { get; set; }

    /// <summary>
    /// Without a body the character counts as stationary. Only X and Y speed count, so falling or
    /// jumping straight up is still stationary.
    /// </summary>
    public bool IsStationary => BodyComponent == null || BodyComponent.Displacement.Speed.X == 0f && BodyComponent.Displacement.Speed.Y == 0f;

    /// <summary>The last object that hit this character.</summary>
    public GameObject2d LastAttacker
    {
        get => _lastAttacker;
        set => _lastAttacker = value;
    }

    public bool HasStartedHitReaction { get; set; }

    /// <summary>
    /// Example: a default of 0.4 seconds with HurtDurationFactor 1.5 gives 0.6 seconds.
    /// </summary>
    public virtual float HurtDuration => GameSettings.Singleton.DefaultHurtDuration * HurtDurationFactor;

    public float CurrentKnockdownImpulseScale => KnockdownImpulseScale;

    public bool IsThrownByOpponent { get; set; }

    public Character StaggerInstigator { get; protected set; }

    public Character SyncedThrownReactionInstigator { get; set; }

    public bool HasDamageAuthority => HasAuthority;

    /// <summary>
    /// Both authority checks return the same HasAuthority value. DoExplodeOnCharacter requires this
    /// one, so blast hits are applied only on the peer with authority over the target.
    /// </summary>
    public bool HasReactionAuthority => HasAuthority;

    #endregion

    #region Grab state

    /// <summary>The character this one holds, or null.</summary>
    public Character GrabTarget { get; set; }

    /// <summary>The character holding this one, or null.</summary>
    public Character GrabInstigator { get; set; }

    /// <summary>The last character that held this one.</summary>
    public Character LastGrabInstigator { get; set; }

    /// <summary>
    /// The character counts as grabbed exactly while a grabber is set.
    /// </summary>
    public bool IsInStateGrabReaction => GrabInstigator != null;

    #endregion

    #region Movement and animation

    public override float GravityAcceleration => GameSettings.Singleton.GravityAcceleration;

    public override float GravityMaxSpeed => GameSettings.Singleton.GravityMaxSpeed;

    public virtual string IdleAnimName => "Idle";

    protected virtual string WalkAnimName => "Walk";

    protected virtual string RunAnimName => "Run";

    public bool IsTurningAround { get; set; }

    public bool CanStepHop { get; set; } = true;

    public Vector3 CurrentStatusEffectLinkOffset { get; set; }

    public bool EquipmentRenderInFront { get; set; }

    /// <summary>
    /// A shadow is drawn only when enabled and not hidden by the spawn toggle.
    /// </summary>
    protected virtual bool ShouldRenderShadow => HasShadow && !_shadowHiddenSpawnToggled;

    protected virtual bool ShouldRenderPrimaryShadow => _shadow != null && _shadow.Visible;

    /// <summary>Where the camera follows this character; null for its position.</summary>
    public Vector3? CameraFollowPosition { get; set; }

    /// <summary>Position of the next debug text line.</summary>
    public Vector2 DebugTextPosition;

    /// <summary>Objects a projectile shot by this character never hits: the character itself.</summary>
    protected GameObject2d[] DefaultProjectileObjectsToIgnore => new GameObject2d[] { this };

    /// <summary>
    /// Stays null until Init creates the flash effect.
    /// </summary>
    public ITintedFlashFX TintedFlashEffect => _tintedFlashFX;

    /// <summary>Starts the character: its sprite's flash effect is made as the other flashing objects make it (SpinAndShootProjectile).</summary>
    public override void Init()
    {
        base.Init();
        // Sprites with an indexed palette shader need the indexed flash variant. If the context
        // manager singleton is missing, the effect is built with a null shader.
        if (Animator.AnimationData != null && Animator.AnimationData.HasIndexedShader)
            _tintedFlashFX = new IndexedTintedFlashFX(GameContextManager.Singleton?.IndexedTintedFlashShader);
        else
            _tintedFlashFX = new StandardTintedFlashFX(GameContextManager.Singleton?.StandardTintedFlashShader);
        _tintedFlashFX.Init();
        // With Interruptible on, StartTintedFlashEffect can replace this flash. Only a flash that
        // turns the flag off protects itself.
        _tintedFlashFX.Interruptible = true;
    }

    public override void Tick(float deltaTime)
    {
        base.Tick(deltaTime);
        // The flash advances after the base tick. The null check covers ticks that run before
        // Init.
        _tintedFlashFX?.Tick(deltaTime);
    }

    /// <summary>Plays a flash animation on the sprite unless a flash that can't be interrupted runs.</summary>
    public void StartTintedFlashEffect(TintedFlashAnimation animation, TintedFlashLoopType loopType = TintedFlashLoopType.Once)
    {
        // Skips the flash before Init, and while a running flash has been marked
        // non-interruptible.
        if (_tintedFlashFX == null || (_tintedFlashFX.Active && !_tintedFlashFX.Interruptible))
            return;
        _tintedFlashFX.Start(animation, loopType);
    }

    /// <summary>Plays a flash animation on the sprite, replacing any running one.</summary>
    public void ForceStartTintedFlashEffect(TintedFlashAnimation animation, TintedFlashLoopType loopType = TintedFlashLoopType.Once)
    {
        // Ignores the interruptible flag; only a missing effect (before Init) stops it.
        _tintedFlashFX?.Start(animation, loopType);
    }

    public void StopTintedFlashEffect()
    {
        _tintedFlashFX?.Stop();
    }

    #endregion

    /// <summary>Back to a fresh character (spawn, respawn from a pool): full health, no attack, grab or status effect.</summary>
    public override void Reset()
    {
        base.Reset();
        // Writes the field instead of HP, so any subclass override of the HP setter does not run
        // on reset.
        _hp = MaxHP;
        CanBeHurt = true;
        CanDoDamage = true;
        // Of the armor state, only HasArmor is cleared here; HasArmorNoKO and ReinforcedArmorHP
        // keep their values.
        HasArmor = false;
        StopAttack();
        GrabTarget = null;
        GrabInstigator = null;
        LastGrabInstigator = null;
        LastAttacker = null;
        StaggerInstigator = null;
        SyncedThrownReactionInstigator = null;
        _pendingHitReceivedResult = null;
        _currentHitReceivedResult = null;
        _defeatHitResult = null;
        // The status effect list may not exist yet on a first reset, hence the null check.
        _statusEffectList?.ClearStatusEffects();
        _freezable.Reset();
    }

    #region Combat methods

    /// <summary>
    /// Set by InitializePushback and read by ApplyPushback. ApplyPushback does not clear it, so a
    /// later call repeats the same push.
    /// </summary>
    private Paris.Engine.Data.Impulse _pushbackImpulse;
    private Vector3 _pushbackDirection;

    public bool IsFrozen => _freezable.IsFrozen;

    /// <summary>Freezes the character (hit stop) for duration seconds; its animation holds too unless told otherwise.</summary>
    public void StartFreeze(float duration, bool freezeAnimation = true)
    {
        _freezable.IsFrozen = true;
        // The longer freeze wins. Example: with 0.1 seconds left, a new 0.05 freeze keeps 0.1,
        // while a new 0.2 freeze extends it to 0.2.
        _freezable.FreezeTimer = Math.Max(_freezable.FreezeTimer, duration);
        if (freezeAnimation && Animator != null)
            Animator.Paused = true;
    }

    /// <summary>Counts the hit stop down and ends it.</summary>
    protected void TickFreeze(float deltaTime)
    {
        if (!_freezable.IsFrozen)
            return;
        // Example: a 0.1-second freeze with 1/60-second ticks ends on the sixth or seventh tick,
        // depending on float rounding.
        _freezable.FreezeTimer -= deltaTime;
        if (_freezable.FreezeTimer <= 0f)
        {
            _freezable.IsFrozen = false;
            _freezable.FreezeTimer = 0f;
            // Unpauses the animator when the freeze ends, even if StartFreeze was told not to
            // pause it.
            if (Animator != null)
                Animator.Paused = false;
        }
    }

    /// <summary>True for the frame after the character reached the ground.</summary>
    public bool JustLanded { get; private set; }

    private void UpdateLanding()
    {
        bool onGround = IsOnGround;
        // Edge detection: must run exactly once per frame, or JustLanded lasts more or less than
        // one frame.
        JustLanded = onGround && !_previouslyOnGround;
        _previouslyOnGround = onGround;
    }

    /// <summary>The little shake of a blocked hit.</summary>
    public void StartBlockShake()
    {
        // A blocked hit uses the same shake duration, frequency and amplitude settings as the grab
        // reaction.
        StartShake(GameSettings.Singleton.GrabReactionShakeDuration, GameSettings.Singleton.GrabReactionShakeFrequency, GameSettings.Singleton.GrabReactionShakeAmplitude);
    }

    public virtual bool IsInStateWebPulled => false;

    /// <summary>Whether falling in a pit kills the character.</summary>
    public virtual bool CanDieInPits => CanDie;

    /// <summary>How a hit of this damage chooses its direction (relative to the pivots when the attack does not say).</summary>
    public static HitDirectionReaction GetAdjustedHitDirectionReaction(DamageInfoEx damageInfoEx)
    {
        // With no damage info or attack, the direction is chosen relative to the pivots.
        return damageInfoEx?.Attack?.HitDirectionType ?? HitDirectionReaction.RelativeToPivot;
    }

    protected virtual bool IsSuccessfulParry => false;

    protected virtual bool IsSuccessfulBlock => false;

    /// <summary>
    /// A character can be held by only one grabber at a time, and never once it is dead.
    /// </summary>
    public virtual bool CanCurrentlyBeGrabbed => CanBeGrabbed && !IsDead && GrabInstigator == null;

    public virtual bool GrabAttackAffectsGrabTarget => true;

    public virtual bool CanGrabBeInterupted => true;

    /// <summary>The thrower's throw reaction message: the thrown character follows the thrower's animation.</summary>
    public void SyncThrowReactionMessage(Character thrower, ThrowReactionAnimationMessageData data, bool isFarThrow)
    {
        // Stores the message data and the thrower, then turns on the facing sync that
        // UpdateSyncedReactionInstigatorAnimSync applies.
        _lastThrowMessageData = data;
        SyncedThrownReactionInstigator = thrower;
        StartSyncedReactionInstigatorAnimSync();
    }

    /// <summary>
    /// One bounce per knockdown, because StartKnockdownHit clears _hasBounced.
    /// </summary>
    protected virtual bool ShouldKnockdownBounce => !_hasBounced;

    protected virtual bool ShouldThrownBounce => !_hasBounced;

    /// <summary>The animator the attack plays on (the character's own by default).</summary>
    public virtual Animator2d GetAttackAnimator(AttackStats attack)
    {
        return Animator;
    }

    public virtual void PlayAttackAnimation(AttackStats attack, string animationName)
    {
        Animator2d attackAnimator = GetAttackAnimator(attack);
        // The character's own animator goes through PlayAnimation. Any other attack animator is
        // told to play the animation directly.
        if (attackAnimator == Animator)
            PlayAnimation(animationName);
        else
            attackAnimator?.Play(animationName, false, 1f);
    }

    /// <summary>The box the attacks of this animation reach, relative to the character.</summary>
    public virtual Rectangle GetAnimationAttackReach(Animator2d attackAnimator, string animName)
    {
        // Returns an empty rectangle when there is no animator or name, or the animator has no
        // animation of that name.
        if (attackAnimator == null || string.IsNullOrEmpty(animName) || !attackAnimator.TryGetAnimationByName(animName, out int animIndex))
            return Rectangle.Empty;
        return attackAnimator.GetAttackBoxReach(animIndex, "");
    }

    /// <summary>Jumps with the given vertical impulse; gravity brings the character back down.</summary>
    protected void StartJump(float impulse)
    {
        // Z is height: the impulse sets the upward speed, and gravity with its speed cap pulls the
        // character back down. X and Y movement are left as they are.
        BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithZ(impulse);
        BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(GravityAcceleration);
        BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithZ(GravityMaxSpeed);
    }

    /// <summary>How far in front of the character the attack reaches.</summary>
    public float GetAttackReach(MeleeAttackStats attack)
    {
        if (attack == null)
            return 0f;
        Rectangle reach = GetAttackReach(attack, false);
        // Reach is measured as the right edge of the facing-right box.
        float distance = reach.Right;
        // Projectile steps can extend the reach. Example: melee Right 40 and one step with
        // projectile reach 200 and adjustment -20 give max(40, 180) = 180. A step with no
        // projectile counts as 0 plus its adjustment.
        if (attack.AttackReachAddsProjectile)
        {
            foreach (ProjectileAttackStep step in attack.ProjectileAttackSteps)
                distance = Math.Max(distance, (step.ProjectileAttack?.Reach ?? 0) + step.RangeAdjustment);
        }
        return distance;
    }

    /// <summary>
    /// The box the attack reaches (its reach override, else its animation's attack boxes), for a
    /// character facing right; mirrored to the left when flipped.
    /// </summary>
    public Rectangle GetAttackReach(MeleeAttackStats attack, bool flipped)
    {
        if (attack == null)
            return Rectangle.Empty;
        // The reach override wins. Otherwise the loop animation's ID is used, falling back to the
        // start animation's ID when the loop ID is null.
        Rectangle reach = attack.AttackReachOverrideEnabled
            ? attack.AttackReachOverrideValue
            : GetAnimationAttackReach(GetAttackAnimator(attack), attack.AnimNormal.AnimLoop.ID ?? attack.AnimNormal.AnimStart.ID);
        // Mirrors about the character, keeping the width. Example: X 10, width 30 (Right 40)
        // becomes X -40, covering -40 to -10.
        if (flipped)
            reach.X = -reach.Right;
        return reach;
    }

    /// <summary>Starts an attack from a standstill.</summary>
    public void StartAttack(MeleeAttackStats attack)
    {
        StartAttack(attack, false);
    }

    /// <summary>
    /// Starts an attack: its damage, its animation from the asked phase on (wind-up by
    /// default), and the attacker's own movement for it.
    /// </summary>
    public virtual void StartAttack(MeleeAttackStats attack, bool inMovement, HomingDataType dataType = HomingDataType.Normal, bool checkHoming = true, AttackPhase skipToAttackPhase = AttackPhase.WindUp)
    {
        // The attack state is reset before the null check, so StartAttack(null) clears the current
        // attack, its damage info and the shot index.
        CurrentAttack = attack;
        AttackStartedInMovement = inMovement;
        AttackStartedInAir = !IsOnGround;
        AttackShotIndex = 0;
        AttackLoopTimer = null;
        ++AttackAlternateCounter;
        if (attack == null)
            return;

        AttackAnimationInfo animInfo = GetAttackAnimationInfo(GetAttackAnimator(attack), attack, GetCurrentAttackAnimationFlags());
        AttackLoopTimer = animInfo.LoopDuration;

        // A hard stop zeroes X and Y speed but keeps Z, so an attack started in the air still
        // falls.
        if (BodyComponent != null && attack.HardStopOnStart)
            BodyComponent.Displacement.Speed = new Vector3(0f, 0f, BodyComponent.Displacement.Speed.Z);
        if (attack.AttackerVerticalMovementEnabledAntic)
            ApplyAttackVerticalMovement();

        // The recovery phase is used only when it was asked for and a recovery animation exists.
        // Otherwise the loop is used when Active was asked or there is no wind-up animation,
        // provided a loop exists. In every other case the attack starts in Anticipation with the
        // wind-up animation.
        if (skipToAttackPhase == AttackPhase.Recovery && !string.IsNullOrEmpty(animInfo.AttackAnimRecovery))
        {
            OnAttackRecoveryStart();
            PlayAttackAnimation(attack, animInfo.AttackAnimRecovery);
        }
        else if ((skipToAttackPhase == AttackPhase.Active || string.IsNullOrEmpty(animInfo.AttackAnim)) && !string.IsNullOrEmpty(animInfo.AttackAnimLoop))
        {
            OnAttackAnticEnd();
            PlayAttackAnimation(attack, animInfo.AttackAnimLoop);
        }
        else
        {
            CurrentAttackPhase = AttackPhase.Anticipation;
            PlayAttackAnimation(attack, animInfo.AttackAnim);
        }
    }

    /// <summary>Makes the attacker rise or fall as the attack asks.</summary>
    protected void ApplyAttackVerticalMovement()
    {
        if (CurrentAttack == null || BodyComponent == null)
            return;
        BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithZ(CurrentAttack.AttackerVerticalSpeedZ);
        // Gravity is scaled by the attack's factor. Example: a factor of 0.5 halves the downward
        // acceleration while the attack lasts.
        BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(GravityAcceleration * CurrentAttack.AttackerVerticalGravityFactor);
    }

    /// <summary>Moves toward the homing target on the depth axis while its homing timer runs.</summary>
    protected void ApplyHomingSpeedY(HomingDataType dataType)
    {
        // Acts only while the homing timer of that data type has a value.
        if (BodyComponent == null || !_homingTimer[(int)dataType].HasValue)
            return;
        BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithY(_homingSpeedY[(int)dataType]);
        // Setting the Y speed and the Y speed cap to the same value holds the character at the
        // homing speed.
        BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithY(_homingSpeedY[(int)dataType]);
    }

    /// <summary>Sets the push a hit gives: direction and impulse (speed and deceleration).</summary>
    public void InitializePushback(Paris.Engine.Data.Impulse impulse, Vector3 direction)
    {
        _pushbackImpulse = impulse;
        _pushbackDirection = direction;
    }

    /// <summary>Pushes the character as set by InitializePushback.</summary>
    public void ApplyPushback(GameObject2d instigator = null)
    {
        // Does nothing without a body, for a character that cannot be pushed back, or when no
        // impulse is set.
        if (BodyComponent == null || !_pushback.CanBePushedBack || _pushbackImpulse.IsEmpty)
            return;
        // Example: impulse speed 300 with PushbackSpeedFactor 0.5 and direction (-1, 0, 0) gives
        // an X speed of -150.
        float speed = _pushbackImpulse.Speed * PushbackSpeedFactor;
        var displacement = BodyComponent.Displacement;
        displacement.Speed = new Vector3(_pushbackDirection.X * speed, _pushbackDirection.Y * speed, displacement.Speed.Z);
        displacement.MaxSpeed = new Vector3(0f, 0f, displacement.MaxSpeed.Z);
        // The X and Y speed cap is set to 0 and the impulse's deceleration becomes the X and Y
        // acceleration. Z speed, cap and acceleration are kept, so a push in the air does not stop
        // a fall.
        displacement.Acceleration = new Vector3(_pushbackImpulse.Deceleration, _pushbackImpulse.Deceleration, displacement.Acceleration.Z);
    }

    protected virtual bool ShouldRenderAnimator => Visible;

    /// <summary>True while the character is over a pit.</summary>
    public bool IsInsidePit => BodyComponent != null && BodyComponent.IsInsidePit;

    /// <summary>Whether a knockdown this character gives may be mirrored to push the victim the other way.</summary>
    public bool CanPushbackBeMirrored { get; set; }

    /// <summary>
    /// Finds the height of a step just ahead of the character (within half its collision box).
    /// </summary>
    protected bool DetectStep(out float height)
    {
        // height is the current Z when the method returns early.
        height = Position.Z;
        if (Scene?.Playfield == null || !IsOnGround)
            return false;
        // Looks half the collision box width ahead, on the side the character faces.
        Vector2 ahead = Position2D + new Vector2(HorizontalValue * CollisionBox.Width * 0.5f, 0f);
        var tileInfo = Scene.Playfield.GetHeightAtPos(ahead);
        if (tileInfo == null)
            return false;
        // height takes the tile's height even when the method returns false, which happens when
        // the tile is not higher than the character.
        height = tileInfo.Height;
        return height > Position.Z;
    }

    /// <summary>Undoes the flips a throw reaction animation put on the sprite.</summary>
    protected void ResetThrowReactionFlips()
    {
        // Only the vertical flip is undone; the horizontal flip is left as it is.
        Animator.VerticalFlipped = false;
    }

    /// <summary>While thrown, the victim keeps facing the character that threw it.</summary>
    protected void StartSyncedReactionInstigatorAnimSync()
    {
        _syncReactionInstigatorAnim = true;
    }

    protected void UpdateSyncedReactionInstigatorAnimSync(Character instigator, float deltaTime)
    {
        // Faces left of the thrower by flipping when the thrower's X is smaller. At equal X the
        // facing is left unchanged.
        if (_syncReactionInstigatorAnim && instigator != null && instigator.Position.X != Position.X)
            HorizontalFlipped = instigator.Position.X < Position.X;
    }

    /// <summary>Whether killing this character is counted (score, challenges).</summary>
    protected bool ProcessKill
    {
        get => _processKill;
        set => _processKill = value;
    }

    /// <summary>The equipment overlay's animation for a body animation: the one of the same name, or null.</summary>
    protected string FindEquipmentAnimation(string animationName)
    {
        if (_equipmentOverlay?.Animator == null || string.IsNullOrEmpty(animationName))
            return null;
        // Returns the same name when the overlay has an animation with that name, otherwise null.
        return _equipmentOverlay.Animator.TryGetAnimationByName(animationName, out int _) ? animationName : null;
    }

    #endregion

    #region Hits taken

    /// <summary>A new result of a hit on this character, filled with what is known before it is processed.</summary>
    protected AttackResultEx CreateDefaultAttackResult(GameObject2d attacker, int attackBoxIndex, DamageInfoEx damageInfoEx, int vulnerabilityBoxIndex)
    {
        // Same rule as GetAdjustedHitDirectionReaction: RelativeToPivot when the attack does not
        // say.
        var hitDirectionReaction = damageInfoEx?.Attack?.HitDirectionType ?? HitDirectionReaction.RelativeToPivot;
        // The normal is unit X times the hit direction. The fallback sign comes from the victim's
        // position relative to the attacker. Example: victim X 200, attacker X 150 gives +1; with
        // no attacker the sign is 0.
        return new AttackResultEx(this, damageInfoEx)
        {
            Instigator = attacker,
            Normal = Vector3.UnitX * AttackResultEx.GetHitDirection(hitDirectionReaction, attacker, this, Math.Sign(Position.X - (attacker?.Position.X ?? Position.X))),
            WasOnGround = IsOnGround
        };
    }

    /// <summary>Counts one more hit toward a knockdown by hit count.</summary>
    protected void RegisterHit()
    {
        // Cleared by StartKnockdownHit.
        ++_hitsTowardKnockdown;
    }

    public virtual bool Hurt(DamageInfo dmg)
    {
        if (dmg == null)
            return false;
        // A DamageInfoEx uses its damage for this specific target, and the cast truncates it.
        // Example: 12.9 becomes 12.
        float damage = dmg is DamageInfoEx dmgEx ? dmgEx.GetEffectiveDamage(this).Damage : dmg.Damage;
        return Hurt((int)damage);
    }

    /// <summary>Takes damage unless the character can't be hurt; HP stops at MinHP (and at 1 if it can't die).</summary>
    public virtual bool Hurt(int damage)
    {
        // Rejects the hit when the character cannot be hurt, the damage is zero or less, or it is
        // already dead.
        if (!CanBeHurt || damage <= 0 || IsDead)
            return false;
        HurtDirect(damage);
        return true;
    }

    /// <summary>Takes damage whatever the state of the character.</summary>
    public virtual void HurtDirect(int damage)
    {
        // Example: HP 10 and damage 25 with MinHP 0 leave HP at 0 when CanDie is true, and at 1
        // when it is false. An HP already below the floor is raised to it.
        int minHP = CanDie ? MinHP : Math.Max(MinHP, 1);
        HP = Math.Max(minHP, HP - damage);
    }

    /// <summary>The hit that took the character's last HP (kept past the hit reaction, for the defeat to name it); null while it lives.</summary>
    protected AttackResultEx _defeatHitResult;

    /// <summary>Applies a hit that got through: damage, and the result kept for the hit reaction; the hit's result is sent to the listeners (HitResult: the stage's challenges).</summary>
    protected virtual void InternalHurt(DamageInfoEx dmgEx, AttackResultEx attackResult, bool instantKo)
    {
        int hpBefore = HP;
        if (instantKo)
            HurtDirect(HP);
        else
            Hurt(dmgEx);
        // The result is marked Hit even when Hurt refused the damage; in that case DamageDone is
        // 0.
        attackResult.Result = AttackResult.Hit;
        attackResult.DamageDone = hpBefore - HP;
        // True only on the transition from alive to dead, so a further hit on a dead character
        // does not count as its defeat.
        attackResult.VictimHasJustDied = hpBefore > 0 && IsDead;
        if (attackResult.VictimHasJustDied)
            _defeatHitResult = attackResult;
        // Runs after the damage, so a hit that kills inflicts no status effect, because
        // ApplyDamageStatusEffects skips dead characters.
        ApplyDamageStatusEffects(dmgEx);
        _pendingHitReceivedResult = attackResult;
        ProcessAttackResult(attackResult, AttackResultProcessType.Victim);
        SendMessageAll(global::Paris.Engine.Messaging.MessageType.HitResult, new AttackResultExtraInfo(attackResult, HP, hpBefore - HP, IsDead, Position, HorizontalFlipped));
    }

    /// <summary>
    /// The status effects the damage type of a hit inflicts: slowed, cosmic hold, and burning for
    /// fire (the burn keeps the damage to deal again when it detonates).
    /// </summary>
    protected void ApplyDamageStatusEffects(DamageInfoEx dmgEx)
    {
        DamageType damageType = dmgEx?.DamageType;
        if (damageType == null || IsDead)
            return;

        if (damageType.CanInflictSlowed && damageType.SlowedDuration > 0f)
        {
            _slowedFXPath = damageType.SlowedFXPath;
            StatusEffectList.AddStatusEffect(StatusEffectType.Slowed, damageType.SlowedDuration);
        }

        if (damageType.CanInflictCosmicHold && dmgEx.Attack != null && dmgEx.Attack.CosmicHoldDuration > 0f)
        {
            _cosmicHoldFXPath = damageType.CosmicHoldFXPath;
            StatusEffectList.AddStatusEffect(StatusEffectType.CosmicHold, dmgEx.Attack.CosmicHoldDuration);
        }

        // Only the first fire hit starts a burn; while the character burns, later fire hits do not
        // replace the stored damage or instigator.
        if ((damageType.Elemental & DamageType.ElementalFlag.Fire) != 0 && !StatusEffectList.HasStatusEffect(StatusEffectType.Burning))
        {
            _burningFXPath = damageType.BurningFXPath;
            _burnInstigator = dmgEx.Owner;
            // A clone is stored instead of the live damage object.
            _residualBurnDamage = (DamageInfoEx)dmgEx.Clone();
            // Burning ends when the burn logic removes it.
            StatusEffectList.AddStatusEffect(StatusEffectType.Burning, float.PositiveInfinity);
            OnBurningStarted(dmgEx.IsKnockdown);
        }
    }

    /// <summary>Reacts to the result of a hit: the victim keeps it for its hit reaction.</summary>
    protected virtual void ProcessAttackResult(AttackResult attackResult, AttackResultProcessType processType = AttackResultProcessType.Victim)
    {
        // Only victim-side AttackResultEx results are kept and flagged for replication; anything
        // else is ignored here.
        if (processType == AttackResultProcessType.Victim && attackResult is AttackResultEx result)
        {
            _pendingHitReceivedResult = result;
            Replication.ReplicateCurrentHitReceivedResult = true;
        }
    }

    protected virtual void ParryIncomingAttack(DamageInfoEx dmgEx, AttackResultEx attackResult)
    {
        // Sets the result code and calls the hook; no damage is applied on this path. Block and
        // dodge below work the same way.
        attackResult.Result = (int)AttackResultTypeEx.Parried;
        OnAttackParry(dmgEx, attackResult);
    }

    public virtual void BlockIncomingAttack(DamageInfoEx dmgEx, AttackResultEx attackResult)
    {
        attackResult.Result = (int)AttackResultTypeEx.Blocked;
        OnAttackBlock(dmgEx, attackResult);
    }

    protected virtual void DodgeIncomingAttack(DamageInfoEx dmgEx, AttackResultEx attackResult)
    {
        attackResult.Result = (int)AttackResultTypeEx.Dodged;
        OnAttackDodge(dmgEx, attackResult);
    }

    public virtual void OnAttackParry(DamageInfoEx attackInfo, AttackResult attackResult)
    {
    }

    public virtual void OnAttackBlock(DamageInfoEx attackInfo, AttackResult attackResult)
    {
    }

    public virtual void OnAttackDodge(DamageInfoEx attackInfo, AttackResult attackResult)
    {
    }

    /// <summary>Starts the reaction to a normal hit: the hit taken becomes the current one and pushes the character.</summary>
    public void StartNormalHit(bool applyPushback = true)
    {
        // The pending result replaces the current one only when there is one, so a second call
        // keeps the hit already being reacted to.
        if (_pendingHitReceivedResult != null)
            _currentHitReceivedResult = _pendingHitReceivedResult;
        _pendingHitReceivedResult = null;
        if (applyPushback && _currentHitReceivedResult?.DamageInfoEx != null)
        {
            // The push follows the result's normal, which is a unit X direction.
            InitializePushback(_currentHitReceivedResult.DamageInfoEx.PushbackImpulse, _currentHitReceivedResult.Normal);
            ApplyPushback(_currentHitReceivedResult.Instigator);
        }
    }

    public void UpdateNormalHit(float deltaTime)
    {
    }

    public void StopNormalHit(bool stopMovement = true)
    {
        // Z speed is kept so a character hit in the air keeps falling.
        _currentHitReceivedResult = null;
        if (stopMovement && BodyComponent != null)
            BodyComponent.Displacement.Speed = new Vector3(0f, 0f, BodyComponent.Displacement.Speed.Z);
    }

    /// <summary>Starts a knockdown from the hit taken; UpdateKnockdownHit launches the character.</summary>
    public virtual void StartKnockdownHit()
    {
        // Takes over the pending result the same way StartNormalHit does, then clears the bounce
        // state and the knockdown hit count.
        if (_pendingHitReceivedResult != null)
            _currentHitReceivedResult = _pendingHitReceivedResult;
        _pendingHitReceivedResult = null;
        ResetKnockdownHit();
        _hasBounced = false;
        _hasFinishedLargeBounce = false;
        _hitsTowardKnockdown = 0;
        if (KnockdownGrantInvulnerability)
            CanBeHurt = false;
        // Records whether camera collision was part of the collision mask when the hit landed.
        if (BodyComponent != null)
            _cameraCollisionsEnabledBeforeHit = (BodyComponent.CollisionMask & CollisionFlag.Camera) != 0;
    }

    protected void PlayStaggerFX()
    {
        if (_staggerFlashFx != null)
            StartTintedFlashEffect(_staggerFlashFx, TintedFlashLoopType.Once);
    }

    /// <summary>Shakes the sprite (duration in seconds, shakes per second, amplitude in pixels).</summary>
    public void StartShake(float duration, float frequency, float amplitude)
    {
        _shakable.StartShake(duration, frequency, amplitude);
    }

    public void StopShake()
    {
        _shakable.StopShake();
    }

    protected void StartStaggerShake()
    {
        // The stagger shake uses the grab reaction shake settings, and only when ShakeOnHurt is
        // set.
        if (ShakeOnHurt)
            StartShake(GameSettings.Singleton.GrabReactionShakeDuration, GameSettings.Singleton.GrabReactionShakeFrequency, GameSettings.Singleton.GrabReactionShakeAmplitude);
    }

    #endregion

    #region Grab

    /// <summary>Takes hold of GrabTarget (set by SetGrabTarget, which made this its instigator), which starts its grab reaction.</summary>
    public void StartGrab()
    {
        // Does nothing when no target is set.
        if (GrabTarget != null)
            GrabTarget.StartGrabReaction(this);
    }

    /// <summary>Lets go of GrabTarget; its reaction ends for the same reason.</summary>
    public virtual void StopGrab(StopGrabReason reason)
    {
        // Clearing GrabTarget before calling the victim stops the two stop methods from calling
        // each other again. Example: StopGrab(VictimInterrupted) clears the target, the victim
        // clears its instigator, and its check of instigator.GrabTarget == this then fails, so the
        // chain ends.
        Character target = GrabTarget;
        GrabTarget = null;
        if (target != null && target.GrabInstigator == this)
            target.StopGrabReaction(reason);
    }

    public virtual void StartGrabReaction(Character attacker)
    {
        // Being grabbed cancels any attack in progress and stops all movement, Z included.
        GrabInstigator = attacker;
        LastGrabInstigator = attacker;
        StopAttack();
        if (BodyComponent != null)
            BodyComponent.Displacement.Speed = Vector3.Zero;
    }

    /// <summary>Keeps the held character where its grabber holds it.</summary>
    public virtual void UpdateGrabReaction(float deltaTime, bool keepOwnPlayfieldPassiveSpeed = false)
    {
        // Snaps to the grabber's hold point every update, but only while _followGrabInstigator is
        // set.
        if (GrabInstigator != null && _followGrabInstigator)
            Position = GrabInstigator.GetGrabVictimPosition();
    }

    /// <summary>Ends the grab reaction; the grabber lets go when the victim broke free.</summary>
    public virtual void StopGrabReaction(StopGrabReason reason)
    {
        Character instigator = GrabInstigator;
        GrabInstigator = null;
        // The grabber is released only for the victim's own reasons, and only while it still holds
        // this character. Attacker-side reasons never call back into the grabber.
        if (instigator != null && instigator.GrabTarget == this && (reason == StopGrabReason.VictimInterrupted || reason == StopGrabReason.VictimNormalReaction))
            instigator.StopGrab(reason);
    }

    /// <summary>Where the grabbed character is held: GrabVictimOffset in front of the grabber.</summary>
    protected virtual Vector3 GetGrabVictimPosition()
    {
        // The X offset is mirrored by facing, Y is added as depth, and Z is left unchanged.
        // Example: offset (30, 2) with HorizontalValue -1 holds the victim at X - 30, Y + 2.
        return Position + new Vector3(GrabVictimOffset.X * HorizontalValue, GrabVictimOffset.Y, 0f);
    }

    #endregion

    #region Colors and animations the subclasses choose

    protected virtual Color GetPlayerDealingDamageColor(DamageInfoEx damageInfo, bool isCritical)
    {
        // Critical hits show yellow numbers and other hits white; subclasses can change both.
        return isCritical ? Color.Yellow : Color.White;
    }

    protected virtual Color GetPlayerDealingDamageOutlineColor(DamageInfoEx damageInfo, bool isCritical)
    {
        return Color.Black;
    }

    protected virtual string GetThrowReactionAnimationName(ThrowReactionAnimationMessageData.Animation animToPlay)
    {
        // Uses the enum member's name as the animation name.
        return animToPlay.ToString();
    }

    #endregion

    /// <summary>The status effects running on this character.</summary>
    public StatusEffectList StatusEffectList => _statusEffectList;

    /// <summary>The hit this character is reacting to, or null.</summary>
    public AttackResultEx CurrentHitReceivedResult => _currentHitReceivedResult;

    /// <summary>Adds a component the character ticks, renders and logs with itself.</summary>
    public void AddComponent(CharacterComponent component)
    {
        // Sets the owner before adding. The list does not check for duplicates, so adding the same
        // component twice lists it twice.
        component.Owner = this;
        _components.Add(component);
    }

    public void RemoveComponent(CharacterComponent component)
    {
        // Removes the first occurrence only. The component's Owner is left pointing at this
        // character.
        _components.Remove(component);
    }
}
