/*
 * Runs the fly-in step of an enemy's spawn sequence, driven by the spawn state machine through its
 * Enter, Execute and Exit steps. Enter zeroes the speed, sets a Z acceleration with a capped Z
 * speed, and turns off X/Y boundary collision and passive playfield speed. Execute watches the
 * height Z and switches the machine to the Attack state once it is low enough, either by landing
 * or by hovering. Exit restores the body flags and re-enables flying movement.
 */
using Microsoft.Xna.Framework;
using Paris.Game.Data;
using Paris.Engine.Graphics;
using Paris.Engine;
using Paris.Engine.FSM;
using Paris.Engine.GameObject;
using Paris.Engine.Networking;
using System.Xml.Serialization;

namespace Paris.Game.Actor
{
    public partial class Enemy : NonPlayerCharacter, ICameraBlockWaveObject, IFlying
    {
        #region Spawn
        protected virtual void SpawnSequenceStateFlyIn(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    {
                            BodyComponent.Enabled = true;
                            // The speed is zeroed so that only the configured Z acceleration,
                            // capped by MaxSpeed, moves the body during the drop.
                            BodyComponent.Displacement.Speed = Vector3.Zero;
                            BodyComponent.Displacement.Acceleration = new Vector3(0, 0, _flyInSpawnGravityAcceleration);
                            BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, _flyInSpawnGravity);
                            BodyComponent.CollideWithBoundaryX = false;
                            BodyComponent.CollideWithBoundaryY = false;
                            BodyComponent.IsAffectedByPlayfieldPassiveSpeed = false;
                            IsFlying = true;
                            ShouldUpdateFlyingMovement = false;
                            // Only the instance with authority clears the target.
                            if (HasAuthority)
                            {
                                SetTarget(null);
                            }

                    }
                    break;
                case FSM.StateStep.Execute:
                    // There are two endings. The landing path waits for Z to reach 0. The hover
                    // path stops at FlightFloorOffset + 1 and stays flying: with an offset of 10,
                    // it ends once Z <= 11.
                    if (_landWhenFlyingInSpawnSequence)
                    {
                        if (Position.Z <= 0)
                        {
                            // If the land animation is already playing, the state waits for it to
                            // finish. Otherwise the animation is started, or the enemy lands at
                            // once when the animator has no such animation.
                            if (!LandAnim.IsEmpty && Animator.CurrentAnimationID == LandAnim.GetAnimID())
                            {
                                if (Animator.Finished)
                                {
                                    IsFlying = false;
                                    BodyComponent.CollideWithBoundaryX = true;
                                    BodyComponent.CollideWithBoundaryY = true;
                                    BodyComponent.IsAffectedByPlayfieldPassiveSpeed = CanBeAffectedByPlayfieldPassiveSpeed;
                                    _fsmSpawnSequence.ChangeState(SpawnSequenceState.Attack);

                                }
                            }
                            else
                            {
                                if (Animator.HasAnimationByName(LandAnim.ID))
                                    PlayAnimation(LandAnim.ID, false);
                                else
                                {
                                    IsFlying = false;
                                    BodyComponent.CollideWithBoundaryX = true;
                                    BodyComponent.CollideWithBoundaryY = true;
                                    BodyComponent.IsAffectedByPlayfieldPassiveSpeed = CanBeAffectedByPlayfieldPassiveSpeed;
                                    _fsmSpawnSequence.ChangeState(SpawnSequenceState.Attack);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (Position.Z <= GameSettings.Singleton.FlightFloorOffset + 1)
                        {
                            BodyComponent.CollideWithBoundaryX = true;
                            BodyComponent.CollideWithBoundaryY = true;
                            BodyComponent.IsAffectedByPlayfieldPassiveSpeed = CanBeAffectedByPlayfieldPassiveSpeed;
                            _fsmSpawnSequence.ChangeState(SpawnSequenceState.Attack);
                        }
                    }

                        break;
                case FSM.StateStep.Exit:
                    // The flying flag is cleared only when the enemy is grounded, so a hovering
                    // enemy keeps flying. The collision flags are restored again here so that any
                    // exit from this state resets them.
                    if (Position.Z <= 0)
                    {
                        _isFlying = false;
                    }
                    ShouldUpdateFlyingMovement = true;
                    BodyComponent.CollideWithBoundaryX = true;
                    BodyComponent.CollideWithBoundaryY = true;
                    BodyComponent.IsAffectedByPlayfieldPassiveSpeed = CanBeAffectedByPlayfieldPassiveSpeed;
                    EndRunning();
                    break;
            }

        }
        #endregion
    }
}
