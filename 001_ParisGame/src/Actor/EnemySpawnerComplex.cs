/*
 * Runs an enemy that, after timed delays, either splits off copies of an enemy object or
 * transforms into another one, and that can teleport away from players who stay close. Reset
 * builds a list of spawn behaviors, split first and then transform. On the authoritative instance,
 * Tick advances their timers and makes one current, and the Idle and Roaming states then enter
 * Spawn. The Spawn animation's ActivateSpawner message calls SpawnObject, which broadcasts
 * ActorSpawned so clients repeat the spawn; PostSpawn then sends SpawnerFinished, which despawns a
 * transformed actor or returns a splitter to Idle. Teleporting is a proximity roll in Tick that
 * sets a ready flag, which the idle check turns into TeleportOut, a move, and TeleportIn.
 * ReadPacket and WritePacket carry spawn Guids and the current behavior index in matching order.
 */
namespace Paris.Game.Actor
{
    using Engine;
    using Engine.Attributes;
    using Engine.Context;
    using Engine.FSM;
    using Engine.Graphics;
    using Engine.Graphics.Animations;
    using Engine.Helper;
    using Engine.Messaging;
    using Engine.Physic;
    using Engine.Scene;
    using Engine.Utilities;
    using Paris.Game.Camera;
    using Microsoft.Xna.Framework;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.IO;
    using static Engine.Graphics.Animations.AnimationCustomMessage;

    /// <summary>
    /// Extends Enemy with four extra FSM states; when a spawn behavior and a teleport are both
    /// ready, CheckIdleBehaviors starts the spawn first.
    /// </summary>
    public class EnemySpawnerComplex : Enemy
    {
        /// <summary>
        /// These ids are cast to int for ChangeState, IsInState and NextState on the same FSM that
        /// also runs the base EnemyState ids, so they must not overlap those values.
        /// </summary>
        public enum State
        {
            Spawn = 32,
            PostSpawn = 33,
            TeleportOut = 34,
            TeleportIn = 35,
        }

        /// <summary>
        /// Tick makes proximity rolls only under Elusive. Under None, Tick returns before even the
        /// cooldown countdown.
        /// </summary>
        public enum TeleportBehavior
        {
            None,
            Elusive, // Flees from characters
            Aggressive, // Goes towards characters, but stops before reaching them completely (not implemented)
        }

        /// <summary>
        /// One timed spawn action, either a split or a transform. Tick makes at most one behavior
        /// current at a time, and SpawnObject uses its Guids in order, one per spawn.
        /// </summary>
        public class SpawnActorBehavior
        {
            /// <summary>
            /// The int value of this type is sent with SpawnerFinished, and ProcessMessage treats 1
            /// (Transform) as "despawn" and anything else as "go idle", so the member order
            /// matters.
            /// </summary>
            public enum SpawnType
            {
                Spawn,
                Transform
            }

            /// <summary>
            /// SpawnObject clears this once every Guid has been used, and SpawnAsSplitter clears it
            /// on split behaviors; a disabled behavior stops gaining time in Tick.
            /// </summary>
            public bool Enabled;

            public SpawnType Type;

            public AnimationID SpawnAnim;

            public AnimationID SpawnPostAnim;

            public string SpawnObjectID;

            /// <summary>
            /// Copied from MaxSplitTimes for splits and fixed at 1 for transforms; Reset creates
            /// this many Guids.
            /// </summary>
            public int MaxSpawnTimes;

            /// <summary>
            /// The index into SpawnGuids for the next spawn. Once it reaches SpawnGuids.Count,
            /// SpawnObject refuses any further spawns for this behavior.
            /// </summary>
            public int CurrentSpawnTimes;

            public int MaxRecursiveSpawnTimes;

            /// <summary>
            /// Tick adds deltaTime to TimerUntilBehaviorActive only while no behavior is current.
            /// The first enabled behavior whose timer reaches this delay becomes current, and
            /// SpawnObject sets the timer back to 0.
            /// </summary>
            public float DelayUntilBehaviorActive;

            public float TimerUntilBehaviorActive;

            /// <summary>
            /// SetupObject mirrors X by the spawned actor's facing and applies Y and Z unchanged.
            /// </summary>
            public Vector3 SpawnedActorImpulse;

            /// <summary>
            /// Holds one id per allowed spawn and is handed to the pool when spawning. The
            /// game-sync packets copy this list so every peer spawns objects under the same ids.
            /// </summary>
            public List<Guid> SpawnGuids = new List<Guid>();
        }

        /// <summary>
        /// These category names group the editor-exposed properties below.
        /// </summary>
        protected const string CATEGORY_SPLIT = "Split";
        protected const string CATEGORY_TRANSFORM = "Transform";
        protected const string CATEGORY_TELEPORT = "Teleport";

        [GameObjectAttributes]
        [Category(CATEGORY_SPLIT)]
        [Description("If true, this enemy is able to split into [SplitObjectID].")]
        public bool CanSplit { get; set; } = true;

        /// <summary>
        /// An empty value makes SpawnObject return without spawning; when set, Init and Reset
        /// register a pool for it at runtime.
        /// </summary>
        [ActorPathAttribute(ACTOR_CATEGORY, typeof(Enemy))]
        [GameObjectAttributes]
        [Category(CATEGORY_SPLIT)]
        [Description("The object that's splitting off, this is usually the path to this object but can be different.")]
        public string SplitObjectID { get; set; }

        /// <summary>
        /// The delay counts up only while the split behavior is enabled and no other behavior is
        /// current. With the defaults (3 here, 10 for transform), the split is chosen first.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_SPLIT)]
        [Description("This actor auto splits after a certain amount of time (waits until it's in it's idle state).")]
        public float SplitAfterTime { get; set; } = 3;

