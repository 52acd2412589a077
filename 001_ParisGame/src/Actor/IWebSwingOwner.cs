/*
 * Exposes everything a web swing needs from the character that performs it. That covers its state
 * machine, player and character, the animation and the state IDs for the pre-swing, swing and
 * swinging-kick phases, and the tuning numbers for swing speed, angle, distance, lean, wall hits,
 * cooldowns and release. It also holds the sounds for the start, loop and end of both the swing
 * and the kick. Owners hold the values, code driving the swing reads them, and StopWebSwing ends
 * the swing.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.FSM;
using Paris.Engine.Audio;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Attacks;

namespace Paris.Game.Actor
{
    public interface IWebSwingOwner
    {
        FSM WebSwingFSM { get; }
        Player WebSwingPlayer { get; }
        Character WebSwingCharacter { get; }
        AnimationID WebSwingAnim { get; }
        /// <summary>
        /// State IDs are bytes, as in the surfer interface, and identify states within WebSwingFSM.
        /// </summary>
        byte PreWebSwingState { get; }
        byte WebSwingState { get; }
        byte SwingingKickState { get; }
        float WebSwingPreSwingAdjustTime { get; }
        float WebSwingSpeedFactor { get; }
        float WebSwingSpeedRatioMax { get; }
        float WebSwingSpeedRatioMin { get; }
        float WebSwingStartHeightFromGround { get; }
        Vector3 WebSwingAnchorOffset { get; }
        float WebSwingEndDistanceFromAnchor { get; }
        float WebSwingDistanceStartSpeed { get; }
        float WebSwingDistanceMaxSpeed { get; }
        float WebSwingDistanceAccel { get; }
        /// <summary>
        /// Members ending in Degrees carry angles or angular rates in degrees.
        /// </summary>
        float WebSwingAngleStartSpeedDegrees { get; }
        bool WebSwingCanLeanWithController { get; }
        float WebSwingInterruptStateCooldown { get; }
        bool WebSwingRenderDebug { get; }
        float WebSwingTurnAroundThresholdAngleDegrees { get; }
        float WebSwingKickAngleAccelDegrees { get; }
        float WebSwingAngleAccelDegrees { get; }
        float WebSwingKickAngleMaxSpeedDegrees { get; }
        float WebSwingAngleMaxSpeedDegrees { get; }
        float WebSwingReverseHeight { get; }
        float WebSwingTurnAroundThresholdX { get; }
        float WebSwingLeanSpeedMultiplier { get; }
        Vector3 WebSwingKickAnchorOffsetVisual { get; }
        Vector3 WebSwingAnchorOffsetVisual { get; }
        float WebSwingHitWallSpeedX { get; }
        float WebSwingHitWallAutoInputCoooldown { get; }
        float WebSwingKickRepeatCooldown { get; }
        float WebSwingKickReleaseSpeedZ { get; }
        float WebSwingPostStateCooldown { get; }
        float WebSwingReleaseSpeedZ { get; }
        float WebSwingDeceleration { get; }
        /// <summary>
        /// Unlike the float tuning values, this start height is an int.
        /// </summary>
        int SwingingKickStartHeightFromGround { get; }
        MeleeAttackStats SwingingKickAttack { get; }
        float WebSwingKickEndDistanceFromAnchor { get; }
        float WebSwingKickAngleStartSpeedDegrees { get; }
        SoundID WebSwingStartSound { get; }
        SoundID WebSwingSwingLoopSound { get; }
        SoundID WebSwingEndSound { get; }
        SoundID WebSwingKickStartSound { get; }
        SoundID WebSwingKickSwingLoopSound { get; }
        SoundID WebSwingKickEndSound { get; }

        void StopWebSwing();
        /// <summary>
        /// Returns the kick's attack stats through a method, alongside the SwingingKickAttack
        /// property.
        /// </summary>
        MeleeAttackStats GetSwingingKickAttack();
    }
}
