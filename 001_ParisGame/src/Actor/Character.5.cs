using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using NLog;
using NBug;
using Paris.Engine;
using Paris.Engine.Physic;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Context;
using Paris.Engine.Context.Property;
using Paris.Engine.Scene;
using Paris.Engine.Collision;
using Paris.Engine.Audio;
using Paris.Engine.Helper;
using Paris.Engine.Combat;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Damage;
using Paris.Game.Scene;
using Paris.Game.System;
using Paris.Game.System.Components;
using Paris.Game.System.Attacks;
using Paris.Game.Rollback;
using Paris.Game.Graphics;
using Paris.Engine.Graphics.Font;
using Paris.Engine.Graphics.Animations.Event;
using Paris.Engine.Forms;
using Paris.Engine.Gameplay.Network;
using Paris.Engine.Damage;
using Paris.Engine.Math;
using Paris.Engine.Network;
using Paris.Game.Camera;
using Paris.Game.Gameplay;
using Paris.Game.System.Network;
using Paris.Engine.Gameplay;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Paris.Game.Actor;

public abstract partial class Character : Actor2d, IDamageTaker, IHealthStat, IFreezable, IPushback, IShakable, IAutoScrollObject
{
    #region structs
    public struct AttackAnimationInfo
    {
        public string AttackAnim;
        public string AttackAnimLoop;
        public float? LoopDuration;
        public string AttackAnimRecovery;
    }

    public struct ProjectileSpawnInfo
    {
        public MeleeAttackStats LauncherAttack;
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
    }

    public enum StopGrabReason
    {
        VictimNormalReaction,
        VictimInterrupted,
        AttackerInterrupted,
        AttackerDisappeared,
        AuthoritativeReplication,
        SimultaneousGrabArbitration,
    }
    #endregion

    #region constants
    private static readonly FontID DAMAGE_DISPLAY_FONT = new FontID("NutshellNews");
    private static readonly FontID DAMAGE_CRIT_DISPLAY_FONT = new FontID("Groundhog");

    private static readonly Vector2 DAMAGE_DISPLAY_DROPSHADOWOFFSET = new Vector2(0.0f, 2.0f);
    #endregion

    #region methods
    protected void UpdateCosmicHoldAnimation()
    {
        float maxFlickerTimer = 0.3f;
        float flickerFrequency = 3.0f;
        float flickerAmplitude = 0.25f;
        float flickerOffset = 0.25f;
        // Flicker ramps in over the first 0.3 seconds of _localTimer, then swings the lerp factor
        // between 0.0 and 0.5 around a 0.25 offset, so the tint never reaches full black.
        float factor = (float)Math.Sin(_localTimer * flickerFrequency)
                     * ParisMath.Clamp(_localTimer / maxFlickerTimer, 0.0f, 1.0f)
                     * flickerAmplitude
                     + flickerOffset;

        Animator.AnimColor = ParisMath.Lerp(Color.White, Color.Black, factor);
    }

    public void Die()
    {
        HP = 0;
        CanBeHurt = false;
        CanDoDamage = false;
    }

    public void Revive()
    {
        // Reviving only happens when CanRevive is set; CanBeHurt is left to the damage taker
        // reset.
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
        // Burning is kept through pre-death and cleared later by StartDeath.
        StatusEffectList.ClearStatusEffects(_statusEffectsToMaintainDuringPreDeath);

        // Without pre-death FX, the timer is null and UpdatePreDeath reports it finished at once.
        if (null != BodyComponent && !String.IsNullOrEmpty(PreDeathFXPath))
        {
            var preDeath = GameObjectPoolManager.Singleton.SpawnObject(PreDeathFXPath, Position);
            if (null != preDeath && PreDeathFXInheritFlip)
            {
                preDeath.HorizontalFlipped = HorizontalFlipped;
            }

            _preDeathTimer = PreDeathDuration;
        }
        else
        {
            _preDeathTimer = null;
        }
    }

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

