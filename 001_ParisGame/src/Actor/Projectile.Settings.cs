/*
 * These are data settings declared in a second part of the same partial class. StateIdle,
 * StateDead and StateStuck in Projectile.cs read none of them, so editing these values changes
 * nothing in those states. The id objects and ranges start as new instances, while the string
 * paths stay null and rectangles and vectors start at zero.
 */
using Microsoft.Xna.Framework;
using Paris.Engine.Audio;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Attacks;
using Paris.Game.Damage;

namespace Paris.Game.Actor
{
    /// <summary>
    /// The projectile's settings that its data holds and no game code reads yet.
    /// </summary>
    public partial class Projectile
    {
        public bool ActivateDamageOnDeath { get; set; }
        public bool ActivateDamageOnPostDeath { get; set; }
        public float ArmingDelay { get; set; }
        public bool BlinkOnDeath { get; set; }
        public AnimationID BounceAnim { get; set; } = new AnimationID();
        public AttackID BounceAttack { get; set; } = new AttackID();
        /// <summary>
        /// The bounce settings have no effect on flight: StateIdle only reacts to wall contact
        /// through OnHitWall, which kills or keeps the projectile as DieOnHitWall says.
        /// </summary>
        public Range BounceCount { get; set; } = new Range();
        public float BounceMinReboundSpeed { get; set; }
        public Range BounceReboundMultiplier { get; set; } = new Range();
        public Range BounceReflectAxisFactor { get; set; } = new Range();
        public bool CanBeAboveScreenWhileDropping { get; set; }
        public bool CanBlockPlayerProjectiles { get; set; }
        public bool CanCollideWithBoundaryX { get; set; }
        public bool CanCollideWithBoundaryY { get; set; }
        public bool CanCollideWithCamera { get; set; }
        public bool CanCollideWithCameraOnBottom { get; set; }
        public bool CanCollideWithCameraOnTop { get; set; }
        public bool CanCollideWithTiles { get; set; }
        public bool CanDieBeforeArmingDelay { get; set; }
        public bool CanHitWallOnX { get; set; }
        public bool CanHitWallOnY { get; set; }
        public bool CanHitWallOnZ { get; set; }
        public bool CanTeleportToCenterOnDeath { get; set; }
        public bool ChangeAnimDynamically { get; set; }
        /// <summary>
        /// StateDead nullifies the carried damage on entry and adds no attack box, so neither this
        /// box nor ActivateDamageOnDeath gives a projectile damage after death.
        /// </summary>
        public Rectangle CustomAttackBoxOnDeath { get; set; }
        public float CustomAttackBoxOnDeathDuration { get; set; }
        public AttackTargetType CustomAttackTarget { get; set; }
        public float DeathAnimationDuration { get; set; }
        public string DeathParticleFXPath { get; set; }
        public AnimationTextureID DefaultPalette { get; set; } = new AnimationTextureID();
        public bool DieOnBlock { get; set; }
        public bool DieOnTripped { get; set; }
        public bool DieWhenSpinFar { get; set; }
        public bool HasAnimatedBoxes { get; set; }
        public bool HasCustomAttackBoxOnDeath { get; set; }
        public bool HasShadow { get; set; }
        public AnimationID HitGroundAnimation { get; set; } = new AnimationID();
        /// <summary>
        /// StateIdle branches only on SpinAroundTarget, so a Homing projectile moves just as a
        /// Straight one does, whatever these homing values hold.
        /// </summary>
        public bool HomingCanChangeDirectionX { get; set; }
        public float HomingFieldOfVisionAngle { get; set; }
        public bool HomingRotateToMovement { get; set; }
        public float HomingTargetHeightRatio { get; set; }
        public float HomingTurnVelocity { get; set; }
        public bool MatchOwnerPalette { get; set; }
        public bool NullifyDamageOnDeath { get; set; }
        public string PostDeathParticleFXPath { get; set; }
        public SoundID PostDeathSound { get; set; } = new SoundID();
        /// <summary>
        /// SpinAroundCount and SpinMaxDistance do not bound MoveSpinAroundTarget, which circles
        /// until StopSpin is called or the projectile dies or despawns; its radii come from
        /// SpinRadiusX and SpinRadiusY in Projectile.cs.
        /// </summary>
        public int SpinAroundCount { get; set; }
        public bool SpinBackWhenFar { get; set; }
        public float SpinMaxDistance { get; set; }
        public float SpinRadiusXGrowthAcceleration { get; set; }
        public float SpinRadiusYGrowthAcceleration { get; set; }
        public bool StopAnimationForBlinkOnDeath { get; set; }
        /// <summary>
        /// StateDead only stops movement and plays the death animations, so the projectile stays
        /// where it died whatever these teleport settings hold.
        /// </summary>
        public Vector2 TeleportToCenterOnDeathOffset { get; set; }
        public Rectangle TeleportToCenterOnDeathRandomRange { get; set; }
        public float TrailParticleDelay { get; set; }
        public string TrailParticleSystemPath { get; set; }
        public Rectangle TripZone { get; set; }
        public Range VulnerabilityBoxDepth { get; set; } = new Range();
        public bool WaitForAnimationFinishForBlinkOnDeath { get; set; }
    }
}
