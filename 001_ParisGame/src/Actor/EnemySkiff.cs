/*
 * Runs an enemy that waits past one edge of the camera, then crosses the view along a single lane.
 * On a timer it plays an attack animation whose events drop pooled enemies, and when knocked down
 * it spawns a falling pilot. Control passes from any ready state, which hides and repositions the
 * skiff, to Move, then to Attack and back to Move, and returns to Roaming (or despawns) once the
 * skiff passes the far edge. Each drop takes an id reserved in Reset and stays counted in a
 * tracking list until it has been inactive for a while. The authority announces every spawn by
 * message so that remote copies replay it, and game sync packets carry the reserved ids and the
 * tracked ids, which DoneGameSync resolves afterwards.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Context;
using Paris.Engine.Damage;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Physic;
using Paris.Engine.Scene;
using Paris.Engine.Types;
using Paris.Engine.Utilities;
using Paris.Engine.Menu;
using Paris.Game.Camera;
using Paris.Game.Combat;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Paris.Engine.FSM;
using Paris.Engine.Messaging;
using Paris.Engine.GameObject;
using Paris.Game.Triggers;
using Paris.Game.Attacks;
using Paris.Game.System.Attacks;

namespace Paris.Game.Actor
{
    public class EnemySkiff : Enemy
    {
        /// <summary>
        /// The enemy states under the name the skiff gives them.
        /// </summary>
        private static class GameObjectState
        {
            /// <summary>
            /// StateMove sends the skiff here after a pass, and because StateRoaming routes into
            /// StateBaseOnReady, this is how a new reposition starts.
            /// </summary>
            public const EnemyState Roaming = EnemyState.Roaming;
        }

        /// <summary>
        /// Wraps one dropped enemy so the skiff can count its live drops, and that count caps
        /// further drops in AnimationCustomMessageReceived and StateMove.
        /// </summary>
        private class EnemyTracking
        {
            public Enemy Target { get; private set; }
            /// <summary>
            /// Seconds the target has been inactive in one unbroken stretch; any tick on which it
            /// is active resets this to zero.
            /// </summary>
            public float TimeInactive { get; private set; }

            public bool ShouldRemove
            {
                get
                {
                    // Strictly more than one second: two inactive ticks of 0.5 s give exactly 1.0
                    // and keep the entry, and a third tick removes it.
                    return TimeInactive > 1.0f;
                }
            }

            public EnemyTracking(Enemy enm)
            {
                this.Target = enm;
            }

            public void Tick(float deltaTime)
            {
                if (this.Target.Active == false)
                {
                    this.TimeInactive += deltaTime;
                }
                else
                {
                    this.TimeInactive = 0.0f;
                }
            }
        }

        /// <summary>
        /// These values are cast to byte when passed to ChangeState and SetState, so each one must
        /// fit in a byte.
        /// </summary>
        public enum EnemySkiffState
        {
            Move = 32,
            Attack,
            KnockOut,
        }

        public enum EDropType
        {
            None,
            OnEvent,
        }

        protected const string CATEGORY_RUSHER = "Enemy Rusher";
        protected const string CATEGORY_DROPPER = "Drop Properties";

        #region PROPERTIES
        /// <summary>
        /// When this is empty, Init creates no pool, Reset builds no id list and SpawnActor returns
        /// at once, so the skiff attacks without dropping anything.
        /// </summary>
        [ActorPath("Enemy", typeof(Enemy))]
        [GameObjectAttributes]
        [Category(CATEGORY_DROPPER)]
        [Description("The actor id of the drop.")]
        public string DropActorId { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_DROPPER)]
        [Description("What kind of drop type this rusher has. None = does not drop anyting. OnEvent = will drop when an animation event occurs.")]
        public EDropType DropType { get; set; } = EDropType.OnEvent;

        /// <summary>
        /// Read only through GetMaxDropCount, which turns any negative value into 10; a value of 0
        /// means StateMove never starts an attack and the animation event never spawns a drop.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_DROPPER)]
        [Description("How many drops max can this rusher do.")]
        public int MaxDropCount { get; set; } = 1;

        [GameObjectAttributes]
        [Category(CATEGORY_DROPPER)]
        [Description("The anchor point name where the drop will spawn from. Set in the animation frame, where the event is.")]
        public string DropSpawnAnchorName { get; set; } = "Shoot";

        /// <summary>
        /// An empty id disables the falling pilot; otherwise Init pools one instance and Reset
        /// reserves one id for it.
        /// </summary>
        [ActorPath("Enemy", typeof(Enemy))]
        [GameObjectAttributes]
        [Category(CATEGORY_DROPPER)]
        [Description("The actor id of the falling (defeated) pilot.")]
        public string PilotActorId { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_DROPPER)]
        [Description("The anchor point name where the falling pilot will spawn from. Set in the animation frame, where the event is.")]
        public string PilotSpawnAnchorName { get; set; } = "Pilot";

        /// <summary>
        /// SetupActor signs X by the drop's facing and uses Z as given; Y is not read.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_DROPPER)]
        [Description("The initial impulse to give the drop when it occurs.")]
        public Vector3 DropSpawnImpulse { get; set; } = new Vector3(150.0f, 0f, 150.0f);

        /// <summary>
        /// Only values above zero turn on the distance check in StateMove, so zero behaves the same
        /// as -1.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_RUSHER)]
        [Description("The minimum proximity needed to be next to the target to attack; if not reached, will just move across the screen. Set -1 to attack on a timer.")]
        public float AttackProximity { get; set; } = -1.0f;

        /// <summary>
        /// Compared after the count is incremented, so 1 or less gives one attack per burst.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_RUSHER)]
        [Description("When the rusher attacks it will attack this many times in a row, skipping the antic anim for subsequent attacks.")]
        public int AttackRepeatCount { get; set; } = 1;

        [GameObjectAttributes]
        [Category(CATEGORY_RUSHER)]
        [Description("The attack the rusher does when moving across the screen.")]
        public DerivedAttackID<EnemyAttackStats> Attack { get; set; } = new DerivedAttackID<EnemyAttackStats>();

        /// <summary>
        /// StateAttack scales both the walk speed and the walk acceleration by this value.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_RUSHER)]
        [Description("Multiplies the movement speed of the rusher while attacking. 0 makes the rusher stop to attack.")]
        public float AttackSpeedMultiplier { get; set; } = 1.0f;

        /// <summary>
        /// Read only in RepositionOutsideCamera, where the lane's Y is copied from the current
        /// target when there is one, before the AttackZone clamp.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_RUSHER)]
        [Description("When the rusher picks a lane does it select a target to aim at first?")]
        public bool AimAtPlayer { get; set; }

        /// <summary>
        /// Range.Zero means no zone; any other range is clamped into by RepositionOutsideCamera and
        /// drawn by RenderEditor.
        /// </summary>
        [GameObjectAttributes(GameObjectAttributes.PropertyScope.Editor)]
        [Category(CATEGORY_RUSHER)]
        [Description("The zone the enemy can start an attack in.")]
        public Range AttackZone { get; set; } = Range.Zero;

        /// <summary>
        /// StateMove plays this on every tick while the skiff is audible.
        /// </summary>
        [GameObjectAttributes]
        [Category("Sound")]
        [Description("")]
        public SoundID LoopSound { get; set; } = new SoundID();

        /// <summary>
        /// Checked when the skiff passes the far edge in StateMove; false sends it back to Roaming
        /// for another pass.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_RUSHER)]
        [Description("Should the rusher attack one time (move across the screen once) and despawn?")]
        public bool AttackOnceAndDisappear { get; set; }

        /// <summary>
        /// The warning plays only if the skiff is off screen and facing the camera centre when Move
        /// starts.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_RUSHER)]
        [Description("Display a warning icon for the skiff before moving into the screen.")]
        public bool UsePreemptiveWarning { get; set; } = true;
        #endregion

        /// <summary>
        /// Countdown in the ready state before Move starts. Reset loads it from
        /// AttackCooldownInitial, and it is reloaded from AttackCooldown each time a repositioned
        /// skiff leaves the ready state.
        /// </summary>
        private float _moveTimer = 0.0f;
        /// <summary>
        /// Countdown in Move before an attack check, loaded in Reset and whenever Move is left.
        /// Once it is at or below zero, a check runs on every Move tick until an attack starts.
        /// </summary>
        private float _attackTimer = 0.0f;
        /// <summary>
        /// Attacks finished in the current burst; Move's OnEnter resets it to zero.
        /// </summary>
        private int _currentAttackCount;
        /// <summary>
        /// Resolved in Init outside the editor; while it is null, Move never attacks.
        /// </summary>
        private MeleeAttackStats _attack;
        /// <summary>
        /// True when the next ready state must hide and reposition the skiff. Init, Reset and a
        /// finished pass set it, and leaving the ready state clears it.
        /// </summary>
        private bool _repositionOutsideCamera = true;
        /// <summary>
        /// Live drops. Its count is compared with GetMaxDropCount, and its targets' ids mark which
        /// reserved ids are in use.
        /// </summary>
        private List<EnemyTracking> _enemyDropsTracking = new List<EnemyTracking>();
        /// <summary>
        /// Reserved spawn ids, one per possible drop, built in Reset and replaced from ReadPacket
        /// during game sync.
        /// </summary>
        private List<Guid> _dropActorGuids = new List<Guid>();
        /// <summary>
        /// Makes the pilot spawn only once per Reset, even if the knockdown fall state is entered
        /// again.
        /// </summary>
        private bool _hasSpawnedFallingPilot;
        private Guid _pilotActorGuid;
        /// <summary>
        /// Ids read from a game sync packet that can only be matched to objects in DoneGameSync.
        /// </summary>
        private List<Guid> _enemiesToResolveAfterGameSync = new List<Guid>();

        public override bool ShouldNotifyDespawn => true;
        protected override bool CanReenterKOState => false;
        protected override bool CanBeAffectedByPlayfieldPassiveSpeed => false;

        public override string IdleAnimName => "Walk";

        public EnemySkiff()
        {
            this.CanBeGrabbed = false;
            this.CanGrab = false;
        }

        /// <summary>
        /// Outside the editor, resolves the attack stats and pre-sizes the object pools. The drop
        /// pool holds GetMaxDropCount objects (10 when MaxDropCount is negative) and the pilot pool
        /// holds one.
        /// </summary>
        public override void Init()
        {
            base.Init();
            this._currentAttackCount = 0;
            this._repositionOutsideCamera = true;

            if (ContextManager.Singleton.EditorMode == false)
            {
                this._attack = this.Attack.GetAttack();

                if (string.IsNullOrEmpty(this.DropActorId) == false)
                {
                    GameObjectPoolManager.Singleton.AddPool(this.DropActorId, this.GetMaxDropCount(), true);
                }

                if (string.IsNullOrEmpty(this.PilotActorId) == false)
                {
                    GameObjectPoolManager.Singleton.AddPool(this.PilotActorId, 1, true);
                }
            }
        }

        public override void Reset()
        {
            base.Reset();

            this._enemyDropsTracking.Clear();
            this._currentAttackCount = 0;
            this._repositionOutsideCamera = true;
            // Both timers start at the initial cooldown for the current difficulty, so a freshly
            // reset skiff waits that long in the ready state and then that long again in Move
            // before its first attack check.
            this._attackTimer = this.AttackCooldownInitial.Get(GameInfo.Singleton.DifficultySetting);
            this._moveTimer = this.AttackCooldownInitial.Get(GameInfo.Singleton.DifficultySetting);
            this._hasSpawnedFallingPilot = false;
            // Seeds are spaced by ten per reserved id, and the pilot takes the next seed: with
            // MaxDropCount 2, the drops use seeds 0 and 10 and the pilot uses 20.
            int guidCount = 0;

            if (string.IsNullOrEmpty(this.DropActorId) == false)
            {
                // A new list is built only when DropActorId is set; otherwise the previous list is
                // left as it was.
                this._dropActorGuids = new List<Guid>();

                for (int n = 0; n < this.GetMaxDropCount(); n++)
                {
                    this._dropActorGuids.Add(this.GetUniqueGuidForSpawn(guidCount * 10));
                    guidCount++;
                }
            }

            if (string.IsNullOrEmpty(this.PilotActorId) == false)
            {
                this._pilotActorGuid = this.GetUniqueGuidForSpawn(guidCount * 10);
                guidCount++;
            }

            // In play the body stays disabled until StateBaseOnReady ends a reposition pass.
            // Boundary collision on both axes is switched off here and is not turned back on
            // anywhere in this class.
            if (ContextManager.Singleton.EditorMode == false)
            {
                this.StopAnimation();
                this.BodyComponent.Enabled = false;
                this.BodyComponent.CollideWithBoundaryX = false;
                this.BodyComponent.CollideWithBoundaryY = false;
            }

        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            // Drop entries age only while the skiff itself is on screen, so an off-screen skiff
            // keeps its inactive drops counted against the cap.
            if (this.IsVisibleOnScreen)
            {
                // Iterates backwards so that RemoveAt does not shift entries still to be visited.
                for (int n = this._enemyDropsTracking.Count - 1; n >= 0; n--)
                {
                    this._enemyDropsTracking[n].Tick(deltaTime);

                    if (this._enemyDropsTracking[n].ShouldRemove)
                    {
                        this._enemyDropsTracking.RemoveAt(n);
                    }
                }
            }
        }

        protected override void AddStates()
        {
            base.AddStates();

            // Registers Move, Attack and KnockOut after the base states.
            this._fsm.AddState(new State(this.StateMove));
            this._fsm.AddState(new State(this.StateAttack));
            this._fsm.AddState(new State(this.StateKnockOut));
        }

        protected override void AddMessageLinks()
        {
            base.AddMessageLinks();

            // Linked so that ProcessMessage receives the two spawn messages.
            this.LinkMessage(Messages.SpawnActor);
            this.LinkMessage(Messages.SpawnActorFalling);
        }

        public override void AnimationCustomMessageReceived(Animator2d animator, AnimationCustomMessage message)
        {
            base.AnimationCustomMessageReceived(animator, message);

            // Only the authority reacts to an Attack-type animation event, and only while fewer
            // drops are live than the cap.
            if (this.HasAuthority)
            {
                if (message != null)
                {
                    if (message.Type == CustomMessageTypes.Attack)
                    {
                        if (this._enemyDropsTracking.Count < this.GetMaxDropCount())
                        {
                            Vector3? dropAnchor = this.GetAnchorPoint(this.DropSpawnAnchorName, true, true);
                            // A fixed offset is added to the anchor; when the anchor is missing,
                            // the skiff's own position is used without the offset.
                            Vector3 dropLoc = new Vector3(0.0f, 0.02f, 0.0f);
                            Vector3? dropPoint = dropAnchor == null ? (Vector3?)null : dropAnchor.Value + dropLoc;
                            Vector3 spawnPt = this.Position;

                            if (null != dropPoint)
                            {
                                spawnPt = dropPoint.Value;
                            }

                            // HorizontalFlipped is passed through so the drop faces the same way
                            // as the skiff.
                            this.SpawnActor(spawnPt, this.HorizontalFlipped);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first reserved id, in list order, that no tracked drop uses. With reserved
        /// ids A, B and C and A tracked, it gives B; once A's entry is removed after its inactive
        /// time, A is returned again. When every reserved id is in use, it returns Guid.Empty,
        /// which SpawnActor reads as no free slot.
        /// </summary>
        private Guid GetNextAvailableGuid()
        {
            foreach (var guid in this._dropActorGuids)
            {
                bool isUsed = false;

                foreach (var track in this._enemyDropsTracking)
                {
                    if (track.Target.Id == guid)
                    {
                        isUsed = true;
                    }
                }

                if (isUsed == false)
                {
                    return guid;
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Zero and positive values pass through, and any negative value maps to 10: -1 gives a cap
        /// of 10 drops and 10 pooled objects.
        /// </summary>
        private int GetMaxDropCount()
        {
            if (this.MaxDropCount >= 0)
            {
                return this.MaxDropCount;
            }

            return 10;
        }

        /// <summary>
        /// Called by the authority from the animation event and by the receiving side of a
        /// SpawnActor message; in both cases the id comes from the reserved list.
        /// </summary>
        private void SpawnActor(Vector3 pos, bool horizontalFlipped)
        {
            if (string.IsNullOrEmpty(this.DropActorId))
            {
                return;
            }

            Guid guidToUse = this.GetNextAvailableGuid();

            if (guidToUse.Equals(Guid.Empty))
            {
                return;
            }

            var obj = GameObjectPoolManager.Singleton.SpawnObject(this.DropActorId, pos, guidToUse);
            Enemy rider = (Enemy)obj;

            if (rider != null)
            {
                // Tracked before setup so that the next GetNextAvailableGuid call sees this id as
                // used.
                this._enemyDropsTracking.Add(new EnemyTracking(rider));
                this.SetupActor(rider, horizontalFlipped);

                // Only the authority forwards the spawn. The direction vector carries the facing
                // as the sign of X, which ProcessMessage turns back into a flip flag.
                if (this.HasAuthority)
                {
                    this.SendMessage(this, Engine.Messaging.Messages.SpawnActor, new ActorSpawnedExtraInfo(rider.Id, rider.Position, Vector3.UnitX * this.HorizontalValue), true, true);
                }

                // The drop is added to the active camera block's wave; nothing is added when the
                // camera is not a BeatEmUpCamera or has no block.
                var campla = Scene2d.Active.CurrentCamera as BeatEmUpCamera;

                if (campla != null)
                {
                    var block = campla.CameraBlock;

                    if (block != null)
                    {
                        block.AddToWave(rider);
                    }
                }
            }

            // Once a drop has been attempted, the skiff's own mask no longer includes players,
            // while SetupActor adds the player flag to the drop.
            this.BodyComponent.CollisionMask &= ~CollisionFlag.Player;
        }

        /// <summary>
        /// Spawns the pilot under the single reserved pilot id and returns it, or returns null when
        /// PilotActorId is empty or the pool gives nothing. The authority sends the pending hit
        /// result with the message and applies it to the pilot.
        /// </summary>
        private SkiffDropperPilot SpawnFallingPilotActor(Vector3 pos, bool horizontalFlipped)
        {
            if (string.IsNullOrEmpty(this.PilotActorId))
            {
                return null;
            }

            var obj = GameObjectPoolManager.Singleton.SpawnObject(this.PilotActorId, pos, this._pilotActorGuid);
            var rider = (SkiffDropperPilot)obj;

            if (rider != null)
            {
                rider.HorizontalFlipped = horizontalFlipped;

                if (this.HasAuthority)
                {
                    this.SendMessage(this, Engine.Messaging.Messages.SpawnActorFalling, new ActorSpawnedFallingExtraInfo(rider.Id, rider.Position, Vector3.UnitX * this.HorizontalValue, this._pendingHitReceivedResult), true, true);
                    rider.SetHitResult(this._pendingHitReceivedResult);
                }
            }

            return rider;
        }

        /// <summary>
        /// Launches a drop in the skiff's direction. With the default impulse (150, 0, 150) and a
        /// rider whose HorizontalValue is -1, Speed becomes (-150, 0, 150) and MaxSpeed (-150, 0,
        /// GravityMaxSpeed), and the X acceleration uses the skiff's WalkAcceleration.
        /// </summary>
        public void SetupActor(Enemy rider, bool horizontalFlipped)
        {
            rider.HorizontalFlipped = horizontalFlipped;
            rider.BodyComponent.CollisionMask |= CollisionFlag.Player;

            rider.BodyComponent.Enabled = true;
            rider.BodyComponent.Displacement.Enabled = true;
            rider.BodyComponent.Displacement.Speed = new Vector3(this.DropSpawnImpulse.X * rider.HorizontalValue, 0f, this.DropSpawnImpulse.Z);
            rider.BodyComponent.Displacement.MaxSpeed = new Vector3(rider.BodyComponent.Displacement.Speed.X, 0f, rider.GravityMaxSpeed);
            rider.BodyComponent.Displacement.Acceleration = new Vector3(this.WalkAcceleration, 0f, rider.GravityAcceleration);
            rider.PlayAnimation(rider.KnockdownAscendingAnim.ID);
            rider.RepositionOutsideWalls(null, false);

            // If the skiff is already knocked down, the drop goes straight into its knockdown fall
            // using the skiff's pending hit.
            if (this._fsm.IsInState(this.KnockdownKOState))
            {
                rider.StartKnockdownFall(this._pendingHitReceivedResult);
            }
        }

        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            switch (messageType)
            {
                case Messages.SpawnActor:
                    {
                        // Only the copy whose remote role is Server replays the spawn. A negative
                        // direction X maps to HorizontalFlipped true, matching the Vector3.UnitX *
                        // HorizontalValue built by the sender.
                        if (this.RemoteRole == NetworkRole.Server)
                        {
                            var eventInfo = (ActorSpawnedExtraInfo)param;
                            this.SpawnActor(eventInfo.Position, eventInfo.Direction.X < 0);
                        }
                    }
                    break;
                case Messages.SpawnActorFalling:
                    {
                        if (this.RemoteRole == NetworkRole.Server)
                        {
                            // The hit result travels with the message and is applied to the pilot
                            // after it is spawned.
                            var eventInfo = (ActorSpawnedFallingExtraInfo)param;
                            var result = (AttackResultEx)eventInfo.Result;
                            var pil = this.SpawnFallingPilotActor(eventInfo.Position, eventInfo.Direction.X < 0);
                            pil.SetHitResult(result);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Faces the skiff toward the camera centre from the side it is on, then moves it 100 units
        /// past that camera edge. With the camera at X 1000 and width 640, the centre is at 1320: a
        /// skiff at X 1500 becomes flipped and is placed at 1740, while one at 1200 is placed at
        /// 900.
        /// </summary>
        private void RepositionOutsideCamera()
        {
            this.HorizontalFlipped = this.Position.X > this.Scene.CurrentCamera.Position.X + (this.Scene.CurrentCamera.Size.X / 2);

            if (this.AimAtPlayer)
            {
                this.UpdateTarget();

                if (this.Target != null)
                {
                    this.Position = this.Position.WithY(this.Target.Position.Y);
                }
            }

            if (this.HorizontalFlipped)
            {
                this.Position = this.Position.WithX(this.Scene.CurrentCamera.Position.X + this.Scene.CurrentCamera.Size.X + 100.0f);
            }
            else
            {
                this.Position = this.Position.WithX(this.Scene.CurrentCamera.Position.X - 100.0f);
            }

            // RepositionOutsideWalls may move X too. X is restored afterwards so only its other
            // changes remain and the skiff stays off camera.
            float realX = this.Position.X;
            this.RepositionOutsideWalls(null, false);
            this.Position = this.Position.WithX(realX);

            // With an AttackZone from 200 to 300, a lane at Y 350 is moved to 300.
            if (this.AttackZone != Range.Zero)
            {
                float pos = this.Position.Y;
                pos = ParisMath.Clamp(pos, this.AttackZone.Min, this.AttackZone.Max);
                this.Position = this.Position.WithY(pos);
            }
        }

        public override void RenderEditor()
        {
            base.RenderEditor();

            if (this.Selected)
            {
                // camera block trigger zone
                Rectangle worldRect = Rectangle.Empty;
                var trig = this.GetCamBlockTrigger();

                if (trig != null)
                {
                    worldRect = trig.Zone.OffsetExt(trig.Position);
                }

                if (this.Scene != null)
                {
                    // Draws the zone as two yellow lines across the full playfield width, at its
                    // Min Y and its Max Y.
                    if (this.AttackZone != Range.Zero)
                    {
                        var plySize = this.Scene.PlayfieldSize;
                        Renderer.Singleton.DrawLine(new Vector2(0.0f, this.AttackZone.Min), new Vector2(plySize.X, this.AttackZone.Min), Color.Yellow);
                        Renderer.Singleton.DrawLine(new Vector2(0.0f, this.AttackZone.Max), new Vector2(plySize.X, this.AttackZone.Max), Color.Yellow);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the ids queued by ReadPacket into tracking entries once the synced objects can be
        /// looked up. Ids with no object, or whose object is not an Enemy, are skipped, and the
        /// queue is emptied either way.
        /// </summary>
        public override void DoneGameSync()
        {
            base.DoneGameSync();

            foreach (var guid in this._enemiesToResolveAfterGameSync)
            {
                var data = Scene2d.Active.GetGameObjectDataByID(guid);

                if (data != null)
                {
                    var enm = data.GameObject as Enemy;

                    if (enm != null)
                    {
                        this._enemyDropsTracking.Add(new EnemyTracking(enm));
                    }
                }
            }

            this._enemiesToResolveAfterGameSync.Clear();
        }

        /// <summary>
        /// Reads in the same order WritePacket writes: reserved id count, reserved ids, tracked
        /// drop count, tracked ids, pilot id. Tracked ids are checked against the reserved list and
        /// only queued, so the tracking list stays empty until DoneGameSync.
        /// </summary>
        public override bool ReadPacket(BinaryReader packetReader, bool forGameSync)
        {
            var r = base.ReadPacket(packetReader, forGameSync);

            if (forGameSync)
            {
                int dropCount = packetReader.ReadInt32();
                this._dropActorGuids.Clear();

                for (int n = 0; n < dropCount; n++)
                {
                    this._dropActorGuids.Add(NetworkHelper.ReadGuid(packetReader));
                }

                var dropsCount = packetReader.ReadInt32();
                this._enemyDropsTracking.Clear();
                this._enemiesToResolveAfterGameSync.Clear();

                for (int n = 0; n < dropsCount; n++)
                {
                    var guidX = NetworkHelper.ReadGuid(packetReader);
                    Assert.Throw(this._dropActorGuids.Contains(guidX), "Skiff spawned guid doesnt match pre defined guids.");
                    this._enemiesToResolveAfterGameSync.Add(guidX);
                }

                this._pilotActorGuid = NetworkHelper.ReadGuid(packetReader);
            }

            return r;
        }

        /// <summary>
        /// Adds data only for game sync. The tracked ids written are the drops' Ids, the same
        /// values GetNextAvailableGuid compares with the reserved list.
        /// </summary>
        public override void WritePacket(BinaryWriter packetWriter, bool forGameSync)
        {
            base.WritePacket(packetWriter, forGameSync);

            if (forGameSync)
            {
                packetWriter.Write(this._dropActorGuids.Count);

                foreach (var guid in this._dropActorGuids)
                {
                    packetWriter.Write(guid);
                }

                packetWriter.Write(this._enemyDropsTracking.Count);

                foreach (var enm in this._enemyDropsTracking)
                {
                    packetWriter.Write(enm.Target.Id);
                }

                packetWriter.Write(this._pilotActorGuid);
            }
        }

        private void StartMovingInLane()
        {
            // Moves along X only, in the facing direction, so the Y set by RepositionOutsideCamera
            // acts as the lane.
            this.MoveInDirection(Vector2.UnitX * this.HorizontalValue, this.WalkSpeed, this.WalkAcceleration, true);
        }

        #region STATES
        /// <summary>
        /// Shared body of the four ready states. On enter, when a reposition is due, it makes the
        /// skiff unhurtable, clears any attack, zeroes motion, disables the body and moves the
        /// skiff past a camera edge. On tick, the authority goes to Move at once if no reposition
        /// was due, otherwise after _moveTimer runs out. Leave and rollback undo the hiding only
        /// when a reposition had been done.
        /// </summary>
        protected virtual void StateBaseOnReady(StateStep stateStep, float deltaTime)
        {
            if (stateStep == StateStep.OnEnter)
            {
                if (this._repositionOutsideCamera)
                {
                    this.CanBeHurt = false;
                    this.CurrentAttack = null;
                    this.CurrentAttackDamageInfo = null;
                    this.BodyComponent.Displacement.Speed = Vector3.Zero;
                    this.BodyComponent.Displacement.Acceleration = Vector3.Zero;
                    this.BodyComponent.Displacement.MaxSpeed = Vector3.Zero;
                    this.BodyComponent.Enabled = false;
                    this.PlayAnimation(this.GetIdleAnim());
                    this.RepositionOutsideCamera();
                }
            }
            else if (stateStep == StateStep.OnTick)
            {
                if (this.HasAuthority)
                {
                    if (this._repositionOutsideCamera == false)
                    {
                        this._fsm.ChangeState((byte)EnemySkiffState.Move);
                    }
                    else
                    {
                        // Counted down only in the repositioned case: an initial cooldown of 2 s
                        // keeps a freshly reset skiff hidden for 2 s.
                        this._moveTimer -= deltaTime;

                        if (this._moveTimer <= 0.0f)
                        {
                            this._fsm.ChangeState((byte)EnemySkiffState.Move);
                        }
                    }
                }
            }
            else if (stateStep == StateStep.OnLeave || stateStep == StateStep.OnRollback)
            {
                if (this._repositionOutsideCamera)
                {
                    this.CanBeHurt = true;
                    this.BodyComponent.Enabled = true;
                    // Reloaded here, so later passes wait offscreen for AttackCooldown rather than
                    // the initial value.
                    this._moveTimer = this.AttackCooldown.Get(GameInfo.Singleton.DifficultySetting);
                    this._repositionOutsideCamera = false;
                }
            }
        }

        /// <summary>
        /// Pending, Roaming, Seeking and Idle all behave identically for the skiff.
        /// </summary>
        protected override void StatePending(StateStep stateStep, float deltaTime)
        {
            this.StateBaseOnReady(stateStep, deltaTime);
        }

        protected override void StateRoaming(StateStep stateStep, float deltaTime)
        {
            this.StateBaseOnReady(stateStep, deltaTime);
        }

        protected override void StateSeeking(StateStep stateStep, float deltaTime)
        {
            this.StateBaseOnReady(stateStep, deltaTime);
        }

        protected override void StateIdle(StateStep stateStep, float deltaTime)
        {
            this.StateBaseOnReady(stateStep, deltaTime);
        }

        protected void StateMove(StateStep stateStep, float deltaTime)
        {
            if (stateStep == StateStep.OnEnter)
            {
                this._currentAttackCount = 0;
                this.CurrentAttack = this._attack;
                this.PlayAnimation(this.GetIdleAnim());

                // A warning replaces the immediate start only when the skiff is off screen and
                // faces the centre, that is, flipped exactly when it is right of centre. The
                // warning is shown on the side the skiff is on.
                if (this.UsePreemptiveWarning)
                {
                    if (this.IsVisibleOnScreen == false)
                    {
                        if (this.HorizontalFlipped == (this.Position.X > Scene2d.Active.CurrentCamera.CenterPos.X))
                        {
                            if (this.Position.X > Scene2d.Active.CurrentCamera.CenterPos.X)
                            {
                                this.PlayAttackWarning(Paris.Engine.Data.Direction.Right);
                            }
                            else
                            {
                                this.PlayAttackWarning(Paris.Engine.Data.Direction.Left);
                            }

                            // _localTimer holds the warning time, and the skiff stays still until
                            // it runs out because StartMovingInLane is skipped.
                            this._localTimer = 1.0f;
                            return;
                        }
                    }
                }

                this.StartMovingInLane();
                this._localTimer = 0.0f;
            }
            else if (stateStep == StateStep.OnTick)
            {
                // While the skiff is off screen and the warning timer runs, only the warning is
                // ticked. At zero the warning stops and movement begins, provided a warning object
                // exists.
                if (this.IsVisibleOnScreen == false)
                {
                    if (this._localTimer > 0.0f)
                    {
                        this.TickAttackWarning(deltaTime);
                        this._localTimer -= deltaTime;

                        if (this._localTimer <= 0.0f)
                        {
                            if (this._warning != null)
                            {
                                this.StopAttackWarning(false);
                                this.StartMovingInLane();
                            }
                        }

                        return;
                    }
                }

                // A pass ends when the authority's skiff is off screen beyond the opposite edge:
                // left of the camera when flipped, right of it when not.
                if (this.HasAuthority && this.IsVisibleOnScreen == false)
                {
                    if (((this.HorizontalFlipped == true) && (this.Position.X < this.Scene.CurrentCamera.Position.X))
                        || ((this.HorizontalFlipped == false) && (this.Position.X > this.Scene.CurrentCamera.Position.X + this.Scene.CurrentCamera.Size.X)))
                    {
                        if (this.AttackOnceAndDisappear)
                        {
                            this.Despawn();
                        }
                        else
                        {
                            // Roaming routes into StateBaseOnReady, which sees this flag and
                            // repositions the skiff for a new pass.
                            this._repositionOutsideCamera = true;
                            this._fsm.ChangeState((byte)GameObjectState.Roaming);
                        }

                        return;
                    }
                }

                if (this.IsAudibleOnScreen)
                {
                    AudioManagerBase.Singleton.PlaySound(this.LoopSound, -1);
                }

                if (this.CurrentAttack == null)
                {
                    return;
                }

                if (this._attack == null)
                {
                    return;
                }

                // The timer is decremented only after the null checks, so it does not run down
                // while no attack is set.
                this._attackTimer -= deltaTime;

                if (this._attackTimer <= 0.0f)
                {
                    bool doAttack = false;

                    // No new attack starts while live drops are at the cap: MaxDropCount 1 with
                    // one tracked drop keeps the skiff moving until that entry is removed.
                    if (this._enemyDropsTracking.Count < this.GetMaxDropCount())
                    {
                        this.UpdateTarget();

                        // With a positive AttackProximity, the skiff must face its target and be
                        // within that X distance: a proximity of 120 attacks at 100 units apart
                        // but not at 130.
                        if (this.AttackProximity > 0.0f)
                        {
                            if (this.IsFacing(this.Target) && Math.Abs(this.Position.X - this.Target.Position.X) <= this.AttackProximity)
                            {
                                doAttack = true;
                            }
                            else
                            {
                                doAttack = false;
                            }
                        }
                        else
                        {
                            doAttack = true;
                        }
                    }

                    if (doAttack)
                    {
                        this._fsm.ChangeState((byte)EnemySkiffState.Attack);
                    }
                    else
                    {
                        // When no attack starts and the body reports an X playfield collision, the
                        // skiff is treated as stuck and despawned.
                        if (this.BodyComponent.PlayfieldCollision.X != 0)
                        {
                            Fail.Throw("Forced despawn of stuck EnemyRusher: " + this.Name);
                            this.Despawn();
                            return;
                        }
                    }
                }
            }
            else if (stateStep == StateStep.OnLeave || stateStep == StateStep.OnRollback)
            {
                // Leaving Move reloads _attackTimer, so after a burst the next attack check waits
                // a full AttackCooldown.
                this.CanBeHurt = true;
                this.BodyComponent.Enabled = true;
                this._attackTimer = this.AttackCooldown.Get(GameInfo.Singleton.DifficultySetting);
            }
        }

        protected void StateAttack(StateStep stateStep, float deltaTime)
        {
            if (stateStep == StateStep.OnEnter)
            {
                this.CurrentAttack = this._attack;

                // Only the first attack of a burst plays the start animation; repeats, and attacks
                // without a start animation, begin with the loop.
                if (this._currentAttackCount <= 0 && string.IsNullOrEmpty(this.CurrentAttack.AnimNormal.AnimStart.ID) == false)
                {
                    this.Animator.Play(CurrentAttack.AnimNormal.AnimStart.ID);
                }
                else
                {
                    this.Animator.Play(CurrentAttack.AnimNormal.AnimLoop.ID);
                }

                // The skiff keeps moving along the lane while attacking: a multiplier of 0.5
                // halves both its speed and its acceleration.
                this.MoveInDirection(Vector2.UnitX * this.HorizontalValue, this.WalkSpeed * this.AttackSpeedMultiplier, this.WalkAcceleration * this.AttackSpeedMultiplier, true);
            }
            else if (stateStep == StateStep.OnTick)
            {
                this.UpdateTarget();
                bool fsmTransfer = false;
                string playAnim = string.Empty;

                if (this.CurrentAttack == null)
                {
                    if (this.HasAuthority)
                    {
                        this._fsm.SetState((byte)EnemySkiffState.Move);
                    }
                    return;
                }

                // The three checks walk through start, loop and recovery. When the current stage's
                // animation finishes, the next stage is played, or the attack ends if that next
                // stage has no animation.
                if (this.Animator.Finished &&
                    string.IsNullOrEmpty(this.CurrentAttack.AnimNormal.AnimStart.ID) == false &&
                    this.Animator.CurrentAnimationName == this.CurrentAttack.AnimNormal.AnimStart.ID)
                {
                    if (string.IsNullOrEmpty(this.CurrentAttack.AnimNormal.AnimLoop.ID))
                    {
                        fsmTransfer = true;
                    }
                    else
                    {
                        playAnim = this.CurrentAttack.AnimNormal.AnimLoop.ID;
                    }
                }

                if (this.Animator.Finished &&
                    string.IsNullOrEmpty(this.CurrentAttack.AnimNormal.AnimLoop.ID) == false &&
                    this.Animator.CurrentAnimationName == this.CurrentAttack.AnimNormal.AnimLoop.ID)
                {
                    if (string.IsNullOrEmpty(this.CurrentAttack.AnimNormal.AnimRecovery.ID))
                    {
                        fsmTransfer = true;
                    }
                    else
                    {
                        playAnim = this.CurrentAttack.AnimNormal.AnimRecovery.ID;
                    }
                }

                if (this.Animator.Finished &&
                    string.IsNullOrEmpty(this.CurrentAttack.AnimNormal.AnimRecovery.ID) == false &&
                    this.Animator.CurrentAnimationName == this.CurrentAttack.AnimNormal.AnimRecovery.ID)
                {
                    fsmTransfer = true;
                }

                // With AttackRepeatCount 3, the first attack plays start, loop and recovery, and
                // the second and third play loop and recovery. Attack is re-entered at counts 1
                // and 2, and at 3 the skiff returns to Move, whose OnEnter resets the count.
                if (fsmTransfer)
                {
                    this._currentAttackCount++;

                    if (this._currentAttackCount < this.AttackRepeatCount)
                    {
                        this._fsm.SetState((byte)EnemySkiffState.Attack);
                    }
                    else
                    {
                        this._fsm.SetState((byte)EnemySkiffState.Move);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(playAnim) == false)
                    {
                        this.PlayAnimation(playAnim);
                    }
                }
            }
            else if (stateStep == StateStep.OnLeave || stateStep == StateStep.OnRollback)
            {
                // Move sets CurrentAttack again when it is entered.
                this.CurrentAttack = null;
            }
        }

        /// <summary>
        /// On enter, pushes the skiff along its facing at WalkSpeed with MaxSpeed zeroed and an X
        /// acceleration set, ignores replicated speed, and lets the authority announce the defeat.
        /// Each tick waits for X speed to be exactly zero, then runs the death steps and
        /// deactivates the skiff.
        /// </summary>
        protected virtual void StateKnockOut(StateStep stateStep, float deltaTime)
        {
            if (stateStep == StateStep.OnEnter)
            {
                this.IgnoreReplicatedSpeed = true;
                this.BodyComponent.Displacement.Speed = new Vector3(this.HorizontalValue * this.WalkSpeed, 0f, this.BodyComponent.Displacement.MaxSpeed.Z);
                this.BodyComponent.Displacement.MaxSpeed = Vector3.Zero;
                this.BodyComponent.Displacement.Acceleration = Vector3.UnitX * 80.0f;

                // The normal hit reaction plays only when a hit result is pending.
                if (this._pendingHitReceivedResult != null)
                {
                    this.StartNormalHit(false);
                }

                this.PlayAnimation(this.KOAnim.ID);

                if (this.HasAuthority)
                {
                    this.SendMessage(this, Engine.Messaging.Messages.EnemyDefeated, null, true, true);
                }
            }
            else if (stateStep == StateStep.OnTick)
            {
                if (this.BodyComponent.Displacement.Speed.X == 0)
                {
                    this.StartDeath();
                    this.EndDeath();
                    this.Active = false;
                }
            }
            else if (stateStep == StateStep.OnLeave || stateStep == StateStep.OnRollback)
            {
                // Leaving or rolling back the state restores replicated speed.
                this.StopNormalHit(false);
                this.IgnoreReplicatedSpeed = false;
            }
        }

        /// <summary>
        /// The base fall runs first. On entry, the authority then spawns the pilot once per Reset,
        /// at the pilot anchor or, when there is none, at the skiff's position.
        /// </summary>
        protected override void StateKnockdownFall(StateStep stateStep, float deltaTime)
        {
            base.StateKnockdownFall(stateStep, deltaTime);

            if (stateStep == StateStep.OnEnter)
            {
                if (this.HasAuthority)
                {
                    if (this._hasSpawnedFallingPilot == false)
                    {
                        this._hasSpawnedFallingPilot = true;
                        var pilotSpawnAnchor = this.GetAnchorPoint(this.PilotSpawnAnchorName, true, true);
                        Vector3 spawnPt = pilotSpawnAnchor == null ? this.Position : pilotSpawnAnchor.Value;
                        this.SpawnFallingPilotActor(spawnPt, this.HorizontalFlipped);
                    }
                }
            }
        }
        #endregion
    }
}