    protected ProjectileSpawnInfo GetCurrentProjectileSpawnInfo(ProjectileAttackStats projectileAttack, string anchorName = null, int animIndex = 0)
    {
        return new ProjectileSpawnInfo() { LauncherAttack = CurrentAttack, ShotIndex = AttackShotIndex, ProjectileStep = GetProjectileAttackStep(CurrentAttack, AttackShotIndex), ProjectileAttack = projectileAttack, AnchorName = anchorName, AnimIndex = animIndex };
    }

    public ProjectileAttackStep GetProjectileAttackStep(MeleeAttackStats launcherAttack, int shotIndex)
    {
        var projectileAttackSteps = launcherAttack?.ProjectileAttackSteps;

        // The shot index wraps, so with 3 steps shot 4 uses step 1; a null or empty step list
        // gives null.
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
        Animator2d animator = GetAttackAnimator(projectileSpawnInfo.ProjectileAttack);
        Vector2 anchorPos = Vector2.Zero;
        if (!String.IsNullOrEmpty(projectileSpawnInfo.AnchorName))
        {
            Animator.TryGetAnchorPointByName(projectileSpawnInfo.AnchorName, ref anchorPos);
        }
        else
        {
            // With no named anchor, the first anchor point of the attack animator is used, else a
            // point one frame height above the feet.
            anchorPos = animator.GetAnchorPointCount() > 0 ? animator.GetAnchorPoint(0) : -animator.GetCurrentFrameRect().Height * Vector2.UnitY;
        }

        Vector3 pos = Position;
        Vector3 projectileOffset = projectileSpawnInfo.ProjectileStep?.Offset ?? Vector3.Zero;
        // Anchor X is mirrored by facing, and anchor Y, which points down on screen, is subtracted
        // from Z as height.
        return new Vector3(pos.X + projectileOffset.X + HorizontalValue * anchorPos.X, pos.Y + projectileOffset.Y, pos.Z + projectileOffset.Z - anchorPos.Y);
    }

    public Vector3 GetProjectileSpawnDirection(ProjectileAttackStats projectileAttack, string anchorName = null, int animIndex = 0)
    {
        return GetProjectileSpawnDirection(GetCurrentProjectileSpawnInfo(projectileAttack, anchorName, animIndex));
    }

    public virtual Vector3 GetProjectileSpawnDirection(ProjectileSpawnInfo projectileSpawnInfo)
    {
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
        Vector3 spawn = GetProjectileSpawnPosition(projectileSpawnInfo);
        Vector3 spawnDir = GetProjectileSpawnDirection(projectileSpawnInfo);
        return ShootProjectileAttack(projectileSpawnInfo, spawn, spawnDir);
    }

