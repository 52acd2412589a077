/*
 * An enemy drone that moves in one of three modes, shines a detection ring ahead of itself, and
 * turns alert when a player stands inside that ring. Alert means a faster speed, alert animations,
 * a switch-to-alert animation followed by a melee attack, and the release of inactive members of a
 * configured group, one at a time on timers. Reset copies the configured mode and falls back to
 * FreeRange when a Pattern path has fewer than two nodes. For non-free-range drones, the
 * overridden Pending, Roaming, Seeking and Idle states run StateSetup, which builds the absolute
 * path and jumps to the mode state through GoToModeState. Alert changes and spawns are sent as
 * DroneAlert and Spawn messages, and ProcessMessage applies them. Game-sync packets write and read
 * the drone's mode, alert and spawn-tracking fields in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Microsoft.Xna.Framework;

using FSMState = Paris.Engine.FSM.FSM.State;

using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Context;
using Paris.Engine.Data;
using Paris.Engine.FSM;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Graphics.Playfield;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Scene;
using Paris.Engine.Types;
using Paris.Game.Camera;

namespace Paris.Game.Actor
{
    public class EnemyDrone : Enemy
    {
        /// <summary>
        /// Pattern loops through the absolute path built from PathNodes, Lane drives straight along
        /// X and despawns off screen, and FreeRange hands control to the base Enemy states.
        /// </summary>
        public enum MovementType
        {
            Pattern,
            Lane,
            FreeRange
        }

        /// <summary>
        /// These values are cast to byte and passed to _fsm.ChangeState in the same way as the base
        /// States values; the explicit 32 makes MoveLane 33 and SwitchToAlert 34.
        /// </summary>
        public enum DroneState
        {
            MovePattern = 32, 
            MoveLane,
            SwitchToAlert
        }
        
        protected const string CATEGORY_DRONE = "Drone";
        protected const string CATEGORY_DRONE_INSTANCE = "Drone Instance";
        
        private readonly AnimationID _idleAlertAnim = new("Idlealert");
        private readonly AnimationID _walkAlertAnim = new("Walkalert");

        /// <summary>
        /// A second animator used only for the ring; Tick moves it to the current ring offset every
        /// frame, and Render draws it just after the drone.
        /// </summary>
        private readonly Animator2d _detectionRingAnimator = new();
        private readonly AnimationID _ringDocileAnim = new("Groundsearching");
        private readonly AnimationID _ringAlertAnim = new("Groundlocked");

        /// <summary>
        /// Group members this drone has spawned that are still in play; Tick resets and drops any
        /// that have gone inactive.
        /// </summary>
        protected List<GameObject2d> _activeSpawns = new();
        /// <summary>
        /// Filled only when SpawnAllOnce is set, so each member is spawned at most once until the
        /// next Reset.
        /// </summary>
        private HashSet<Guid> _spawnedGuids = new HashSet<Guid>();

        /// <summary>
        /// Drives the alert animation names, the alert speed factor and the spawn timers in Tick.
        /// </summary>
        private bool _isAlert;

        /// <summary>
        /// In StateWaitToTurn this is true while the ring slides back toward the drone and false
        /// while it slides out again after the flip.
        /// </summary>
        private bool _changeDirections;

        private bool _renderDetectionRing;
        /// <summary>
        /// Ring transparency; it fades only during a turn and is otherwise 1.
        /// </summary>
        private float _detectionRingAlpha;
        /// <summary>
        /// Current on-screen ring distance; it equals DetectionRingOffset except while
        /// StateWaitToTurn animates it.
        /// </summary>
        private float _detectionRingOffset;

        /// <summary>
        /// Index into _path of the node being approached; NextPathNode wraps it back to 0.
        /// </summary>
        private int _currentPathNode;

        /// <summary>
        /// Runtime mode. It starts from MoveType, becomes FreeRange when the path is too short or
        /// while alert, and returns to MoveType when alert ends.
        /// </summary>
        private MovementType _moveType;
        /// <summary>
        /// World positions of the pattern nodes, built in StateSetup from the position at that
        /// moment plus each PathNodes offset, so later movement does not shift them.
        /// </summary>
        private List<Vector2> _path;

        /// <summary>
        /// Group size read at Reset; one spawn cycle ends when _currentGroupSpawnCount reaches it.
        /// </summary>
        private int _spawnGroupMemberCount;
        private int _currentGroupSpawnCount;
        /// <summary>
        /// Both timers count down only while alert: the cooldown must drop below zero before the
        /// member timer runs, and the member timer must drop below zero before DoSpawn fires.
        /// </summary>
        private float _spawnGroupMemberTimer;
        private float _spawnGroupCooldownTimer;
        
        /// <summary>
        /// Half-width of the detection band along X, centred DetectionRingOffset ahead; with the
        /// defaults 50 and 80, a player 30 to 130 units ahead counts.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_DRONE)]
        public float DetectionRingWidthRange { get; set; } = 50;

        /// <summary>
        /// Half-depth on Y: with the default 20, a player counts only within 20 units above or
        /// below the drone's Y.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_DRONE)]
        public float DetectionRingDepthRange { get; set; } = 20;

        /// <summary>
        /// Serves both as the resting ring distance and as the centre of the detection band in
        /// IsIntersectingWithDetectionRing.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_DRONE)]
        [Description("The offset of the spotlight relative to the drone.")]
        public float DetectionRingOffset { get; set; } = 80;

        [GameObjectAttributes]
        [Category(CATEGORY_DRONE)]
        [Description("The factor at which the Drone moves relative to Walk Speed, when alert.")]
        public float AlertMoveSpeedFactor { get; set; } = 2f;

        [GameObjectAttributes(GameObjectAttributes.PropertyScope.Instance)]
        [Category(CATEGORY_DRONE_INSTANCE)]
        [Description("How the Drone moves.\n" +
            "- Pattern: Moves between two position (spawn position + Coordinates) in loop at walk speed.\n" +
            "- Lane: \"Motorcycle-like\" movement. Reuses the Swarmer behavior.\n" +
            "- Free Range: Moves based on the combat circle.")]
        public MovementType MoveType { get; set; } = MovementType.Pattern;
            
        /// <summary>
        /// Each offset is added to Position2D as a whole vector, in StateSetup and in RenderEditor.
        /// With fewer than two entries, Reset and StateMovePattern switch the drone to FreeRange.
        /// </summary>
        [GameObjectAttributes(GameObjectAttributes.PropertyScope.Instance)]
        [Category(CATEGORY_DRONE_INSTANCE)]
        [Description("The path of the Drone relative to the Drone on X. REQUIRES AT LEAST 2 POSITIONS.")]
        [ConditionalProperty("Paris.Game.Actor.EnemyDrone.StaticIsPatternMovementType", false, "PathNodes")]
        public List<PropertyVector2> PathNodes { get; set; } = new();

        /// <summary>
        /// When set, the pattern movement never flips facing or enters the Turn state, and false is
        /// passed as MoveInDirection's last argument.
        /// </summary>
        [GameObjectAttributes(GameObjectAttributes.PropertyScope.Instance)]
        [Category(CATEGORY_DRONE_INSTANCE)]
        [Description("Locks the facing direction while in the Pattern behavior.")]
        [ConditionalProperty("Paris.Game.Actor.EnemyDrone.StaticIsPatternMovementType", false, "LockFacingDirection")]
        public bool LockFacingDirection { get; set; }
        
        /// <summary>
        /// Played when entering SwitchToAlert; Init binds it to the main Animator.
        /// </summary>
        [GameObjectAttributes]
        [Category("Animation")]
        public AnimationID SwitchToAlertAnim { get; set; } = new();

        [GameObjectAttributes(GameObjectAttributes.PropertyScope.Instance)]
        [Category(CATEGORY_DRONE_INSTANCE)]
        [Description("Group to pool from for spawns.")]
        public GroupID SpawnGroup { get; set; } = new();

        /// <summary>
        /// Re-rolled after every DoSpawn call, even when no actor was available to spawn.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_DRONE)]
        [Description("Delay in between spawns.")]
        public Range DelayBetweenSpawns { get; set; } = new(1, 2);
        
        /// <summary>
        /// Rolled in ProcessMessage once a full group has been spawned; spawning then pauses until
        /// it runs out.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_DRONE)]
        [Description("Cooldown before spawning the group again.")]
        [ConditionalProperty("Paris.Game.Actor.EnemyDrone.StaticIsSpawnAllOnce", true, "SpawnGroupInterval")]
        public Range SpawnGroupInterval { get; set; } = new(7, 10);

        [GameObjectAttributes]
        [Category(CATEGORY_DRONE)]
        [Description("Only spawn actors once.")]
        public bool SpawnAllOnce { get; set; } = false;

        /// <summary>
        /// While alert, idle, walk and run all use the alert animations, and running reuses the
        /// walk-alert animation.
        /// </summary>
        public override string IdleAnimName => _isAlert ? _idleAlertAnim.ID : base.IdleAnimName;
        protected override string WalkAnimName => _isAlert ? _walkAlertAnim.ID : base.WalkAnimName;
        protected override string RunAnimName => _isAlert ? _walkAlertAnim.ID : base.RunAnimName;
        /// <summary>
        /// Turning reuses the idle animation; NextPathNode skips the turn when this name is empty.
        /// </summary>
        protected string TurnAnimName => IdleAnimName;

        /// <summary>
        /// For example, a base factor of 1 and the default AlertMoveSpeedFactor of 2 give 2 while
        /// alert.
        /// </summary>
        public override float CurrentMovementSpeedFactor => _isAlert ? base.CurrentMovementSpeedFactor * AlertMoveSpeedFactor : base.CurrentMovementSpeedFactor;
        
        protected override bool ShouldRenderArmoredHP => false;
        
        /// <summary>
        /// Named by string in ConditionalProperty attributes; a null or non-drone object yields
        /// false.
        /// </summary>
        public static bool StaticIsPatternMovementType(object o) => (o as EnemyDrone)?.MoveType == MovementType.Pattern;
        public static bool StaticIsLaneMovementType(object o) => (o as EnemyDrone)?.MoveType == MovementType.Lane;
        public static bool StaticIsFreeRangeMovementType(object o) => (o as EnemyDrone)?.MoveType == MovementType.FreeRange;
        public static bool StaticIsSpawnAllOnce(object o) => (o as EnemyDrone)?.SpawnAllOnce ?? false;
        
        /// <summary>
        /// Points the ring animator at its own animation set and starts it in the docile look, with
        /// the offset at rest and fully opaque.
        /// </summary>
        public override void Init()
        {
            base.Init();

            SwitchToAlertAnim.Source = Animator;
            _detectionRingAnimator.AnimationSetPath = "Animations\\HUD\\Warning\\Warning";
            _detectionRingAnimator.Init();
            _ringDocileAnim.Source = _detectionRingAnimator;
            _ringAlertAnim.Source = _detectionRingAnimator;
            _detectionRingAnimator.Play(_ringDocileAnim.ID, false, 1, "");
            _detectionRingOffset = DetectionRingOffset;
            _detectionRingAlpha = 1f;
        }

        /// <summary>
        /// Clears spawn tracking, reads the group size, and deactivates the group members through
        /// SetupSpawns before resetting alert, path index and ring state.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            
            _activeSpawns.Clear();
            _spawnedGuids.Clear();
            _spawnGroupMemberTimer = 0;
            _spawnGroupCooldownTimer = 0;
            _currentGroupSpawnCount = 0;
            // A missing group or missing members give a size of 0.
            _spawnGroupMemberCount = SpawnGroup?.GetGroup()?.Members.Count ?? 0;
            SetupSpawns();

            _isAlert = false;
            _currentPathNode = 0;
            _moveType = MoveType;
            _detectionRingOffset = DetectionRingOffset;
            _detectionRingAlpha = 1f;
            _changeDirections = false;
            _renderDetectionRing = false;

            // A Pattern drone without at least two nodes has nothing to patrol, so it is switched
            // to FreeRange.
            if (_moveType == MovementType.Pattern)
            {
                if (PathNodes == null || PathNodes.Count < 2)
                {
                    _moveType = MovementType.FreeRange;
                }
            }
        }
        
        public override void Uninit()
        {
            base.Uninit();

            _path = null;
            _activeSpawns.Clear();
            _spawnedGuids.Clear();
        }
        
        /// <summary>
        /// Registers the three drone-specific states after the base Enemy states.
        /// </summary>
        protected override void AddStates()
        {
            base.AddStates();

            _fsm.AddState(new FSMState(StateMovePattern));
            _fsm.AddState(new FSMState(StateMoveLane));
            _fsm.AddState(new FSMState(StateSwitchToAlert));
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            // The loop walks backward because RemoveAt shifts later entries.
            for(int i = _activeSpawns.Count - 1; i >= 0; i--)
            {
                if(!_activeSpawns[i].Active)
                {
                    // A spawn that went inactive is reset and then forced back to inactive, so
                    // GetActorToSpawn can offer it again as a candidate.
                    _activeSpawns[i].Reset();
                    _activeSpawns[i].PostReset();
                    _activeSpawns[i].Active = false;
                    _activeSpawns.RemoveAt(i);
                }
            }
            
            // The timers only count down while alert. Entering SwitchToAlert calls DoSpawn at
            // once, which sets the member timer for the next spawn.
            if (_isAlert)
            {
                _spawnGroupCooldownTimer -= deltaTime;
                if (_spawnGroupCooldownTimer < 0f)
                {
                    _spawnGroupMemberTimer -= deltaTime;
                    if (_spawnGroupMemberTimer < 0f)
                    {
                        DoSpawn();
                    }   
                }
            }

            // HorizontalValue is compared with Math.Sign elsewhere, so it acts as the facing sign.
            // At X 100 facing left with an offset of 80, the ring sits at X 20.
            Vector3 ringPosition = new Vector3(Position.X + _detectionRingOffset * HorizontalValue, Position.Y, 0);
            _detectionRingAnimator.SetPosition(ringPosition);
            _detectionRingAnimator.Tick(deltaTime);
        }

        public override void Render()
        {
            base.Render();

            if(_renderDetectionRing)
            {
                float renderPriority = GetRenderPriority();
                _detectionRingAnimator.AnimColor = new Color(1, 1, 1, _detectionRingAlpha);
                // The small priority bump draws the ring relative to the drone's own render
                // priority.
                _detectionRingAnimator.Render(renderPriority + 0.002f);   
            }
        }
        
        /// <summary>
        /// While alert the mode is forced to FreeRange. When alert ends, the configured MoveType is
        /// restored rather than any fallback chosen in Reset; StateMovePattern's Enter check
        /// catches a too-short path again.
        /// </summary>
        private void SetAlerted(bool alert)
        {
            _moveType = alert ? MovementType.FreeRange : MoveType;
            _isAlert = alert;

            _detectionRingAlpha = 1;
            _detectionRingAnimator.Play(_isAlert ? _ringAlertAnim.ID : _ringDocileAnim.ID, false, 1f);

            // Only the authority relays the new state, encoded as 1 for alert and 0 for docile.
            if (HasAuthority)
            {
                SendMessage(this, (int) CommonMessages.DroneAlert, new IntNetworkMessageExtraInfo(alert ? 1 : 0));
            }
            
            if (_isAlert)
            {
                SendMessageAll((int) CommonMessages.PlayWarningSFX);
                // Going alert always passes through SwitchToAlert, which spawns and attacks; going
                // docile re-enters the mode state.
                _fsm.ChangeState((byte) DroneState.SwitchToAlert);
            }
            else
            {
                GoToModeState();
            }
        }

        /// <summary>
        /// A player counts only when all three tests pass. They must be on the side the drone
        /// faces, since a player at exactly the drone's X gets sign 0 and is skipped. They must be
        /// within yRange on Y. Their X distance must lie within DetectionRingOffset ± xRange. The
        /// test uses the resting offset, not the animated _detectionRingOffset.
        /// </summary>
        private bool IsIntersectingWithDetectionRing(float xRange, float yRange)
        {
            foreach(var players in Scene.Players.Values)
            {
                foreach(Player player in players)
                {
                    if(player.Active)
                    {
                        float xDistance = player.Position.X - Position.X;

                        if(Math.Sign(xDistance) != HorizontalValue)
                        {
                            continue;
                        }
                        
                        if(player.Position.Y < Position.Y - yRange || 
                           player.Position.Y > Position.Y + yRange)
                        {
                            continue;
                        }

                        float xDist = Math.Abs(xDistance);
                        float xMin = DetectionRingOffset - xRange;
                        float xMax = DetectionRingOffset + xRange;
                        
                        if(xDist < xMin || xDist > xMax)
                        {
                            continue;
                        }

                        return true;
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// With three nodes the index runs 0, 1, 2, 0.
        /// </summary>
        private void NextPathNode()
        {
            _currentPathNode++;
           
            if (_currentPathNode >= _path.Count)
            {
                _currentPathNode = 0;
            }

            if (string.IsNullOrEmpty(TurnAnimName))
            {
                return;
            }

            if (!LockFacingDirection)
            {
                // Flipped means the next node is not to the right. The Turn state is entered only
                // when that differs from the current facing.
                bool flipped = !(_path[_currentPathNode].X > Position.X);
                if (HorizontalFlipped != flipped)
                {
                    _fsm.ChangeState((byte) States.Turn);   
                }
            }
        }

        public override Vector3 GetProjectileSpawnDirection(ProjectileSpawnInfo projectileSpawnInfo)
        {
            // Projectiles get no direction; GetProjectileSpawnPosition places them at the ring's
            // current spot.
            return new Vector3(0, 0, 0); 
        }

        public override Vector3 GetProjectileSpawnPosition(ProjectileSpawnInfo projectileSpawnInfo)
        {
            return new Vector3(Position.X + _detectionRingOffset * HorizontalValue, Position.Y, 0); 
        }
        
        /// <summary>
        /// Left empty, so the base seeking turn check does nothing for drones.
        /// </summary>
        public override void CheckSeekingTurn()
        {
            
        }

        /// <summary>
        /// FreeRange goes to the base Seeking state, which StateSeeking forwards to the base
        /// behaviour because _moveType is FreeRange.
        /// </summary>
        private void GoToModeState()
        {
            switch (_moveType)
            {
                case MovementType.Pattern:
                    _fsm.ChangeState((byte) DroneState.MovePattern);
                    return;
                case MovementType.Lane:
                    _fsm.ChangeState((byte) DroneState.MoveLane);
                    return;
                case MovementType.FreeRange:
                    _fsm.ChangeState((byte) States.Seeking);
                    return;
            }
        }
        
        private void SetupSpawns()
        {
            // Outside the editor, every group member found in the scene is deactivated and sent
            // GameObjectGroupSetup, so members stay hidden until this drone spawns them.
            if (!ContextManager.Singleton.EditorMode)
            {
                GameObjectGroup group = SpawnGroup.GetGroup();
                if (group != null)
                {
                    Scene2d scene = Scene2d.Active;
                    foreach (KeyValuePair<Guid, GameObjectGroup.GroupMembership> member in group.Members)
                    {
                        GameObjectData refData = scene.GetGameObjectDataByID(member.Key);
                        if (refData != null)
                        {
                            refData.GameObject.Active = false;

                            MessageSystem.Singleton.SendMessageTo(this, refData.GameObject, (int) CommonMessages.GameObjectGroupSetup, null, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the authority chooses an actor and sends the Spawn message; ProcessMessage does the
        /// activation and counting. The member timer is reset on every copy.
        /// </summary>
        protected virtual void DoSpawn()
        {
            if (HasAuthority)
            {
                GameObject2d actor = GetActorToSpawn();
                if (actor != null)
                {
                    SendMessage(this, (int) CommonMessages.Spawn, new GameObjectNetworkMessageExtraInfo(actor));

                   BeatEmUpCamera cam = Scene2d.Active.CurrentCamera as BeatEmUpCamera;
                   // The spawned actor is added to the current camera block's wave when the camera
                   // is a BeatEmUpCamera that has one.
                   cam?.CameraBlock?.AddToWave(actor);
                }
            }

            _spawnGroupMemberTimer = DelayBetweenSpawns.GetRandomFloat();
        }

        /// <summary>
        /// Candidates are members present in the scene that are inactive and, with SpawnAllOnce,
        /// not spawned before. One is chosen at random by index in 0 to Count - 1, and null is
        /// returned when none qualify.
        /// </summary>
        private GameObject2d GetActorToSpawn()
        {
            GameObjectGroup group = SpawnGroup.GetGroup();
            if (group != null)
            {
                Scene2d scene = Scene2d.Active;
                List<GameObject2d> validSpawns = new List<GameObject2d>();
                foreach(KeyValuePair<Guid, GameObjectGroup.GroupMembership> member in group.Members)
                {
                    if(!SpawnAllOnce || !_spawnedGuids.Contains(member.Key))
                    {
                        GameObjectData refData = scene.GetGameObjectDataByID(member.Key);
                        if(refData != null)
                        {
                            if(!refData.GameObject.Active)
                            {
                                validSpawns.Add(refData.GameObject);
                            }
                        }
                    }
                }

                if(validSpawns.Count > 0)
                {
                    return validSpawns[ParisMath.GetRandom(0, validSpawns.Count - 1)];
                }
            }

            return null;
        }
        
        #region Networking
        /// <summary>
        /// The field order here must match ReadPacketInternal exactly. Both lists are prefixed with
        /// their int count. The member count and the timers are not sent.
        /// </summary>
        protected override void WritePacketInternal(BinaryWriter packetWriter, bool forGameSync)
        {
            if (forGameSync)
            {
                packetWriter.Write((byte) _moveType);
                packetWriter.Write(_isAlert);
                packetWriter.Write(_renderDetectionRing);
                packetWriter.Write(_currentGroupSpawnCount);
                
                packetWriter.Write(_spawnedGuids.Count);
                foreach (Guid guid in _spawnedGuids)
                {
                    NetworkHelper.Write(packetWriter, guid);
                }
                
                packetWriter.Write(_activeSpawns.Count);
                foreach (GameObject2d gameObject in _activeSpawns)
                {
                    NetworkHelper.WriteGORef(packetWriter, gameObject);
                }
            }
            
            base.WritePacketInternal(packetWriter, forGameSync);
        }

        /// <summary>
        /// Both lists are cleared before refilling, and the ring animation is replayed so its look
        /// matches the received alert flag.
        /// </summary>
        protected override void ReadPacketInternal(BinaryReader packetReader, bool forGameSync)
        {
            if (forGameSync)
            {
                _moveType = (MovementType) packetReader.ReadByte();
                _isAlert = packetReader.ReadBoolean();
                _renderDetectionRing = packetReader.ReadBoolean();
                _currentGroupSpawnCount = packetReader.ReadInt32();
                
                int spawnedGuidsCount = packetReader.ReadInt32();
                _spawnedGuids.Clear();
                for (int i = 0; i < spawnedGuidsCount; i++)
                {
                    _spawnedGuids.Add(NetworkHelper.ReadGuid(packetReader));
                }
                
                int activeSpawnsCount = packetReader.ReadInt32();
                _activeSpawns.Clear();
                for (int i = 0; i < activeSpawnsCount; i++)
                {
                    _activeSpawns.Add(NetworkHelper.ReadGORef(packetReader));
                }
                
                _detectionRingAnimator.Play(_isAlert ? _ringAlertAnim.ID : _ringDocileAnim.ID, false, 1f);
            }
            
            base.ReadPacketInternal(packetReader, forGameSync);
        }

        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            switch ((CommonMessages) messageType)
            {
                // Applied only when RemoteRole is Authority; the value 1 means alert.
                case CommonMessages.DroneAlert:
                    if (RemoteRole == NetworkRole.Authority)
                    {
                        bool alert = ((IntNetworkMessageExtraInfo) param).Value == 1;
                        SetAlerted(alert);
                    }

                    break;
                case CommonMessages.Spawn:
                    GameObject2d spawn = ((GameObjectNetworkMessageExtraInfo) param).GameObject;
                    // Every copy records the spawn, activates it and sends PreSpawnSetup, so spawn
                    // tracking matches on all peers that handle the message.
                    _activeSpawns.Add(spawn);
                    if (SpawnAllOnce)
                    {
                        _spawnedGuids.Add(spawn.Id);
                    }

                    spawn.Active = true;
                    MessageSystem.Singleton.SendMessageTo(this, spawn, (int) CommonMessages.PreSpawnSetup);
                    
                    // With a group of 3, the third Spawn resets the count to 0 and rolls a
                    // cooldown from SpawnGroupInterval, 7 to 10 by default.
                    if (++_currentGroupSpawnCount >= _spawnGroupMemberCount)
                    {
                        _currentGroupSpawnCount = 0;
                        _spawnGroupCooldownTimer = SpawnGroupInterval.GetRandomFloat();
                    }
                    break;
            }
        }
        #endregion
        
        #region States

        /// <summary>
        /// Stands in for the base Pending, Roaming, Seeking and Idle states when not FreeRange.
        /// Enter builds the pattern path once if none is usable, and the next Tick jumps to the
        /// mode state.
        /// </summary>
        protected void StateSetup(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                {
                    if (_moveType == MovementType.Pattern &&
                        (_path == null || _path.Count < 2))
                    {
                        _path = new List<Vector2>();
                        for (int i = 0; i < PathNodes.Count; i++)
                        {
                            // The path is anchored at the position at this moment.
                            _path.Add(Position2D + PathNodes[i].Vector);
                        }
                    }
                    break;
                }

                case StateStep.Tick:
                    GoToModeState();
                    break;
            }
        }
        
        protected void StateMovePattern(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                {
                    // This fallback also catches a Pattern mode restored by SetAlerted(false) on a
                    // drone with too few nodes.
                    if (_path == null || _path.Count < 2)
                    {
                        _moveType = MovementType.FreeRange;
                        GoToModeState();
                        break;
                    }
                    
                    _renderDetectionRing = true;
                    Animator.Play(WalkAnimName, false, 1);
                    break;
                }

                case StateStep.Tick:
                {
                    if (Animator.CurrentAnimation.Name != WalkAnimName)
                    {
                        Animator.Play(WalkAnimName, false, 1f);
                    }
                
                    if (!LockFacingDirection)
                    {
                        // Facing follows the target node each tick unless LockFacingDirection is
                        // set.
                        HorizontalFlipped = !(_path[_currentPathNode].X > Position.X);
                    }

                    Vector2 diff = _path[_currentPathNode] - Position2D;
                    MoveInDirection(Vector2.Normalize(diff), WalkSpeed * CurrentMovementSpeedFactor, WalkAcceleration * CurrentMovementSpeedFactor , !LockFacingDirection);

                    // The drone moves to the next node when it is within 20 units of the current
                    // one, or when playfield or camera collision blocks it, so an unreachable node
                    // cannot stall it.
                    if (Vector2.Distance(Position2D, _path[_currentPathNode]) <= 20 ||
                        BodyComponent.HasCollidedWithPlayfieldOnX ||
                        BodyComponent.HasCollidedWithPlayfieldOnY ||
                        BodyComponent.CameraCollision.X != 0)
                    {
                        NextPathNode();
                    }

                    bool playerInDetection =
                        IsIntersectingWithDetectionRing(DetectionRingWidthRange, DetectionRingDepthRange);
                    // Alert switches on and off with presence; SetAlerted(true) leaves this state
                    // for SwitchToAlert.
                    if (!_isAlert && playerInDetection)
                    {
                        SetAlerted(true);
                    }
                    else if (_isAlert && !playerInDetection)
                    {
                        SetAlerted(false);
                    }
                    break;
                }

                case StateStep.Exit:
                {
                    _renderDetectionRing = false;
                    break;
                }
            }
        }

        protected void StateMoveLane(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                {
                    // The Height collision flag is removed while driving the lane and put back on
                    // Exit.
                    BodyComponent.CollisionMask &= ~CollisionFlag.Height;

                    PlayAnimation(WalkAnimName, false);

                    // Off screen, the drone first shows a one-second attack warning on the side it
                    // will come from. On screen, it starts moving at once.
                    if (!IsVisibleOnScreen)
                    {
                        if (Position.X > Scene2d.Active.CurrentCamera.CenterPos.X)
                        {
                            PlayAttackWarning(Direction.Right);
                        }
                        else
                        {
                            PlayAttackWarning(Direction.Left);
                        }
                        _localTimer = 1f;
                    }
                    else
                    {
                        _localTimer = 0f;
                        StartMovingInLane();
                    }

                    break;
                }

                case StateStep.Tick:
                {
                    // While the warning runs, nothing else is checked; the lane move starts when
                    // the timer expires and a warning exists.
                    if (!IsVisibleOnScreen && _localTimer > 0)
                    {
                        TickAttackWarning(deltaTime);
                        _localTimer -= deltaTime;
                        if (_localTimer <= 0 && _warning != null)
                        {
                            StopAttackWarning();
                            StartMovingInLane();
                        }
                        break;
                    }
                    
                    if(HasAuthority)
                    {
                        if(IsVisibleOnScreen)
                        {
                            // In a lane, detection can only switch alert on; nothing here switches
                            // it off.
                            bool playerInDetection =
                                IsIntersectingWithDetectionRing(DetectionRingWidthRange, DetectionRingDepthRange);
                            if (!_isAlert && playerInDetection)
                            {
                                SetAlerted(true);
                            }
                        }
                        else
                        {
                            // The drone despawns once it has left the camera in its direction of
                            // travel. For example, when moving left it despawns as soon as X
                            // passes the camera's left edge.
                            if ((
                                    HorizontalValue < 0 &&
                                    Position.X < Scene.CurrentCamera.Position.X
                                ) ||
                                (
                                    HorizontalValue >= 0 &&
                                    Position.X > Scene.CurrentCamera.Position.X + Scene.CurrentCamera.Size.X
                                ))
                            {
                                Despawn();
                            }
                        }
                    }
                    break;
                }

                case StateStep.Exit:
                {
                    BodyComponent.CollisionMask |= CollisionFlag.Height;
                    break;
                }
                
                case StateStep.Pausing:
                case StateStep.Resuming:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// A single MoveInDirection call at plain walk speed, without the speed factor. The ring is
        /// reset to its docile animation.
        /// </summary>
        private void StartMovingInLane()
        {
            _renderDetectionRing = true;
            _detectionRingAnimator.Play(_ringDocileAnim.ID, false, 1);
            MoveInDirection(Vector2.UnitX * HorizontalValue, WalkSpeed, WalkAcceleration, true);
        }

        /// <summary>
        /// The ring slides toward the drone at 200 units per second, the drone flips at offset 0,
        /// and the ring slides back out. The state returns to the mode state once the ring is at
        /// rest and the turn animation has finished.
        /// </summary>
        protected override void StateWaitToTurn(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                {
                    _renderDetectionRing = true;
                    _changeDirections = true;
                    
                    Animator.Play(TurnAnimName, false, 1);
                    BodyComponent.Displacement.ResetSpeed();
                    break;
                }

                case StateStep.Tick:
                {
                    // Alpha fades over the 60 units nearest the drone. With a rest offset of 80,
                    // an offset of 50 gives (50 - 20) / 60 = 0.5, and 20 or less gives 0.
                    _detectionRingAlpha = (_detectionRingOffset - (DetectionRingOffset - 60)) / 60;
                    _detectionRingAlpha = ParisMath.Clamp(_detectionRingAlpha, 0, 1);
                    
                    if (_changeDirections)
                    {
                        _detectionRingOffset -= deltaTime * 200;
                        if (_detectionRingOffset <= 0)
                        {
                            _detectionRingOffset = 0;
                            _changeDirections = false;
                            HorizontalFlipped = !HorizontalFlipped;
                        }
                    }
                    else
                    {
                        _detectionRingOffset += deltaTime * 200;
                        if (_detectionRingOffset >= DetectionRingOffset)
                        {
                            _detectionRingOffset = DetectionRingOffset;
                        }

                        // Exact equality holds because the offset is clamped to
                        // DetectionRingOffset just above.
                        if (_detectionRingOffset == DetectionRingOffset && Animator.Finished)
                        {
                            GoToModeState();
                        }
                    }
                    break;
                }

                case StateStep.Exit:
                {
                    _renderDetectionRing = false;
                    _changeDirections = false;
                    _detectionRingOffset = DetectionRingOffset;
                    _detectionRingAlpha = 1;
                    break;
                }
            }
        }

        /// <summary>
        /// This and the next three overrides keep the base behaviour for FreeRange and otherwise
        /// route through StateSetup.
        /// </summary>
        protected override void StatePending(StateStep stateStep, float deltaTime)
        {
            if (_moveType == MovementType.FreeRange)
            {
                base.StatePending(stateStep, deltaTime);
            }
            else
            {
                StateSetup(stateStep, deltaTime);
            }
        }

        protected override void StateRoaming(StateStep stateStep, float deltaTime)
        {
            if (_moveType == MovementType.FreeRange)
            {
                base.StateRoaming(stateStep, deltaTime);
            }
            else
            {
                StateSetup(stateStep, deltaTime);
            }
        }

        protected override void StateSeeking(StateStep stateStep, float deltaTime)
        {
            if (_moveType == MovementType.FreeRange)
            {
                base.StateSeeking(stateStep, deltaTime);
            }
            else
            {
                StateSetup(stateStep, deltaTime);
            }
        }
        
        protected override void StateIdle(StateStep stateStep, float deltaTime)
        {
            if (_moveType == MovementType.FreeRange)
            {
                base.StateIdle(stateStep, deltaTime);
            }
            else
            {
                StateSetup(stateStep, deltaTime);
            }
        }

        /// <summary>
        /// While waiting for the camera block, the drone cannot collide or be hurt and shows its
        /// docile ring. Enter also runs StateSetup's Enter, so a Pattern path is built here.
        /// </summary>
        protected override void StateSpawnWaitingCamBlock(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                {
                    BodyComponent.Enabled = false;
                    CanBeHurt = false;
                    _renderDetectionRing = true;
                    _detectionRingAlpha = 1;
                    _isAlert = false;
                    
                    PlayAnimation(WalkAnimName, false);
                    StateSetup(stateStep, deltaTime);
                    break;
                }

                case StateStep.Tick:
                {
                    if (IsVisibleOnScreen)
                    {
                        if (Animator.Finished && Animator.CurrentAnimationName != WalkAnimName)
                        {
                            Animator.Play(WalkAnimName, false, 1f);
                        }
                        
                        // On screen, the Tick of StateMovePattern runs inside this state, so the
                        // drone patrols and can turn alert before the block starts.
                        if (_moveType == MovementType.Pattern)
                        {
                            StateMovePattern(stateStep, deltaTime);
                        }
                    }
                    break;
                }
                
                case StateStep.Exit:
                {
                    BodyComponent.Enabled = true;
                    CanBeHurt = true;
                    break;
                }
            }
        }
        
        protected override void StateAttackMelee(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                {
                    // Movement stops before the base melee attack begins.
                    BodyComponent.Displacement.ResetSpeed();
                    break;
                }
            }
            base.StateAttackMelee(stateStep, deltaTime);
        }

        /// <summary>
        /// Stops, plays the switch animation and spawns the first actor at once; when the animation
        /// finishes, the first melee attack starts.
        /// </summary>
        private void StateSwitchToAlert(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                {
                    BodyComponent.Displacement.ResetSpeed();
                    PlayAnimation(SwitchToAlertAnim.ID, false);
                    DoSpawn();
                    break;
                }

                case StateStep.Tick:
                {
                    if (Animator.Finished)
                    {
                        StartEnemyAttack(MeleeAttacks[0]);
                    }
                    break;
                }
                
                case StateStep.Exit:
                {
                    _renderDetectionRing = false;
                    break;
                }
            }
        }

        #endregion
        
        public override void RenderEditor()
        {
            base.RenderEditor();

            // The move type label always appears; when selected and in Pattern mode, a polyline
            // from the drone through each node is drawn, with a small square at each node.
            Rectangle selectionZone = GetSelectionZone();
            Vector2 pos = new Vector2(Position2D.X, Position2D.Y - selectionZone.Height / 2);
            int fontID = Renderer.Singleton.DebugFontID;
            Renderer.Singleton.DrawTextAligned(fontID, pos, $"MOVE TYPE: {MoveType}",
                Selected ? Color.Yellow : Color.Cyan,
                Color.Black, Renderer.Alignment.CenterBase, int.MaxValue, 0);

            if (Selected)
            {
                if (MoveType == MovementType.Pattern)
                {
                    for (int i = 0; i < PathNodes.Count; i++)
                    {
                        Vector2 pointA = i > 0 ? PathNodes[i - 1].Vector + Position2D : Position2D;
                        Vector2 pointB = PathNodes[i].Vector + Position2D;
                        Renderer.Singleton.DrawLine(pointA, pointB, Color.Yellow, 0);

                        float x = pointB.X - 3.5f;
                        float y = pointB.Y - 3.5f;
                        Renderer.Singleton.DrawRectangle(new Rectangle((int) x, (int) y, 6, 6), Color.Orange,
                            GetRenderPriority(), true);
                    }
                }
            }
        }
        
        public override void RenderDebug()
        {
            base.RenderDebug();

            if(_renderDetectionRing)
            {
                // Draws the detection band as a rectangle of twice the width and depth ranges,
                // centred on the ring animator; while not turning, that matches the band tested in
                // IsIntersectingWithDetectionRing.
                Rectangle detectionRingRect = new Rectangle((int) (_detectionRingAnimator.Position2D.X - DetectionRingWidthRange), (int) (_detectionRingAnimator.Position2D.Y - DetectionRingDepthRange), (int) (DetectionRingWidthRange * 2), (int) (DetectionRingDepthRange * 2));
                Renderer.Singleton.DrawRectangle(detectionRingRect, Color.DarkOrange, 0, false);
            }
        }
    }
}