        [GameObjectAttributes]
        [Category(CATEGORY_SPLIT)]
        [Description("The animation used for spliting, this should have a Custom SpawnObject message attached to it and a pivot named \"SpawnPosition\"")]
        public AnimationID SplitAnim { get; set; } = new AnimationID("Split");

        /// <summary>
        /// When this is empty, PostSpawn sends SpawnerFinished on its first authoritative update
        /// instead of waiting for an animation.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_SPLIT)]
        [Description("The animation used after splitting, if different from Idle.")]
        public AnimationID SplitPostAnim { get; set; } = new AnimationID("");


        /// <summary>
        /// Reset copies this value into the split behavior and adds one Guid per allowed split. For
        /// example, 3 gives Guids from offsets 0, 10 and 20; a value of 0 or below adds none.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_SPLIT)]
        [Description("How many times can the enemy split? 0 = infinite, -1 = none")]
        public int MaxSplitTimes { get; set; } = 1;


        [GameObjectAttributes]
        [Category(CATEGORY_SPLIT)]
        [Description("Give the split actor an impulse when spawned?")]
        public Vector3 SplitActorImpulse { get; set; } = new Vector3(0.0f, 0.0f, 0.0f);

        /// <summary>
        /// Category passed to ActorPathAttribute for the split and transform object paths.
        /// </summary>
        protected const string ACTOR_CATEGORY = "Enemy";

        [GameObjectAttributes]
        [Category(CATEGORY_TRANSFORM)]
        [Description("Can this actor transform into another actor?")]
        public bool CanTransform { get; set; } = true;

        /// <summary>
        /// When this is empty, SpawnObject returns without spawning; when set, it is pooled with
        /// size 10 in Init and size 1 in Reset.
        /// </summary>
        [ActorPathAttribute(ACTOR_CATEGORY, typeof(Enemy))]
        [GameObjectAttributes]
        [Category(CATEGORY_TRANSFORM)]
        [Description("The object that this actor transforms into.")]
        public string TransformObjectID { get; set; }

        /// <summary>
        /// Counts up the same way as SplitAfterTime, but only while no split is current, because
        /// Tick pauses every timer while any behavior is current.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_TRANSFORM)]
        [Description("This actor auto transforms after a certain amount of time (waits until it's in it's idle state).")]
        public float TransformAfterTime { get; set; } = 10;

        [GameObjectAttributes]
        [Category(CATEGORY_TRANSFORM)]
        [Description("The animation used for transforming, this should have a Custom SpawnObject message attached to it and a pivot named \"SpawnPosition\"")]
        public AnimationID TransformAnim { get; set; } = new AnimationID("Evolve");

        /// <summary>
        /// When this is empty, PostSpawn reports the transform at once, and ProcessMessage then
        /// despawns this actor.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_TRANSFORM)]
        [Description("The animation used after transforming, if not set, this actor dies immediately.")]
        public AnimationID TransformPostAnim { get; set; } = new AnimationID("");

        /// <summary>
        /// X is flipped by the new actor's facing in SetupObject.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_TRANSFORM)]
        [Description("Give the transformed actor an impulse when spawned?")]
        public Vector3 TranformedActorImpulse { get; set; } = new Vector3(0.0f, 0.0f, 0.0f);


        [GameObjectAttributes]
        [Category(CATEGORY_TELEPORT)]
        [Description("How the AI will handle teleporting around. [None]: Does not teleport. [Elusive]: Teleports away from the player to create distance. [Aggressive]: Teleports to players to attack them (not implemented).")]
        public TeleportBehavior TeleportBehaviorType { get; set; } = TeleportBehavior.Elusive;

        [GameObjectAttributes]
        [Category(CATEGORY_TELEPORT)]
        [Description("The animation played when the enemy teleports away from its current position.")]
        public AnimationID TeleportOutAnimation { get; set; } = new AnimationID(@"Disappear");

        [GameObjectAttributes]
        [Category(CATEGORY_TELEPORT)]
        [Description("The animation played when the enemy teleports into its new position.")]
        public AnimationID TeleportInAnimation { get; set; } = new AnimationID(@"Appear");


        /// <summary>
        /// Tick rolls this value plus the accumulated increase against NextDouble, which lies in
        /// [0, 1). A sum of 1 or more therefore always succeeds, and 0 with no increase never does.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_TELEPORT)]
        [Description("The percentage chance that the enemy will attempt to teleport when conditions are met. A value of 0.5 represents a 50% chance to teleport.")]
        public float TeleportChance { get; set; } = 0.5f;

        /// <summary>
        /// The wait before the first roll after the enemy comes in range or after a successful
        /// roll.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_TELEPORT)]
        [Description("[Elusive Only] Will try to teleport using [TeleportChance] after being close to a player for this amount of time.")]
        public float TeleportAfterSecondsByPlayer { get; set; } = 1.0f;

        /// <summary>
        /// Replaces the first wait after each failed roll, until a roll succeeds.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_TELEPORT)]
        [Description("[Elusive Only] The amount of time, in seconds, the enemy must stay near the player before attempting to teleport again after a failed teleport attempt, using [TeleportChance].")]
        public float TeleportAfterSecondsByPlayerRetry { get; set; } = 1.0f;


        /// <summary>
        /// Distance is compared against FindClosestTarget's result; it also sets the width of the
        /// ellipse drawn in RenderEditor and RenderDebug.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_TELEPORT)]
        [Description("[Elusive Only] The distance from the player at which the enemy starts checking whether it should attempt to teleport. If the player is within this distance, the teleport chance will be evaluated based on [TeleportChance] after [TeleportAfterSecondsByPlayer] seconds.")]
        public float TeleportCheckDistance { get; set; } = 32f;