    protected virtual Projectile ShootProjectileAttack(ProjectileSpawnInfo projectileSpawnInfo, Vector3 spawnPosition, Vector3 spawnDirection)
    {
        Projectile projectileObject = Projectile.Spawn(this, projectileSpawnInfo.ProjectileAttack, spawnPosition, spawnDirection, DefaultProjectileObjectsToIgnore, projectileSpawnInfo.AnimIndex, true);
        // The spawn point can sit inside a wall when the anchor is ahead of the body, so the
        // projectile is pushed back along the reverse of its firing direction until it is clear.
        projectileObject.Position = projectileObject.BodyComponent.FindPositionOutsideWalls3D(spawnPosition, spawnDirection.ToVector2() * -1.0f, true);
        if (projectileSpawnInfo.ProjectileAttack.ReuseDamageID)
        {
            DamageInfo dmgInfo = projectileObject.GetAttackBoxDamageInfo(0);
            if (null != dmgInfo)
            {
                // The first shot of an attack records its damage ID, and later shots reuse it so a
                // multi-shot volley shares one attack ID.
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

        // Incremented after spawning so the next call picks the next projectile step;
        // GetProjectileAttackStep wraps the index with a modulo over the step count.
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
        // A projectile is traced back to its owner so the character turns toward the shooter,
        // unless it was deflected or fired by a Trigger3D.
        if(obj is Projectile proj && proj.Owner != null && !proj.WasDeflected && proj.Owner is not Trigger3D)
        {
            obj = proj.Owner;
        }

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

    private void BounceOffCameraBoundsAndWalls()
    {
        // Camera collision takes priority over playfield collision on each axis.
        float ccolx = (BodyComponent.CameraCollision.X != 0) ? BodyComponent.CameraCollision.X : BodyComponent.PlayfieldCollision.X;
        float ccoly = (BodyComponent.CameraCollision.Y != 0) ? BodyComponent.CameraCollision.Y : BodyComponent.PlayfieldCollision.Y;
        const float bounceRatio = 1.0f;
        // Only bounces when the intended motion points into the collision side; X is checked
        // first, so a corner hit bounces only on X in that frame.
        if (ccolx != 0 && BodyComponent.Displacement.MaxSpeed.X != 0 && Math.Sign(BodyComponent.Displacement.MaxSpeed.X) == -Math.Sign(ccolx))
        {
            BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithX(-BodyComponent.Displacement.Speed.X * bounceRatio);
            BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithX(-BodyComponent.Displacement.MaxSpeed.X * bounceRatio);
            // The sound only plays on fast bounces, above 100 units on X after the flip.
            if (Math.Abs(BodyComponent.Displacement.Speed.X) > 100)
            {
                AudioManagerBase.Singleton.PlaySound(BounceSound);
            }
        }
        else if (ccoly != 0 && BodyComponent.Displacement.MaxSpeed.Y != 0 && Math.Sign(BodyComponent.Displacement.MaxSpeed.Y) == -Math.Sign(ccoly))
        {
            BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithY(-BodyComponent.Displacement.Speed.Y);
            BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithY(-BodyComponent.Displacement.MaxSpeed.Y);
        }
    }

    // LEGACY BUG
    // if we bounce a character against a wall, they should not be blocked and start a pushback but they do
    // to emulate this, we simply reverse the knockback that started.
    private void CheckKnockdownPushbackMirror()
    {
        if (_checkKnockdownPushbackMirror)
        {
            // Waits one frame after the knockdown starts so that playfield collision reflects the
            // new motion before it is checked.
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
                                    instigatorCharacter.InitializePushback(damageType.PushbackImpulse, Vector3.UnitX * -instigatorCharacter.HorizontalValue);
                                    instigatorCharacter.ApplyPushback();
                                }
                            }
                        }
                    }
                }

