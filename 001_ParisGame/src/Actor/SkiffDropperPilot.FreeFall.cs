using Paris.Game.Combat;

namespace Paris.Game.Actor
{
    public partial class SkiffDropperPilot
    {
        /// <summary>
        /// The pilot's own FSM state, added after the enemy's.
        /// </summary>
        protected enum DropperPilotState
        {
            FreeFalling = EnemyState.Custom
        }

        protected override void AddStates()
        {
            base.AddStates();

            _fsm.AddState(new State(StateFreeFalling));
        }

        /// <summary>
        /// The pilot falls from the skiff it was thrown from: knocked down by the hit it was given,
        /// or, with none, on its feet once it lands.
        /// </summary>
        protected virtual void StateFreeFalling(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Update:
                    if (!HasAuthority)
                    {
                        break;
                    }

                    if (_currentHitReceivedResult is AttackResultEx hitResult)
                    {
                        StartKnockdownFall(hitResult);
                    }
                    else if (IsOnGround && BodyComponent.Displacement.Speed.Z <= 0f)
                    {
                        _fsm.ChangeState((byte)EnemyState.Idle);
                    }
                    break;
            }
        }
    }
}
