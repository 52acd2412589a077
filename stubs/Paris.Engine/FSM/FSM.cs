// Stand-in for the game engine: a finite state machine whose states are handlers, numbered in the order they are added.
using System;
using System.Collections.Generic;

namespace Paris.Engine.FSM
{
    // Steps: most of the game's step names are aliases of Enter (entering a state), Update (each tick,
    // before the owner moves), PostUpdate (after it moves), Exit (leaving; Uninit) and Render (drawing).
    // A name that stands beside another of the same moment in one switch is a value of its own, sent
    // at that moment too (see the arrays below, in order), so each case runs once. An FSM whose owner
    // calls PostTick (actors) sends Post after the motion (Player.AttackStates); any other FSM (menus, HUD panels,
    // the enemy's spawn sequence) sends the after-motion steps in Tick and Post on leaving (HeroLab).
    // Cancel, Timeout, Restart, Pausing, Resuming, MenuGoBack, OnRollback, UpdateSendState, Fixed and
    // Release are never sent: nothing here brings their moments about.
    public class FSM
    {
        /// <summary>The steps a state handler is called with (see above: aliases of the five moments, and the
        /// names that stand beside them in one switch).</summary>
        public enum StateStep
        {
            Enter = 0,
            ENTER = Enter, Begin = Enter, BEGIN = Enter, Start = Enter, Init = Enter, INIT = Enter,
            Initialization = Enter, Entry = Enter, Entering = Enter, OnEnter = Enter, Activate = Enter,
            Trigger = Enter, Pre = Enter, PreInit = Enter, OnTransition = Enter, State_Enter = Enter,

            Update = 1,
            UPDATE = Update, Tick = Update, Ticking = Update, Updating = Update, Execute = Update,
            Exec = Update, Executing = Update, Run = Update, RUNNING = Update, Loop = Update, Main = Update,
            Body = Update, OnUpdate = Update, OnTick = Update, UpdateBeforePhysics = Update,
            CONTINUE = Update, ProcessInput = Update, State_Tick = Update,

            PostUpdate = 2,
            LateUpdate = PostUpdate, PostTick = PostUpdate, Deinit = PostUpdate, FixedUpdate = PostUpdate,
            InterruptStateByInvulnerability = PostUpdate, UpdateAfterPhysics = PostUpdate,

            Exit = 3,
            EXIT = Exit, Leave = Exit, End = Exit, END = Exit, CLEAN_UP = Exit, Finalize = Exit,
            Exiting = Exit, OnExit = Exit, OnLeave = Exit, OnReturn = Exit, Destructor = Exit,
            Done = Exit,

            Render = 4,
            Draw = Render,

            // Sent beside Update: before it (QueenOfAnnihilation) and after it (BeamProjectile).
            EarlyUpdate, LogicUpdate,
            // Sent after the motion: Post (see above), then FrameEnd (Enemy.GrabStates' spawn states).
            Post, FrameEnd,
            // Sent beside Exit: before it (Sauron) and after it (Klaw, PossessedSilverSurfer).
            PreExit, Finish,

            Cancel, Timeout, Restart, Pausing, Resuming, UpdateSendState, MenuGoBack, OnRollback, Fixed, Release
        }

        private static readonly StateStep[] EnterSteps = { StateStep.Enter };
        private static readonly StateStep[] UpdateSteps = { StateStep.EarlyUpdate, StateStep.Update, StateStep.LogicUpdate };
        private static readonly StateStep[] PostUpdateSteps = { StateStep.PostUpdate, StateStep.Post, StateStep.FrameEnd };
        private static readonly StateStep[] PostUpdateStepsInTick = { StateStep.PostUpdate, StateStep.FrameEnd };
        private static readonly StateStep[] ExitSteps = { StateStep.PreExit, StateStep.Exit, StateStep.Finish };
        private static readonly StateStep[] ExitStepsWithPost = { StateStep.PreExit, StateStep.Exit, StateStep.Finish, StateStep.Post };
        private static readonly StateStep[] RenderSteps = { StateStep.Render };

        public delegate void StateHandler(StateStep stateStep, float deltaTime);

        public class State
        {
            public State(StateHandler handler)
            {
                Handler = handler;
            }

            public StateHandler Handler { get; }

