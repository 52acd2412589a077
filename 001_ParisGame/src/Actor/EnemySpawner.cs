/*
 * An enemy actor that cannot be grabbed or hurt and whose job is to put another pooled enemy into
 * play. Its state machine moves from Idle into SpawnEnemy, which waits on the ground for
 * SpawnDelay seconds and then plays SpawnAnim. It then moves to PostSpawning, where the object
 * appears either on an animation "Spawn" message or when the animation finishes. The side with
 * authority broadcasts an ActorSpawned message carrying the new object's id, position and
 * direction, and a peer whose remote role is Server replays the spawn from it. Tick and Despawn
 * keep a spawned spawner hidden, rather than removed, while its spawned object is still tracked.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.Context;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Scene;
using Paris.Engine.Attributes;
using Paris.Game.Camera;
using System.ComponentModel;

namespace Paris.Game.Actor
{
    public class EnemySpawner : Enemy
    {
        /// <summary>
        /// Set only by JustSpawned and cleared by Reset; it makes Despawn hide the spawner instead
        /// of removing it while _spawnedObject is set.
        /// </summary>
        protected bool _isASpawnedActor;
        /// <summary>
        /// The enemy from the last successful SpawnObject call; Tick watches it for going inactive,
        /// and the packet read/write pair syncs it.
        /// </summary>
        private GameObject2d _spawnedObject;
        /// <summary>
        /// Seconds counted only while grounded in SpawnEnemy, then compared with SpawnDelay.
        /// </summary>
        protected float _spawnTimer;
        /// <summary>
        /// Set once PostSpawnAnim starts, so PostSpawning waits for that animation to finish before
        /// despawning.
        /// </summary>
        protected bool _waitToDespawn;

        /// <summary>
        /// Id handed to the pool for the spawned object: picked randomly in Init, and replaced by
        /// the id received in ActorSpawned.
        /// </summary>
        protected Guid _spawnObjectGuid = Guid.Empty;

        protected const string CATEGORY_SPAWNER = "Spawner";

        [ActorPath("Enemy", typeof(Enemy))]
        [GameObjectAttributes]
        [Category(CATEGORY_SPAWNER)]
        [Description("The object to spawn")]
        public string SpawnObjectId { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_SPAWNER)]
        [Description("An optional spawn delay before the spawner starts working, will be in its Idle animation while waiting.")]
        public float SpawnDelay { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_SPAWNER)]
        [Description("The spawn animation, use the 'Spawn' custom message to spawn at a certain frame, otherwise, will spawn at the end of the spawn animation.")]
        public AnimationID SpawnAnim { get; set; } = new AnimationID(string.Empty);

        [GameObjectAttributes]
        [Category(CATEGORY_SPAWNER)]
        [Description("The animation to use after spawning, can leave blank if the object leaves after spawning.")]
        public AnimationID PostSpawnAnim { get; set; } = new AnimationID(string.Empty);

        [GameObjectAttributes]
        [Category(CATEGORY_SPAWNER)]
        [Description("The offset of the spawn action, relative to the spawner.")]
        public Vector3 SpawnOffset { get; set; } = new Vector3(0f, 0f, 32f);

        [GameObjectAttributes]
        [Category(CATEGORY_SPAWNER)]
        [Description("The initial horizontal speed to spawn the object.")]
        public float SpawnHorizontalSpeed { get; set; } = 150f;

        [GameObjectAttributes]
        [Category(CATEGORY_SPAWNER)]
        [Description("The initial vertical speed to spawn the object.")]
        public float SpawnVerticalSpeed { get; set; } = 150f;

        public enum State
        {
            /// <summary>
            /// These values are cast to byte for the state machine, so they must stay within 0 to
            /// 255.
            /// </summary>
            SpawnEnemy = 32,
            PostSpawning,
        }


        public EnemySpawner()
        {
            CanBeGrabbed = false;
            CanGrab = false;
            HasPermanentArmor = true;
            CanBeHurt = false;
        }

        public override void Init()
        {
            base.Init();

            SpawnAnim.Source = Animator;
            PostSpawnAnim.Source = Animator;

            // Outside the editor, a pool of 10 instances of SpawnObjectId is registered so that
            // SpawnObject can draw from it.
            if (!ContextManager.Singleton.EditorMode && !string.IsNullOrEmpty(SpawnObjectId))
            {
                GameObjectPoolManager.Singleton.AddPool(SpawnObjectId, 10);
            }

            // The id is picked even in editor mode, as long as a spawn object is configured.
            if (!string.IsNullOrEmpty(SpawnObjectId))
            {
                _spawnObjectGuid = GetUniqueGuidForSpawn(ParisMath.GetRandomInt());
            }
        }

        public override void Reset()
        {
            base.Reset();
            _isASpawnedActor = false;
            _spawnedObject = null;
            _spawnTimer = 0f;
            _waitToDespawn = false;

            // In game the spawner starts with no animation, no shadow and a disabled body that
            // ignores the X and Y boundaries; StateSpawnEnemy turns the body back on.
            if (!ContextManager.Singleton.EditorMode)
            {
                StopAnimation();
                ToggleShadow(false);
                BodyComponent.Enabled = false;
                BodyComponent.CollideWithBoundaryX = false;
                BodyComponent.CollideWithBoundaryY = false;
            }
        }

        public override void JustSpawned()
        {
            base.JustSpawned();
            _isASpawnedActor = true;
        }

        protected override void AddStates()
        {
            base.AddStates();

            _fsm.AddState(new Paris.Engine.FSM.FSM.State(StateSpawnEnemy));
            _fsm.AddState(new Paris.Engine.FSM.FSM.State(StatePostSpawning));
        }

        protected override void AddMessageLinks()
        {
            base.AddMessageLinks();

            // Subscribing here is what lets ProcessMessage receive the ActorSpawned broadcast sent
            // from SpawnObject.
            LinkMessage((int)GameNetworkMessageType.ActorSpawned);
        }

        public override void AnimationCustomMessageReceived(Animator2d animator, AnimationCustomMessage message)
        {
            base.AnimationCustomMessageReceived(animator, message);

            // Only the side with authority spawns from the animation; other sides get the object
            // through the ActorSpawned message.
            if (message != null && message.Type == CustomMessageTypes.Spawn && HasAuthority)
            {
                SpawnObject(Position + SpawnOffset, HorizontalFlipped);
            }
        }

        public override void AnimationStringMessageReceived(Animator2d animator, string messageName)
        {
            base.AnimationStringMessageReceived(animator, messageName);

            // String-message path uses the same "Spawn" name; its role check matches the
            // custom-message check above.
            if (messageName == "Spawn" && HasAuthority)
            {
                SpawnObject(Position + SpawnOffset, HorizontalFlipped);
            }
        }

        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            if (messageType == (int)GameNetworkMessageType.ActorSpawned)
            {
                var objId = Guid.Empty;
                // The received id is stored before SpawnObject, so the pool creates the object
                // under the same id as on the sender, and a negative direction X means flipped.
                if (RemoteRole == NetworkRole.Server)
                {
                    var actorSpawnedInfo = (ActorSpawnedExtraInfo)param;
                    objId = actorSpawnedInfo.ID;
                    _spawnObjectGuid = objId;
                    SpawnObject(actorSpawnedInfo.Position, actorSpawnedInfo.Direction.X < 0f);

                    // Jumping to PostSpawning with _spawnedObject already set sends that state to
                    // PostSpawnAnim or Despawn instead of spawning a second object at the end of
                    // the animation.
                    if (!_fsm.IsInState((byte)State.PostSpawning))
                    {
                        _fsm.ChangeState((byte)State.PostSpawning);
                    }
                }
            }
        }

        private void SpawnObject(Vector3 pos, bool horizontalFlipped)
        {
            if (string.IsNullOrEmpty(SpawnObjectId))
            {
                return;
            }

            var spawned = (Enemy)GameObjectPoolManager.Singleton.SpawnObject(SpawnObjectId, pos, _spawnObjectGuid);

            if (spawned != null)
            {
                SetupObject(spawned, horizontalFlipped);

                if (HasAuthority)
                {
                    // The direction is UnitX scaled by HorizontalValue; receivers read its sign
                    // back as the flip.
                    SendMessage(this, (int)GameNetworkMessageType.ActorSpawned, new ActorSpawnedExtraInfo(spawned.Id, spawned.Position, Vector3.UnitX * HorizontalValue));
                }

                // With a beat-em-up camera, the object joins the current camera block's wave when
                // a block exists.
                if (Scene2d.Active.CurrentCamera is BeatEmUpCamera beuCamera)
                {
                    beuCamera.CameraBlock?.AddToWave(spawned);
                }

                _spawnedObject = spawned;
            }

            //Stop player from colliding with Spawner.
            BodyComponent.CollisionMask &= ~CollisionFlag.Player;
        }

        /// <summary>
        /// Launches the enemy like a knockdown, moving against its facing. With the default 150 and
        /// a HorizontalValue of 1, Speed is (-150, 0, 150). MaxSpeed X equals that X speed, and
        /// gravity acceleration on Z brings it down. Finally it plays KnockdownAscendingAnim and is
        /// moved out of any walls.
        /// </summary>
        public void SetupObject(Enemy spawnObject, bool horizontalFlipped)
        {
            spawnObject.HorizontalFlipped = horizontalFlipped;
            spawnObject.BodyComponent.CollisionMask |= CollisionFlag.Player;
           
            spawnObject.BodyComponent.Displacement.Speed = new Vector3(SpawnHorizontalSpeed * -spawnObject.HorizontalValue, 0, SpawnVerticalSpeed);
            spawnObject.BodyComponent.Displacement.MaxSpeed = new Vector3(spawnObject.BodyComponent.Displacement.Speed.X, 0, spawnObject.GravityMaxSpeed);

            spawnObject.BodyComponent.Displacement.Acceleration = new Vector3(0, 0, spawnObject.GravityAcceleration);

            spawnObject.PlayAnimation(spawnObject.KnockdownAscendingAnim.ID);

            spawnObject.RepositionOutsideWalls();
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            // The reference is cleared before calling Despawn, so the hide-only branch there no
            // longer applies and the spawner really despawns.
            if (_spawnedObject != null && !_spawnedObject.Active)
            {
                _spawnedObject = null;
                Despawn();
            }
        }

        public override void Despawn()
        {
            // A spawned spawner whose object is still tracked only turns invisible; Tick calls
            // Despawn again once that object goes inactive.
            if (_isASpawnedActor && _spawnedObject != null)
            {
                Visible = false;
                return;
            }

            base.Despawn();
        }

        public override bool ReadPacket(BinaryReader packetReader, bool forGameSync)
        {
            var read = base.ReadPacket(packetReader, forGameSync);

            // Must match WritePacket: the object reference is read right after the base data, in
            // the same order it was written.
            _spawnedObject = NetworkHelper.ReadGORef(packetReader);

            return read;
        }

        public override void WritePacket(BinaryWriter packetWriter, bool forGameSync)
        {
            base.WritePacket(packetWriter, forGameSync);

            NetworkHelper.WriteGORef(packetWriter, _spawnedObject);
        }

        public override void RenderEditor()
        {
            base.RenderEditor();

            var debugFontId = Renderer.Singleton.DebugFontID;
            // The label sits 12 units above the spawner; when selected it is yellow and drawn at
            // priority 0.
            Renderer.Singleton.DrawText(debugFontId, Position2D - Vector2.UnitY * 12f, $"Spawn: {SpawnObjectId}", Selected ? Color.Yellow : Color.Cyan, Color.Black, Color.Transparent, 1f, Selected ? 0f : GetRenderPriority());

        }

        #region States
        protected override void StateIdle(StateStep stateStep, float deltaTime)
        {
            base.StateIdle(stateStep, deltaTime);

            switch(stateStep)
            {
                case StateStep.Entering:
                    PlayAnimation(GetIdleAnim());
                    break;
                case StateStep.Executing:
                    // Idle lasts a single Executing step before handing over to SpawnEnemy.
                    _fsm.ChangeState((byte)State.SpawnEnemy);
                    break;
            }
        }

        protected void StateSpawnEnemy(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Entering:
                    BodyComponent.Enabled = true;
                    BodyComponent.Displacement.Enabled = true;
                    PlayAnimation(GetIdleAnim());
                    break;
                case StateStep.Executing:
                    // The delay counts only while the spawner is on the ground and not above the
                    // playfield height at its position. Speed is reset every such frame so it
                    // stays put.
                    if (IsOnGround && Position.Z <= Scene2d.Active.Playfield.GetHeightAtPos(Position2D).Height)
                    {
                        BodyComponent.Displacement.ResetSpeed();

                        _spawnTimer += deltaTime;

                        // With SpawnDelay 0, the first grounded frame already starts SpawnAnim.
                        if (_spawnTimer >= SpawnDelay)
                        {
                            PlayAnimation(SpawnAnim.ID);
                            _fsm.ChangeState((byte)State.PostSpawning);
                        }
                    }
                    break;
            }
        }

        protected void StatePostSpawning(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Executing:
                    // Once PostSpawnAnim is playing, only this branch runs, so that animation is
                    // started only once.
                    if (_waitToDespawn)
                    {
                        if (Animator.Finished)
                        {
                            Despawn();
                        }
                    }
                    else if (_spawnedObject ==  null)
                    {
                        // If user didnt make a custom message named spawn, spawn at the end of the anim.
                        if (Animator.Finished)
                        {
                            // The spawn and the despawn happen in the same frame when no "Spawn"
                            // message fired during SpawnAnim.
                            SpawnObject(Position + SpawnOffset, HorizontalFlipped);
                            Despawn();
                        }
                    }
                    else
                    {
                        // A valid post-spawn animation delays the despawn until it finishes;
                        // without one, the spawner despawns at once.
                        if (PostSpawnAnim != null && PostSpawnAnim.IsValid)
                        {
                            PlayAnimation(PostSpawnAnim.ID);
                            _waitToDespawn = true;
                        }
                        else
                        {
                            Despawn();
                        }
                    }
                    break;
            }
        }

        #endregion

    }
}