        /// <summary>
        /// Starts on entering TeleportOut and on leaving PostSpawn; Tick makes no rolls until it
        /// has counted down to zero.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_TELEPORT)]
        [Description("The amount of time, in seconds, the enemy must wait after a successful teleport before it can attempt to teleport again.")]
        public float TeleportCooldown { get; set; } = 3;

        /// <summary>
        /// Added to _teleportChanceIncrease on each failed roll and cleared on success. For
        /// example, base 0.5 with an increase of 0.1 rolls 0.5, then 0.6, then 0.7.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_TELEPORT)]
        [Description("The increased percent chance everytime the enemy fails to teleport.")]
        public float TeleportChanceIncrease { get; set; }

        /// <summary>
        /// Reset builds this outside editor mode: the split behavior first when CanSplit is set,
        /// then the transform behavior when CanTransform is set. The packet code finds each by that
        /// position, and the list is null before Reset runs and after Uninit.
        /// </summary>
        private List<SpawnActorBehavior> _spawnBehaviors;
        /// <summary>
        /// The behavior being carried out. While it is non-null, Tick stops advancing timers and
        /// CheckIdleBehaviors enters Spawn; PostSpawn's exit and SpawnerFinished clear it.
        /// </summary>
        private SpawnActorBehavior _currentSpawnBehavior;
        /// <summary>
        /// Position of the current behavior in _spawnBehaviors; Reset sets it to -1, and it is sent
        /// as a byte.
        /// </summary>
        private int _currentSpawnBehaviorIndex;

        /// <summary>
        /// Time spent within TeleportCheckDistance of a player toward the next roll; it drains
        /// while no player is in range.
        /// </summary>
        private float _teleportCheckTimer;
        /// <summary>
        /// Seconds left before proximity rolls resume.
        /// </summary>
        private float _teleportCooldownTimer;
        /// <summary>
        /// Set by a successful roll and acted on by CheckIdleBehaviors. It is cleared on leaving
        /// TeleportIn or PostSpawn and in SpawnAsSplitter, and while it is set no further rolls
        /// happen.
        /// </summary>
        private bool _teleportReady;

        /// <summary>
        /// Extra chance built up from failed rolls, added to TeleportChance.
        /// </summary>
        private float _teleportChanceIncrease;
        /// <summary>
        /// The check timer must reach this before the next roll; it switches between the first wait
        /// and the retry wait.
        /// </summary>
        private float _teleportAfterSeconds;

        /// <summary>
        /// Written by Tick from FindClosestTarget and read by RenderDebug to color the range
        /// ellipse.
        /// </summary>
        private float _lastClosestPlayerDistance;

        /// <summary>
        /// Binds the split and transform animation ids to this actor's Animator and, at runtime,
        /// registers pools of 10 for both target objects.
        /// </summary>
        public override void Init()
        {
            base.Init();

            SplitAnim.Source = SplitPostAnim.Source = Animator;
            TransformAnim.Source = TransformPostAnim.Source = Animator;

            if (!ContextManager.Singleton.EditorMode)
            {
                if (!string.IsNullOrEmpty(SplitObjectID))
                {
                    GameObjectPoolManager.Singleton.AddPool(SplitObjectID, 10, true);
                }

                if (!string.IsNullOrEmpty(TransformObjectID))
                {
                    GameObjectPoolManager.Singleton.AddPool(TransformObjectID, 10, true);
                }
            }
        }

        /// <summary>
        /// Puts the actor into an inert, shadowless state with its body disabled and rebuilds the
        /// spawn behaviors. In editor mode nothing after the base call runs, so _spawnBehaviors
        /// keeps its previous value.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            if (!ContextManager.Singleton.EditorMode)
            {
                StopAnimation();
                ToggleShadow(false, false);

                BodyComponent.Enabled = false;
                BodyComponent.CollideWithBoundaryX = false;
                BodyComponent.CollideWithBoundaryY = false;

                // Restores the first-roll wait so that leftover retry timing does not carry into
                // the reset actor.
                _teleportAfterSeconds = TeleportAfterSecondsByPlayer;

                _spawnBehaviors = new List<SpawnActorBehavior>();
                // -1 means no behavior has been picked; WritePacket only sends an index that is 0
                // or more.
                _currentSpawnBehaviorIndex = -1;

                if (CanSplit)
                {
                    var splitBehavior = new SpawnActorBehavior();
                    splitBehavior.Enabled = true;
                    splitBehavior.Type = SpawnActorBehavior.SpawnType.Spawn;
                    splitBehavior.SpawnAnim = SplitAnim;
                    splitBehavior.SpawnPostAnim = SplitPostAnim;
                    splitBehavior.MaxSpawnTimes = MaxSplitTimes;
                    splitBehavior.CurrentSpawnTimes = 0;
                    splitBehavior.SpawnObjectID = SplitObjectID;
                    splitBehavior.DelayUntilBehaviorActive = SplitAfterTime;
                    splitBehavior.SpawnedActorImpulse = SplitActorImpulse;
                    splitBehavior.TimerUntilBehaviorActive = 0.0f;
                    splitBehavior.SpawnGuids = new List<Guid>();
                    // The list grows to exactly MaxSpawnTimes entries, and SpawnObject uses it to
                    // count the remaining splits.
                    for(int j = 0; j < splitBehavior.MaxSpawnTimes; j++)
                    {
                        splitBehavior.SpawnGuids.Add(GetUniqueGuidForSpawn(j * 10));
                    }

                    if (!string.IsNullOrEmpty(SplitObjectID))
                    {
                        // Registers the pool again, sized to the number of splits this behavior
                        // allows.
                        GameObjectPoolManager.Singleton.AddPool(SplitObjectID, splitBehavior.MaxSpawnTimes, true);
                    }

                    _spawnBehaviors.Add(splitBehavior);
                }

                if (CanTransform)
                {
                    var transformBehavior = new SpawnActorBehavior();
                    transformBehavior.Enabled = true;
                    transformBehavior.Type = SpawnActorBehavior.SpawnType.Transform;
                    transformBehavior.SpawnAnim = TransformAnim;
                    transformBehavior.SpawnPostAnim = TransformPostAnim;
                    // A transform happens only once, so exactly one Guid is created below.
                    transformBehavior.MaxSpawnTimes = 1;
                    transformBehavior.CurrentSpawnTimes = 0;
                    transformBehavior.MaxRecursiveSpawnTimes = -1;
                    transformBehavior.SpawnObjectID = TransformObjectID;
                    transformBehavior.DelayUntilBehaviorActive = TransformAfterTime;
                    transformBehavior.SpawnedActorImpulse = TranformedActorImpulse;
                    transformBehavior.TimerUntilBehaviorActive = 0.0f;
                    // Uses offset 30 for the transform's single Guid, while split Guids use
                    // multiples of 10 starting at 0.
                    transformBehavior.SpawnGuids = new List<Guid>() { GetUniqueGuidForSpawn(30) };

                    if (!string.IsNullOrEmpty(TransformObjectID))
                    {
                        GameObjectPoolManager.Singleton.AddPool(TransformObjectID, 1, true);
                    }

                    _spawnBehaviors.Add(transformBehavior);
                }
            }
        }