            public string Name { get { return Handler.Method.Name; } }

            public void Call(StateStep step, float deltaTime)
            {
                Handler(step, deltaTime);
            }
        }

        private readonly List<State> _states = new List<State>();
        private State _current;
        private int _changes;

        public const byte NoState = byte.MaxValue;

        /// <summary>The number of the running state (its index in the order of AddState).</summary>
        public byte CurrentState { get; private set; } = NoState;

        /// <summary>The state being changed to; once the change is done, the running state.</summary>
        public byte NextState { get; private set; } = NoState;

        public byte PreviousState { get; private set; } = NoState;

        /// <summary>True from a change until the next Tick.</summary>
        public bool HasChanged { get; private set; }

        /// <summary>True while the old state exits and the new one enters.</summary>
        public bool IsChanging { get; private set; }

        public string CurrentStateName { get { return _current?.Name ?? ""; } }

        public State CurrentStateObject { get { return _current; } }

        public byte AddState(State state)
        {
            _states.Add(state);
            return (byte)(_states.Count - 1);
        }

        public void ChangeState(int state)
        {
            if (state < 0 || state >= _states.Count)
                return;

            int change = ++_changes;
            NextState = (byte)state;
            HasChanged = true;
            IsChanging = true;
            if (_current != null && !Send(_current, HasPostTick ? ExitSteps : ExitStepsWithPost, 0f, change))
                return; // the exit steps changed state themselves
            PreviousState = CurrentState;
            CurrentState = (byte)state;
            _current = _states[state];
            if (Send(_current, EnterSteps, 0f, change))
                IsChanging = false;
        }

        /// <summary>Calls the state with the steps in order, until one of them changes state; false if one did.</summary>
        private bool Send(State state, StateStep[] steps, float deltaTime, int change)
        {
            foreach (StateStep step in steps)
            {
                state.Call(step, deltaTime);
                if (_changes != change)
                    return false;
            }
            return true;
        }

        private void Send(StateStep[] steps, float deltaTime)
        {
            if (_current != null)
                Send(_current, steps, deltaTime, _changes);
        }

        /// <summary>Adds a state run by the handler.</summary>
        public byte AddState(StateHandler handler)
        {
            return AddState(new State(handler));
        }

        /// <summary>Changes to the state run by the handler.</summary>
        public void ChangeState(StateHandler handler)
        {
            ChangeState(_states.FindIndex(state => state.Handler.Equals(handler)));
        }

        public void ChangeState(Enum state)
        {
            ChangeState(Convert.ToInt32(state));
        }

        public void ChangeState(State state)
        {
            ChangeState(_states.IndexOf(state));
        }

        public void SetState(int state)
        {
            ChangeState(state);
        }

        public void SetState(Enum state)
        {
            ChangeState(state);
        }

        public bool IsInState(int state)
        {
            return _current != null && CurrentState == state;
        }

        public bool IsInState(Enum state)
        {
            return IsInState(Convert.ToInt32(state));
        }

        public bool IsInState(StateHandler handler)
        {
            return _current != null && _current.Handler.Equals(handler);
        }

        public bool IsInState(State state)
        {
            return _current != null && _current == state;
        }

        /// <summary>True where the owner calls PostTick after its motion (Actor2d); otherwise Tick sends the
        /// after-motion steps itself, and Post is sent on leaving.</summary>
        public bool HasPostTick { get; set; }

        /// <summary>Runs the current state's update steps (and, without PostTick, its after-motion steps).</summary>
        public void Tick(float deltaTime)
        {
            HasChanged = false;
            Send(UpdateSteps, deltaTime);
            if (!HasPostTick)
                Send(PostUpdateStepsInTick, deltaTime);
        }

        /// <summary>Runs the current state's after-motion steps (after the owner has moved).</summary>
        public void PostTick(float deltaTime)
        {
            Send(PostUpdateSteps, deltaTime);
        }

        public void Render()
        {
            Send(RenderSteps, 0f);
        }

        /// <summary>Leaves the current state and forgets the states.</summary>
        public void Uninit()
        {
            Send(HasPostTick ? ExitSteps : ExitStepsWithPost, 0f);
            _current = null;
            CurrentState = NextState = PreviousState = NoState;
            _states.Clear();
        }
    }
}
