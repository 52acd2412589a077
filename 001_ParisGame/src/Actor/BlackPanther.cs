/*
 * Implements a Player with a passive counter and a custom special. Whenever he receives an attack
 * with the passive unlocked, a flag is set; the next StartAttack consumes it, adding
 * SonicCounterAdditionalDamage and the Sonic element to that attack. AddStates registers
 * StateBlackPantherSpecial, and SpecialAttackState hands its id to the base class. The special
 * then runs a small sub-state machine on the authority only. He dashes horizontally and turns at
 * walls or the camera edge. After two turns he stops where he started. A kill made with his first
 * parry attack increments a saved stat.
 */
using System;
using System.ComponentModel;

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
using Paris.Engine.Save;
using Paris.Engine.Stats;
using System.Linq;
using Paris.Game.System.Attacks;

namespace Paris.Game.Actor
{
    public class BlackPanther : Player
    {
        #region Structures

        /// <summary>
        /// Cast to byte, this value is the FSM state id used by SpecialAttackState and
        /// ShouldCameraTarget.
        /// </summary>
        protected enum BlackBantherState
        {
            BlackPantherSpecial = 41
        }

        /// <summary>
        /// Sub-states of the special, advanced by StateBlackPantherSpecial on the authority. Start
        /// applies the run speed, Attacking moves and checks for walls, TurnOnWall waits out the
        /// turn animation, and Finisher waits out the recovery before returning to Neutral.
        /// </summary>
        protected enum SpecialState
        {
            Start,
            Attacking,
            TurnOnWall,
            Finisher,
            Cancel
        }

        #endregion

        #region Attributes

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Additional damage added to the next attack when the passive ability is ready.
        /// </summary>
        /// ----------------------------------------------------------------------------
        [GameObjectAttributes]
        [Category("Black Panther - Passive")]
        [Description("Additional damage added to the next attack when the passive ability is ready.")]
        public float SonicCounterAdditionalDamage { get; set; } = 10f;

        #endregion

        #region Fields

        // Special state info.
        private SpecialState    _specialState;
        /// <summary>
        /// Horizontal run velocity, reapplied every Attacking tick and negated on X at each wall
        /// turn.
        /// </summary>
        private Vector3         _specialSpeed;
        /// <summary>
        /// Acceleration applied alongside _specialSpeed, which also serves as MaxSpeed, so the body
        /// cannot exceed the run speed.
        /// </summary>
        private Vector3         _specialAcceleration;
        /// <summary>
        /// Completed wall turns; from 2 onward, Attacking stops turning and looks for the start
        /// position instead.
        /// </summary>
        private int             _wallTurns;
        /// <summary>
        /// Position at the start of the special, where he is snapped back when the run ends.
        /// </summary>
        private Vector3         _savedPosition;

        /// <summary>
        /// Pending passive flag, set by ReadyPassiveAbility and cleared when consumed, when applied
        /// in StartAttack, or on Reset.
        /// </summary>
        private bool            _useSonicCounterOnNextAttack;

        #endregion

        #region Properties

        /// <summary>
        /// The base player uses this byte as the state to enter for the special; it must match a
        /// state added in AddStates.
        /// </summary>
        protected override byte SpecialAttackState
        {
            get
            {
                return (byte)BlackBantherState.BlackPantherSpecial;
            }
        }

        /// <summary>
        /// Camera targeting is turned off while the special state runs, on top of whatever the base
        /// rule decides.
        /// </summary>
        public override bool ShouldCameraTarget
        {
            get
            {
                // The camera doesn't follow Black Panther during his special.
                return base.ShouldCameraTarget && !_fsm.IsInState(SpecialAttackState);
            }
        }

        /// <summary>
        /// Reports the passive as ready exactly while the sonic counter is pending.
        /// </summary>
        protected override bool IsPassiveAbilityReady
        {
            get
            {
                return _useSonicCounterOnNextAttack;
            }
        }

        #endregion

        #region Overrides - GameObject2d

        public override void Reset()
        {
            base.Reset();

            // Clears any pending counter so it does not carry into the next life or session.
            _useSonicCounterOnNextAttack = false;
        }

        #endregion

        #region Overrides - Player

        protected override void AddStates()
        {
            base.AddStates();
            // Adds the special handler on top of the base states, so the FSM can enter it through
            // SpecialAttackState.
            _fsm.AddState(new State(StateBlackPantherSpecial));
        }