        /// <summary>
        /// Drops the behaviors so that a later ReadPacket hits its setup assertion instead of
        /// reading into stale lists.
        /// </summary>
        public override void Uninit()
        {
            base.Uninit();

            _currentSpawnBehavior = null;
            if (_spawnBehaviors != null)
            {
                _spawnBehaviors.Clear();
            }
            _spawnBehaviors = null;
        }

        protected override void AddStates()
        {
            base.AddStates();

            // Registers the handlers for the four states in State, alongside the base enemy
            // states.
            _fsm.AddState(new Engine.FSM.FSM.State(StateSpawn));
            _fsm.AddState(new Engine.FSM.FSM.State(StatePostSpawn));
            _fsm.AddState(new Engine.FSM.FSM.State(StateTeleportOut));
            _fsm.AddState(new Engine.FSM.FSM.State(StateTeleportIn));
        }

        /// <summary>
        /// Picks the next spawn behavior on the authority, then makes the Elusive teleport roll;
        /// Tick itself never changes state, since CheckIdleBehaviors does that from Idle or
        /// Roaming.
        /// </summary>
        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            if (!Active)
            {
                return;
            }

            if (HasAuthority)
            {
                // only one can be active at a time
                if (_currentSpawnBehavior == null && _spawnBehaviors != null)
                {
                    // Advances enabled timers in list order. For example, with a split delay of 3
                    // and a transform delay of 10, the split becomes current at 3 s, while the
                    // transform timer has also reached about 3 s.
                    for (var i = 0; i < _spawnBehaviors.Count; i++)
                    {
                        if (_spawnBehaviors[i].Enabled)
                        {
                            _spawnBehaviors[i].TimerUntilBehaviorActive += deltaTime;
                            if (_spawnBehaviors[i].TimerUntilBehaviorActive >= _spawnBehaviors[i].DelayUntilBehaviorActive)
                            {
                                _currentSpawnBehavior = _spawnBehaviors[i];
                                _currentSpawnBehaviorIndex = i;
                                // Stops at the first ready behavior, so behaviors later in the
                                // list do not gain time on this tick.
                                break;
                            }
                        }
                    }
                }
            }

            // With None, Tick skips all teleport bookkeeping, including the cooldown countdown.
            if (TeleportBehaviorType == TeleportBehavior.None)
            {
                return;
            }