                // The check runs once per knockdown, whether or not the pushback was mirrored.
                _checkKnockdownPushbackMirror = false;
            }
        }
    }

    private static Point ToQuadrant(Vector3 vect)
    {
        // Positions are bucketed into 256-unit cells; for example, X 600 falls in cell 2.
        return new Point((int)vect.X >> 8, (int)vect.Y >> 8);
    }

    private static bool DoExplodeOnCharacter(Character target, GameObject2d instigator, AttackStats attack, Vector3 origin, float radius, DamageInfo dmgInfo = null)
    {
        if (null != target && target.Active && target.BodyComponent.Enabled && !target.IsDead &&
            target.HasReactionAuthority)
        {
            Point targetQuad = ToQuadrant(target.Position);
            Point instigatorQuad = ToQuadrant(instigator.Position);
            Point delta = targetQuad - instigatorQuad;
            // Broad phase: only targets in the same or an adjacent cell to the instigator are
            // tested, so a radius beyond about 256 units can miss targets.
            if (Math.Abs(delta.X) <= 1 && Math.Abs(delta.Y) <= 1)
            {
                int boxCount = target.GetVulnerabilityBoxCount();
                for (int b = 0; b < boxCount; ++b)
                {
                    Rectangle targetVulnBoundingBox = target.GetVulnerabilityBox(b);
                    CollisionFlag targetVulnBoxType = target.GetVulnerabilityBoxType(b);
                    Animator2dData.HitBox targetVulnBoundingBoxInfo = target.GetVulnerabilityBoxInfo(b);
                    // Boxes that are non-targetable or that only projectiles can hit are skipped
                    // for blasts.
                    if (target.Active && targetVulnBoxType != 0 &&
                        !targetVulnBoundingBox.IsEmpty && (targetVulnBoundingBoxInfo.BoxType & (HitBoxType.NonTargetable | HitBoxType.HittableByProjectilesOnly)) == 0)
                    {
                        if (ParisMath.IntersectSphereHitbox(origin, radius, target.Position, targetVulnBoundingBox, target.VulnerabilityBoxDepth))
                        {
                            DamageInfo attackDmgInfo = dmgInfo ?? attack?.GenerateDamageInfo(instigator);

                            // direct hit
                            target.ApplyAttackDirect(origin, attackDmgInfo, b);
                            // Each target is hit at most once per blast, on the first
                            // vulnerability box that intersects.
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    public static List<Character> ExplodeOnCharacters(GameObject2d instigator, AttackStats attack, Vector3 origin, float radius, AttackTargetType targetType, List<Character> exclusionList = null, DamageInfo dmgInfo = null)
    {
        // Returns null rather than an empty list when there is no instigator or scene.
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
            var camera2d = instigator.Scene.CurrentCamera as BeatEmUpCamera;
            if (null != camera2d && null != camera2d.CameraBlock)
            {
                // Walks the wave content backwards, so hits that remove an enemy from the list do
                // not skip entries.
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
            zone = Rectangle.Union(zone, _equipmentOverlay.GetCurrentFrameRect());
        }

        return zone;
    }


    public virtual void StartWalking()
    {
        if (Animator.CurrentAnimationName != WalkAnimName)
        {
            PlayAnimation(WalkAnimName);
        }
    }

    public virtual void UpdateWalking()
    {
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
        if (Animator.CurrentAnimationName != RunAnimName)
        {
            PlayAnimation(RunAnimName);
        }
    }

    public virtual void UpdateRunning()
    {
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
        validator.CheckCondition(!IdleAnim.IsEmpty, ContextValidateLogSeverity.Error, $"No IdleAnim.", this);

        // Breakables only need an idle animation; other characters need the full movement and
        // reaction set.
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
            // Jump animations are optional, but if any one is set, all three must be.
            validator.CheckCondition(!jumpAnyNonEmpty || jumpAllNonEmpty, ContextValidateLogSeverity.Error, $"Missing Jump animation(s).", this);
        }

        // A collision box narrower or shorter than one tile fails validation.
        validator.CheckCondition(CollisionBox.Width >= Scene.Playfield.CollisionLayer.TileScale && CollisionBox.Height >= Scene.Playfield.CollisionLayer.TileScale, ContextValidateLogSeverity.Error, $"CollisionBox smaller than size of a tile.", this);
    }

    public override string ToString()
    {
        return Name;
    }

    public override void LogDump()
    {
        base.LogDump();

        _log.Info($"HP={HP}/{MaxHP} CanBeHurt={CanBeHurt} IsFrozen={IsFrozen} HasArmor={HasArmor} HasArmorNoKO={HasArmorNoKO} IsCurrentlyArmored={IsCurrentlyArmored} CanDie={CanDie} CanDoDamage={CanDoDamage} CurrentAttack={CurrentAttack?.ToString() ?? "NULL"} CurrentAttackPhase={CurrentAttackPhase} HomingTargetNormal={_homingTarget[(int)HomingMode.Normal]?.ToString() ?? "NULL"} HomingTargetSuper={_homingTarget[(int)HomingMode.Super]?.ToString() ?? "NULL"} ");
        foreach(var component in _components)
        {
            component.LogDump();
        }
    }

    public virtual bool ConditionalPropertyVisible(string propertyName)
    {
        return true;
    }
    #endregion

    #region events/delegates
    protected virtual void OnBurningStarted(bool withKnockDown)
    {
    }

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
    protected static HashSet<StatusEffectType> _statusEffectsToMaintainDuringPreDeath = new HashSet<StatusEffectType>() { StatusEffectType.Burning };
    #endregion
}

public abstract class CharacterReplication
{
    public bool ReplicateCurrentHitReceivedResult;
    public bool ReplicateInstantaneousHitReceivedResult;
    public bool[] ReplicateHomingData = new bool[2];
    public bool ReplicateGrabTarget;
    public bool ReplicateLastAttacker;

    public virtual bool ShouldUpdateNetwork
    {
        get
        {
            // ReplicateLastAttacker does not trigger a network update by itself.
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
        // A new array replaces the old one, so anyone holding the old reference keeps the stale
        // flags.
        ReplicateHomingData = new bool[2];
        ReplicateGrabTarget = false;
        ReplicateLastAttacker = false;
    }
}