        protected override PlayerState GetActivatedState(PlayerState state)
        {
            // The special attack has no activated state.
            if (state == PlayerState.SpecialAttack)
            {
                // PlayerState.Count is returned as the out-of-range value that means the special
                // has no activated state.
                return PlayerState.Count;
            }
            return base.GetActivatedState(state);
        }

        public override AttackResult ApplyAttack(GameObject2d attacker, int attackBoxIndex, DamageInfo dmg, int vulnerabilityBoxIndex)
        {
            // Ready the passive ability when he gets attacked.
            if (IsPassiveUnlocked)
            {
                // The passive is readied before the base resolves the hit, on every call while
                // unlocked, whatever the outcome turns out to be.
                ReadyPassiveAbility();
            }

            return base.ApplyAttack(attacker, attackBoxIndex, dmg, vulnerabilityBoxIndex);
        }

        #region Black Panther Passive

        protected override void ReadyPassiveAbility()
        {
            base.ReadyPassiveAbility();
            _useSonicCounterOnNextAttack = true;
        }

        protected override void ConsumePassiveAbility(bool timedOut)
        {
            base.ConsumePassiveAbility(timedOut);
            _useSonicCounterOnNextAttack = false;
        }

        /// <summary>
        /// Starts an attack and turns it into a sonic counter when the passive ability is ready.
        /// </summary>
        public override void StartAttack(MeleeAttackStats attack, bool inMovement, HomingDataType dataType = HomingDataType.Normal, bool checkHoming = true, AttackPhase skipToAttackPhase = AttackPhase.Startup)
        {
            // The base call fills CurrentAttackDamageInfo first; the boost below is applied to
            // that freshly built info.
            base.StartAttack(attack, inMovement, dataType, checkHoming, skipToAttackPhase);

            // It's a sonic counter (Black Panther passive ability).
            if (CurrentAttackDamageInfo != null && _useSonicCounterOnNextAttack)
            {
                // For example, a 20 damage attack with the default 10 becomes 30.
                CurrentAttackDamageInfo.Damage              += SonicCounterAdditionalDamage;
                // The DamageType is cloned before setting the element so the Sonic flag changes
                // only this attack's copy.
                CurrentAttackDamageInfo.DamageType          = CurrentAttackDamageInfo.DamageType.Clone();
                CurrentAttackDamageInfo.DamageType.Elemental = DamageType.ElementalFlag.Sonic;
                // Clearing here limits the boost to one attack per readying.
                _useSonicCounterOnNextAttack = false;
            }
        }

        #endregion

