/*
 * Supplies a cosmic surfer's state machine, character, rising-attack animation and state IDs, and
 * the speed and acceleration numbers for coasting during air and rising attacks. StopRisingAttack
 * ends the rising attack.
 */
using Paris.Engine;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;

namespace Paris.Game.Actor
{
    public interface ICosmicSurfer
    {
        FSM SurferFSM { get; }
        Character SurferCharacter { get; }
        AnimationID RisingAttackAnim { get; }
        /// <summary>
        /// Idle and rising-coast states are byte IDs within SurferFSM.
        /// </summary>
        byte IdleState { get; }
        byte AttackRisingCoastState { get; }
        float AirAttackCoastHorizontalAcceleration { get; }
        float AirAttackCoastHorizontalSpeed { get; }
        float AirAttackCoastVerticalAcceleration { get; }
        float AirAttackCoastVerticalMaxSpeed { get; }
        /// <summary>
        /// Height threshold for the push-up during the rising attack.
        /// </summary>
        float RisingAttackPushUpHeightThreshold { get; }
        float RisingAttackCoastHorizontalSpeed { get; }
        float RisingAttackCoastHorizontalAcceleration { get; }
        float RisingAttackCoastVerticalAcceleration { get; }
        float RisingAttackCoastVerticalMaxSpeed { get; }
        float RisingAttackCoastLandingSpeed { get; }

        void StopRisingAttack();
    }
}