            // Once a roll has succeeded, no more rolls happen until the flag is cleared.
            if (!_teleportReady)
            {
                if (_teleportCooldownTimer > 0.0f)
                {
                    _teleportCooldownTimer -= deltaTime;
                }

                if (_teleportCooldownTimer <= 0.0f && TeleportBehaviorType == TeleportBehavior.Elusive)
                {
                    // Stores the distance in a field so that RenderDebug can show range status
                    // between ticks.
                    FindClosestTarget(Position2D, null, out _lastClosestPlayerDistance);
                    if (_lastClosestPlayerDistance <= TeleportCheckDistance)
                    {
                        _teleportCheckTimer += deltaTime;
                        if (_teleportCheckTimer >= _teleportAfterSeconds)
                        {
                            // For example, with TeleportChance 0.5 and an increase of 0.2 after
                            // one failure, a draw of 0.65 passes because 0.7 > 0.65.
                            if (TeleportChance + _teleportChanceIncrease > ParisMath.DefaultRandomizer.NextDouble())
                            {
                                _teleportReady = true;
                                _teleportChanceIncrease = 0;
                                _teleportAfterSeconds = TeleportAfterSecondsByPlayer;
                            }
                            else
                            {
                                // A failure restarts the wait, using the retry interval, and
                                // raises the next roll's chance.
                                _teleportCheckTimer = 0;
                                _teleportChanceIncrease += TeleportChanceIncrease;
                                _teleportAfterSeconds = TeleportAfterSecondsByPlayerRetry;
                            }
                        }
                    }
                    else if (_teleportCheckTimer > 0)
                    {
                        // When no player is in range, the accumulated check time drains instead of
                        // resetting, so a quick return keeps part of the progress.
                        _teleportCheckTimer -= deltaTime;
                    }
                }
            }
        }

        protected override void AddMessageLinks()
        {
            base.AddMessageLinks();

            // Routes both network messages into ProcessMessage.
            LinkMessage(MessageTypes.ActorSpawned);
            LinkMessage(MessageTypes.SpawnerFinished);
        }

        /// <summary>
        /// The Spawn animation emits ActivateSpawner at the frame where the object should appear.
        /// Only the authority acts on it, and only while a behavior is current.
        /// </summary>
        public override void AnimationCustomMessageReceived(Animator2d animator, AnimationCustomMessage message)
        {
            base.AnimationCustomMessageReceived(animator, message);

            if (HasAuthority && message.Type == CustomMessageTypes.ActivateSpawner && _currentSpawnBehavior != null)
            {
                var data = message.GetData<ActivateSpawnerAnimationMessageData>();
                // Without payload data, no object is spawned for this message.
                if(data == null)
                {
                    return;
                }
                // The anchor lookup yields a nullable position. Adding the offset to null stays
                // null, so the ?? below falls back to Position.
                var anchorPos = GetAnchorPoint(data.Anchor, true, true);
                anchorPos = anchorPos + new Vector3(0.00f, -0.02f, 0.00f); // depth hack
                // Split and transform spawn the same way here; they differ only in how
                // SpawnerFinished is handled later.
                if (message.Type == CustomMessageTypes.ActivateSpawner && _currentSpawnBehavior.Type == SpawnActorBehavior.SpawnType.Spawn)
                {
                    SpawnObject(anchorPos ?? Position, HorizontalFlipped);
                }
                else if(message.Type == CustomMessageTypes.ActivateSpawner && _currentSpawnBehavior.Type == SpawnActorBehavior.SpawnType.Transform)
                {
                    SpawnObject(anchorPos ?? Position, HorizontalFlipped);
                }
            }
        }

        /// <summary>
        /// Mirrors the authority's spawns on this instance and ends the spawn cycle, by despawning
        /// after a transform or returning to Idle after a split.
        /// </summary>
        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            switch (messageType)
            {
                case MessageTypes.ActorSpawned:
                    // Runs only where the remote role is the server, so this instance repeats a
                    // spawn the server already made.
                    if (RemoteRole == NetworkRole.Server)
                    {
                        var argsEx = (ActorSpawnedExtraInfo)param;
                        // The sender encodes facing as UnitX times HorizontalValue, so a negative
                        // X is read back as flipped.
                        SpawnObject(argsEx.Position, argsEx.Direction.X < 0);
                        // Checks the current state so a spawn message does not re-enter PostSpawn
                        // and replay its post animation.
                        if (!_fsm.IsInState((int)State.PostSpawn))
                        {
                            _fsm.ChangeState((int)State.PostSpawn);
                        }
                    }
                    break;
                case MessageTypes.SpawnerFinished:
                    // The value is the int of SpawnType. 1 (Transform) removes this actor, and 0
                    // (Spawn) goes to Idle, which passes through PostSpawn's exit and starts the
                    // teleport cooldown.
                    if (((IntNetworkMessageExtraInfo)param).Value == 1)
                    {
                        _currentSpawnBehavior = null;
                        this.Despawn();
                    }
                    else
                    {
                        _fsm.ChangeState((int)EnemyState.Idle);
                    }
                    break;
            }
        }

        /// <summary>
        /// Takes the next Guid of the current behavior, spawns the object from the pool, configures
        /// it, tells clients, and records the spawn.
        /// </summary>
        private void SpawnObject(Vector3 pos, bool horizontalFlipped)
        {
            // Refuses to spawn once every Guid has been used. For example, with 2 Guids and
            // CurrentSpawnTimes already 2, it returns here.
            if (_currentSpawnBehavior == null || string.IsNullOrEmpty(_currentSpawnBehavior.SpawnObjectID) || _currentSpawnBehavior.SpawnGuids.Count <= _currentSpawnBehavior.CurrentSpawnTimes)
            {
                return;
            }
            
            // The object is cast to Enemy, so SpawnObjectID must name an Enemy-derived actor.
            var actor = (Enemy)GameObjectPoolManager.Singleton.SpawnObject(_currentSpawnBehavior.SpawnObjectID, pos, _currentSpawnBehavior.SpawnGuids[_currentSpawnBehavior.CurrentSpawnTimes]);
            if (actor != null)
            {
                SetupObject(actor, horizontalFlipped);

                // tell clients if we spawned an object
                if (HasAuthority)
                {
                    // Clients receive this through ProcessMessage and call SpawnObject with the
                    // same position and facing.
                    SendMessage(this, MessageTypes.ActorSpawned, new ActorSpawnedExtraInfo(actor.Id, actor.Position, Vector3.UnitX * HorizontalValue), true, true);
                }

                // Adds the new actor to the current camera block's wave when the active camera is
                // a BeatEmUpCamera that has a block.
                if (Scene2d.Active.CurrentCamera is BeatEmUpCamera camera)
                {
                    camera.CameraBlock?.AddToWave(actor);
                }

                // For example, with MaxSplitTimes 2, the first spawn makes the count 1 and leaves
                // the behavior enabled, and the second makes it 2 and disables it.
                _currentSpawnBehavior.CurrentSpawnTimes++;
                _currentSpawnBehavior.TimerUntilBehaviorActive = 0;
                _currentSpawnBehavior.Enabled = _currentSpawnBehavior.SpawnGuids.Count > _currentSpawnBehavior.CurrentSpawnTimes;
            }

            // This step runs even if the pool returned nothing: this spawner stops colliding with
            // enemies, while SetupObject gives the spawned one that collision flag.
            BodyComponent.CollisionMask &= ~CollisionFlag.CollideWithEnemy;
        }

        /// <summary>
        /// Gives the spawned enemy physics, the behavior's impulse, gravity and facing. A spawned
        /// EnemySpawnerComplex is turned around and blocked from splitting.
        /// </summary>
        public void SetupObject(Enemy spawnObject, bool horizontalFlipped)
        {
            // This guard uses < rather than SpawnObject's <=, because SpawnObject calls this
            // method before it increments CurrentSpawnTimes.
            if (_currentSpawnBehavior == null || _currentSpawnBehavior.SpawnGuids.Count < _currentSpawnBehavior.CurrentSpawnTimes)
            {
                return;
            }

            spawnObject.HorizontalFlipped = horizontalFlipped;

            spawnObject.BodyComponent.Enabled = true;
            spawnObject.BodyComponent.Displacement.Enabled = true;
            spawnObject.BodyComponent.CollisionMask |= CollisionFlag.CollideWithEnemy;
            // For example, with impulse X 2 and a spawned HorizontalValue of 1, the speed X is -2,
            // so the push runs against the actor's facing value.
            spawnObject.BodyComponent.Displacement.Speed = new Vector3(_currentSpawnBehavior.SpawnedActorImpulse.X * -spawnObject.HorizontalValue, _currentSpawnBehavior.SpawnedActorImpulse.Y, _currentSpawnBehavior.SpawnedActorImpulse.Z);
            // Caps horizontal speed at the impulse, allows no Y speed, and limits the fall to the
            // actor's gravity maximum.
            spawnObject.BodyComponent.Displacement.MaxSpeed = new Vector3(spawnObject.BodyComponent.Displacement.Speed.X, 0, spawnObject.GravityMaxSpeed);
            spawnObject.BodyComponent.Displacement.Acceleration = new Vector3(0, 0, spawnObject.GravityAcceleration);
            // Runs after setting the motion so that an anchor point inside a wall does not trap
            // the new actor.
            spawnObject.RepositionOutsideWalls();

            // Spawn as split
            if(spawnObject is EnemySpawnerComplex complex)
            {
                complex.HorizontalFlipped = !horizontalFlipped;
                complex.SpawnAsSplitter();
            }
        }

        /// <summary>
        /// Needs _spawnBehaviors from Reset. Puts the new copy into its appear animation and shuts
        /// off its split behaviors, while its transform behavior stays active.
        /// </summary>
        private void SpawnAsSplitter()
        {
            _teleportReady = false;
            _currentSpawnBehavior = null;
            _fsm.ChangeState((int)State.TeleportIn);
            for(var i = 0; i < _spawnBehaviors.Count; i++)
            {
                if (_spawnBehaviors[i].Type == SpawnActorBehavior.SpawnType.Spawn)
                {
                    _spawnBehaviors[i].Enabled = false;
                    // Setting the count past MaxSpawnTimes makes SpawnObject's guard reject any
                    // split. For example, with Max 1 there is 1 Guid and a count of 2.
                    _spawnBehaviors[i].CurrentSpawnTimes = _spawnBehaviors[i].MaxSpawnTimes + 1;
                }
            }
        }

        /// <summary>
        /// Called every update from Idle and Roaming. It starts at most one action, and only on the
        /// authority, while the FSM is not mid-transition and the actor is on the ground.
        /// </summary>
        private void CheckIdleBehaviors()
        {
            if (HasAuthority && !_fsm.IsChanging && IsOnGround)
            {
                // A pending spawn always takes precedence over a ready teleport.
                if (_currentSpawnBehavior != null)
                {
                    _fsm.ChangeState((int)State.Spawn);
                }
                else if (_teleportReady)
                {
                    _fsm.ChangeState((int)State.TeleportOut);
                }
            }
        }

        /// <summary>
        /// Moves the actor to a random floor position in view; without a scene or playfield it
        /// stays where it is.
        /// </summary>
        private void Teleport()
        {
            if (Scene != null && Scene.Playfield != null)
            {
                Position = Scene.Playfield.FindRandomFloorPositionInView();
            }
        }

        /// <summary>
        /// Reads the same layout WritePacket writes. For game sync, the split Guid list comes first
        /// (count, then Guids) if CanSplit, then the transform's single Guid if CanTransform, and
        /// then a flag with an optional behavior index.
        /// </summary>
        public override bool ReadPacket(BinaryReader packetReader, bool forGameSync)
        {
            Assert.Throw(_spawnBehaviors != null, "Spawn behaviors on " + Name + " were not setup properly!");
            if (forGameSync)
            {
                var behaviorIndex = 0;
                // The split behavior sits at index 0 only when CanSplit is set, so the transform
                // behavior's index depends on it.
                if (CanSplit)
                {
                    var guids = _spawnBehaviors[behaviorIndex].SpawnGuids;
                    var guidCount = packetReader.ReadInt32();
                    guids.Clear();
                    // Replaces the local Guids with the sender's, so both sides spawn with
                    // matching ids.
                    for (var j = 0; j < guidCount; j++)
                    {
                        guids.Add(NetworkHelper.ReadGuid(packetReader));
                    }
                    behaviorIndex++;
                }
                if (CanTransform)
                {
                    var guids = _spawnBehaviors[behaviorIndex].SpawnGuids;
                    guids.Clear();
                    guids.Add(NetworkHelper.ReadGuid(packetReader));
                }
            }

            // When the flag is false, the current behavior is left unchanged.
            if (packetReader.ReadBoolean())
            {
                _currentSpawnBehaviorIndex = packetReader.ReadByte();
                // The index must refer to a built behavior, so both sides need the same CanSplit
                // and CanTransform settings.
                Assert.Throw(_currentSpawnBehaviorIndex >= 0 && _spawnBehaviors.Count > _currentSpawnBehaviorIndex, $"Spawn behavior index of {_currentSpawnBehaviorIndex} on {Name} is out of range!");
                _currentSpawnBehavior = _spawnBehaviors[_currentSpawnBehaviorIndex];
            }

            // Base data follows this class's fields, in the same order as in WritePacket.
            return base.ReadPacket(packetReader, forGameSync);
        }

        /// <summary>
        /// Writes the Guid lists and current behavior index in the exact order ReadPacket expects,
        /// followed by the base data.
        /// </summary>
        public override void WritePacket(BinaryWriter packetWriter, bool forGameSync)
        {
            if (forGameSync)
            {
                var behaviorIndex = 0;
                if (CanSplit)
                {
                    var guids = _spawnBehaviors[behaviorIndex].SpawnGuids;
                    packetWriter.Write(guids.Count);
                    foreach (var guid in guids)
                    {
                        NetworkHelper.Write(packetWriter, guid);
                    }

                    behaviorIndex++;
                }

                if (CanTransform)
                {
                    var guids = _spawnBehaviors[behaviorIndex].SpawnGuids;
                    // Reset always gives the transform behavior one Guid, so index 0 exists.
                    NetworkHelper.Write(packetWriter, guids[0]);
                }
            }

            // Both conditions are checked so that a behavior without a valid index is never
            // written.
            var hasCurrentSpawnBehavior = _currentSpawnBehavior != null && _currentSpawnBehaviorIndex >= 0;
            packetWriter.Write(hasCurrentSpawnBehavior);
            if (hasCurrentSpawnBehavior)
            {
                // Written as a byte, which is enough for the at most two behaviors.
                packetWriter.Write((byte)_currentSpawnBehaviorIndex);
            }

            base.WritePacket(packetWriter, forGameSync);
        }

        /// <summary>
        /// Spawns and teleports begin only from Idle or Roaming, so they wait until any other enemy
        /// state ends.
        /// </summary>
        protected override void StateIdle(StateStep stateStep, float deltaTime)
        {
            base.StateIdle(stateStep, deltaTime);

            // check if any idle behaviors can happen
            if (stateStep == StateStep.Update)
            {
                CheckIdleBehaviors();
            }
        }

        protected override void StateRoaming(StateStep stateStep, float deltaTime)
        {
            base.StateRoaming(stateStep, deltaTime);

            // check if any idle behaviors can happen
            if (stateStep == StateStep.Update)
            {
                CheckIdleBehaviors();
            }
        }

        /// <summary>
        /// Stops horizontal motion while keeping gravity, then plays the spawn animation once.
        /// Enter reads _currentSpawnBehavior without a null check, so it relies on
        /// CheckIdleBehaviors having set it.
        /// </summary>
        protected void StateSpawn(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                #region Init

                case StateStep.Enter:
                    BodyComponent.Enabled = true;
                    BodyComponent.Displacement.Enabled = true;
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
                    // The object itself appears when this animation emits ActivateSpawner, not
                    // when the state is entered.
                    PlayAnimation(_currentSpawnBehavior.SpawnAnim.ID, false, 1.0f);
                    break;

                #endregion Init

                #region Update

                case StateStep.Update:
                    // Moving on only after the animation finishes lets the spawn message fire
                    // before the state leaves.
                    if (Animator.Finished)
                    {
                        _fsm.ChangeState((int)State.PostSpawn);
                    }
                    break;

                    #endregion Update
            }
        }

        /// <summary>
        /// Plays the optional post animation, then has the authority report the finished spawn so
        /// that every instance despawns or goes idle.
        /// </summary>
        protected void StatePostSpawn(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                #region Init

                case StateStep.Enter:
                    BodyComponent.Enabled = true;
                    BodyComponent.Displacement.Enabled = true;
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
                    // The null-safe check matters because clients can enter this state from
                    // ActorSpawned without a current behavior.
                    if (_currentSpawnBehavior?.SpawnPostAnim.IsEmpty == false)
                    {
                        PlayAnimation(_currentSpawnBehavior.SpawnPostAnim.ID, false, 1.0f);
                    }
                    break;

                #endregion Init

                #region Update

                case StateStep.Update:
                    if (HasAuthority)
                    {
                        // An empty post animation counts as already finished, so the report is
                        // sent on the first authoritative update.
                        if(_currentSpawnBehavior != null && (_currentSpawnBehavior.SpawnPostAnim.IsEmpty || Animator.Finished))
                        {
                            // Sends the behavior type as an int; ProcessMessage reads 1 as a
                            // transform.
                            SendMessage(this, MessageTypes.SpawnerFinished, new IntNetworkMessageExtraInfo((int)_currentSpawnBehavior.Type), true, true);
                        }
                    }
                    break;

                #endregion Update

                #region Exit

                case StateStep.Exit:
                    // Skips the reset when PostSpawn is re-entered, so a spawn in progress keeps
                    // its behavior; any real exit starts the cooldown and clears the teleport and
                    // spawn state.
                    if (_fsm.NextState != (int)State.PostSpawn)
                    {
                        _teleportCooldownTimer = TeleportCooldown;
                        _teleportReady = false;
                        _currentSpawnBehavior = null;
                    }
                    break;

                    #endregion Exit
            }
        }

        protected void StateTeleportOut(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                #region Init

                // The cooldown starts here rather than on arrival, so it also counts during the
                // disappear and appear animations.
                case StateStep.Enter:
                    _teleportCooldownTimer = TeleportCooldown;
                    BodyComponent.Enabled = true;
                    BodyComponent.Displacement.Enabled = true;
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
                    PlayAnimation(TeleportOutAnimation.ID, false, 1.0f);
                    break;

                #endregion Init

                #region Update

                case StateStep.Update:
                    if (Animator.Finished)
                    {
                        // The move happens between the disappear and appear animations, while the
                        // actor is out of view.
                        Teleport();
                        _fsm.ChangeState((int)State.TeleportIn);
                    }
                    break;

                    #endregion Update
            }
        }

        protected void StateTeleportIn(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                #region Init

                // Clients also reach this state through SpawnAsSplitter, where it serves as the
                // split copy's entrance.
                case StateStep.Enter:
                    BodyComponent.Enabled = true;
                    BodyComponent.Displacement.Enabled = true;
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
                    PlayAnimation(TeleportInAnimation.ID, false, 1.0f);
                    break;

                #endregion Init

                #region Update

                case StateStep.Update:
                    if (Animator.Finished)
                    {
                        // Returning to Idle lets CheckIdleBehaviors run again on the next update.
                        _fsm.ChangeState((int)EnemyState.Idle);
                    }
                    break;

                    #endregion Update

                #region Exit

                case StateStep.Exit:
                    // Clearing the flag on exit keeps the return to Idle from starting another
                    // teleport.
                    _teleportReady = false;
                    break;

                    #endregion Exit
            }
        }

        /// <summary>
        /// When the actor is selected and can teleport, draws the check range as a flattened
        /// ellipse. For example, a distance of 32 gives radii of 32 by about 10.7.
        /// </summary>
        public override void RenderEditor()
        {
            base.RenderEditor();

            var renderer = Renderer.Singleton;

            // Draw (selected) teleport check circle
            if (Selected && TeleportBehaviorType != TeleportBehavior.None)
            {
                renderer.DrawEllipse(Position2D, new Vector2(TeleportCheckDistance, TeleportCheckDistance / 3), 2, Color.Black, 0);
            }
        }

        public override void RenderDebug()
        {
            base.RenderDebug();

            var renderer = Renderer.Singleton;

            if (!ContextManager.Singleton.EditorMode && Active)
            {
                DebugTextPosition.Y += 8;
                renderer.DrawText(renderer.DebugFontID, DebugTextPosition, "Spawn Behaviors:", Color.White, Color.Black);
                if (_spawnBehaviors == null)
                {
                    DebugTextPosition.Y += 8;
                    renderer.DrawText(renderer.DebugFontID, DebugTextPosition, "Not Initialized", Color.White, Color.Black);
                }
                else if (_spawnBehaviors.Count <= 0)
                {
                    DebugTextPosition.Y += 8;
                    renderer.DrawText(renderer.DebugFontID, DebugTextPosition, "(None)", Color.White, Color.Black);
                }
                else if (_currentSpawnBehavior != null)
                {
                    DebugTextPosition.Y += 8;
                    renderer.DrawText(renderer.DebugFontID, DebugTextPosition, $"{_currentSpawnBehavior.Type} (Active)", Color.White, Color.Black);
                }
                else
                {
                    for (var i = 0; i < _spawnBehaviors.Count; i++)
                    {
                        DebugTextPosition.Y += 8;
                        // Shows the elapsed time until the delay is reached, then "Ready!".
                        var timerText = _spawnBehaviors[i].TimerUntilBehaviorActive < _spawnBehaviors[i].DelayUntilBehaviorActive ? $"{_spawnBehaviors[i].TimerUntilBehaviorActive}" : "Ready!";
                        renderer.DrawText(renderer.DebugFontID, DebugTextPosition, $"{_spawnBehaviors[i].Type}: {timerText}", Color.White, Color.Black);
                    }
                }

                // A green ellipse means the last measured player distance is within range, and red
                // means it is outside.
                var playerIsNear = _lastClosestPlayerDistance <= TeleportCheckDistance;
                if (playerIsNear)
                {
                    Renderer.Singleton.DrawEllipse(Position2D, new Vector2(TeleportCheckDistance, TeleportCheckDistance / 3), 2, Color.Green, 0);
                }
                else
                {
                    Renderer.Singleton.DrawEllipse(Position2D, new Vector2(TeleportCheckDistance, TeleportCheckDistance / 3), 2, Color.Red, 0);
                }

                if (TeleportBehaviorType == TeleportBehavior.None)
                {
                    DebugTextPosition.Y += 8;
                    renderer.DrawText(renderer.DebugFontID, DebugTextPosition, "Teleport: (Disabled)", Color.Red, Color.Black);
                }

                if (_teleportReady)
                {
                    // A ready teleport waits on the same FSM and ground conditions as
                    // CheckIdleBehaviors, and the error line shows which one is blocking it.
                    if (!_fsm.IsChanging && IsOnGround)
                    {
                        DebugTextPosition.Y += 8;
                        renderer.DrawText(renderer.DebugFontID, DebugTextPosition, "Teleport: Ready!", Color.Green, Color.Black);
                    }
                    else
                    {
                        DebugTextPosition.Y += 8;
                        renderer.DrawText(renderer.DebugFontID, DebugTextPosition, $"Teleport: Error! {!_fsm.IsChanging} | {IsOnGround}", Color.Red, Color.Black);
                    }
                }
                else if (_teleportCooldownTimer > 0)
                {
                    DebugTextPosition.Y += 8;
                    renderer.DrawText(renderer.DebugFontID, DebugTextPosition, $"Teleport: (Cooldown) {_teleportCooldownTimer}", Color.Blue, Color.Black);
                }
                else if (!playerIsNear)
                {
                    DebugTextPosition.Y += 8;
                    renderer.DrawText(renderer.DebugFontID, DebugTextPosition, $"Teleport: (Not In Range)", Color.Red, Color.Black);
                }
                else
                {
                    DebugTextPosition.Y += 8;
                    // Shows the remaining seconds to the next roll and the chance that roll will
                    // use.
                    renderer.DrawText(renderer.DebugFontID, DebugTextPosition, $"Teleport: Next Check: {_teleportAfterSeconds - _teleportCheckTimer} Chance: {TeleportChance + _teleportChanceIncrease}", Color.White, Color.Black);
                }
            }
        }
    }
}