        public override void OnAttackOutcome(AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
        {
            base.OnAttackOutcome(attackResult, attackBoxIndex, vulnerabilityBoxIndex);

            // Increment the parry kills counter by one if Black Panther killed someone with his parry attack.
            if (attackResult.VictimHasJustDied && CurrentAttack != null && CurrentAttack.ID == CurrentCharacterInfo.ParryAttack.First().AttackID.ID)
            {
                // Fires only when the victim just died and the current attack's ID equals the
                // first entry in the character's ParryAttack list.
                StatsManagerBase.Singleton.IncrementStatForSave(CurrentSave, 17, 1f);
            }
        }

        #endregion

        #region States

        public void StateBlackPantherSpecial(StateStep stateStep, float deltaTime)
        {
            // Only used during Begin to pick the run direction; each call starts again at 1.
            float sign = 1;
            switch (stateStep)
            {
                case StateStep.Begin:
                    // He stays unhurtable for the whole special until End restores it.
                    CanBeHurt = false;
                    CheckChangeDirection();

                    CurrentAttack = _specialAttack;
                    _isSpecialReadyForTeamUp = true;

                    RequestSpecialActivationFreeze();

                    // Gravity is enabled only when the special has a positive move speed.
                    BaseStateAttack(stateStep, deltaTime, checkMove: false, gravity: CurrentCharacterInfo.SpecialAttackMoveSpeed > 0, checkEnd: true);

                    Vector2 direction   = GetDirection();
                    // With no horizontal input he runs the way he faces. Otherwise he follows the
                    // sign of the input; for example, X = -0.7 with move speed 300 gives a speed
                    // of -300.
                    sign                = direction.X == 0 ? HorizontalFlipped ? -1 : 1 : Math.Sign(direction.X);
                    _specialSpeed       = new Vector3(CurrentCharacterInfo.SpecialAttackMoveSpeed * sign, 0, 0);
                    _specialAcceleration = new Vector3(CurrentCharacterInfo.SpecialAttackMoveAcceleration, 0, 0);
                    _specialState       = SpecialState.Start;
                    _wallTurns          = 0;
                    _savedPosition      = Position;

                    break;
                case StateStep.Exec:
                    // Clients skip this block and follow the state sent over the network.
                    if (HasAuthority) // NOT THE CLIENT. The client state evolves with what we pass along the network.
                    {
                        // Run the attack.
                        switch (_specialState)
                        {
                        case SpecialState.Start:
                            // Start is re-entered after every turn, so the loop animation and
                            // displacement are reapplied with the reversed speed.
                            Animator.Play(CurrentAttack.AnimNormal.AnimLoop);
                            BodyComponent.Displacement.Speed                = _specialSpeed;
                            BodyComponent.Displacement.Acceleration         = _specialAcceleration;
                            BodyComponent.Displacement.MaxSpeed             = _specialSpeed;
                            _specialState                                   = SpecialState.Attacking;
                            break;
                        case SpecialState.Attacking:
                            BodyComponent.Displacement.Speed        = _specialSpeed;
                            BodyComponent.Displacement.Acceleration = _specialAcceleration;
                            BodyComponent.Displacement.MaxSpeed     = _specialSpeed;

                            // Interrupt the state if we can't advance anymore.
                            if (_wallTurns >= 2)
                            {
                                // After two turns, he has returned if any of these holds: the
                                // start position lies between the previous and the current
                                // position, so the dot product is at most zero; his motion now
                                // points away from the start; or he hits the camera or playfield
                                // on X.
                                bool returnedToSavedPos = false;
                                if (Vector3.Dot(_savedPosition - Position, _savedPosition - BodyComponent.PreviousPosition) <= 0)
                                {
                                    returnedToSavedPos = true;
                                }
                                else if (Vector3.Dot(Position - BodyComponent.PreviousPosition, Position - _savedPosition) > 0)
                                {
                                    returnedToSavedPos = true;
                                }
                                else if (BodyComponent.CameraCollision.X != 0)
                                {
                                    returnedToSavedPos = true;
                                }
                                else if (BodyComponent.PlayfieldCollision.X != 0)
                                {
                                    returnedToSavedPos = true;
                                }
                                if (returnedToSavedPos)
                                {
                                    // Snapping to the saved position makes the run end exactly
                                    // where it began, even if the last step overshot.
                                    Position = _savedPosition;
                                    BodyComponent.Displacement.ResetSpeed();
                                    _specialState = SpecialState.Finisher;
                                    Animator.Play(CurrentAttack.AnimNormal.AnimRecovery);
                                }
                            }
                            // Turn if we can't keep advancing forward.
                            else
                            {
                                // A playfield hit on either axis or a camera hit on X reverses the
                                // X speed and plays the turn loop from AnimNormal2.
                                if (BodyComponent.HasCollidedWithPlayfieldOnX || BodyComponent.HasCollidedWithPlayfieldOnY || BodyComponent.CameraCollision.X != 0)
                                {
                                    _specialState = SpecialState.TurnOnWall;
                                    _specialSpeed = BodyComponent.Displacement.Speed.WithX(-BodyComponent.Displacement.Speed.X);
                                    Animator.Play(CurrentAttack.AnimNormal2.AnimLoop);
                                }
                            }
                            break;
                        case SpecialState.TurnOnWall:
                            // Wait for the animation to be over.
                            if (Animator.Finished) 
                            {
                                _specialState = SpecialState.Start;
                                ++_wallTurns;
                                // Facing is flipped only once the turn animation has finished, so
                                // the sprite matches the reversed speed from then on.
                                HorizontalFlipped = !HorizontalFlipped;

                                if (_wallTurns > 2)
                                {
                                    _specialState = SpecialState.Finisher;
                                }
                            }
                            break;
                        case SpecialState.Finisher:
                            // Wait for the animation to be over.
                            if (Animator.Finished) 
                            {
                                // Leaving through Neutral triggers the End step below.
                                _fsm.ChangeState((byte)PlayerState.Neutral);
                            }
                            break;
                        case SpecialState.Cancel:
                            _fsm.ChangeState((byte)PlayerState.Neutral);
                            break;
                        }
                    }
                    break;
                case StateStep.End:
                    // The attack phase is reset, and a counter readied by hits taken before the
                    // special has its effect resumed.
                    CanBeHurt = true;
                    CurrentAttackPhase = AttackPhase.Unknown;
                    if (IsPassiveAbilityReady)
                    {
                        ResumePassiveAbilityEffect();
                    }
                    break;
            }
        }

        #endregion
    }
}
