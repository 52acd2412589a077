// Stand-in for the game engine: an object of a scene, with a position, children and a tick.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine.Damage;
using Paris.Engine.GameObject;
using Paris.Engine.Scene;

namespace Paris.Engine
{
    public class GameObject2d : ParisObject, IGameObject
    {
        /// <summary>The hits taken, by attack number.</summary>
        protected readonly Dictionary<int, HitEvent> _hitsProcessed = new Dictionary<int, HitEvent>();

        /// <summary>Attack box kinds, as collision flags.</summary>
        public static class AttackType
        {
            public const CollisionFlag Melee = CollisionFlag.AttackBasic;
        }

        private bool _horizontalFlipped;

        public Guid Id { get; set; } = Guid.NewGuid();

        /// <summary>Mirrored: facing left.</summary>
        public virtual bool HorizontalFlipped
        {
            get { return _horizontalFlipped; }
            set { _horizontalFlipped = value; }
        }

        public bool IsFacingRight
        {
            get { return !HorizontalFlipped; }
            set { HorizontalFlipped = !value; }
        }

        /// <summary>1 facing right, -1 facing left.</summary>
        public int HorizontalValue
        {
            get { return HorizontalFlipped ? -1 : 1; }
        }

        /// <summary>True on the machine that decides the damage this object deals (no network here: always).</summary>
        public virtual bool HasDamageAuthority { get { return HasAuthority; } }

        public string Name { get; set; } = "";

        public List<GameObject2d> Children { get; set; } = new List<GameObject2d>();

        public GameObject2d Parent { get; set; }

        public Scene2d Scene { get; set; }

        /// <summary>The object that spawned this one, if any.</summary>
        public GameObject2d Creator { get; set; }

        public virtual Vector3 Position { get; set; }

        public Vector3 InitialPosition { get; set; }

        /// <summary>The position on the ground plane (X, Y), the height (Z) left out: the game compares it
        /// with ground positions (combat ring slots, heightmap look-ups, a hammer's catch distance).</summary>
        public virtual Vector2 Position2D
        {
            get { return new Vector2(Position.X, Position.Y); }
            set { Position = new Vector3(value.X, value.Y, Position.Z); }
        }

        public bool StartActive { get; set; } = true;

        public virtual bool Active { get; set; } = true;

        public virtual bool Visible { get; set; } = true;

        /// <summary>True on the machine that runs this object (no network here: always).</summary>
        public virtual bool HasAuthority { get { return true; } }

        /// <summary>Selected in the editor.</summary>
        public bool Selected { get; set; }

        /// <summary>Moves the object at once to the position (no motion in between).</summary>
        public virtual void TeleportTo(Vector3 position)
        {
            Position = position;
        }

        public virtual void Init()
        {
            AddMessageLinks();
            InitialPosition = Position;
            Active = StartActive;
            foreach (GameObject2d child in Children)
            {
                child.Parent = this;
                child.Scene = Scene;
                child.Init();
            }
        }

        public virtual void Reset()
        {
            _hitsProcessed.Clear();
            Position = InitialPosition;
            Active = StartActive;
            // A reset object is shown again (a despawned or hidden one comes back visible).
            Visible = true;
            foreach (GameObject2d child in Children)
                child.Reset();
        }

        public virtual void PostReset()
        {
            foreach (GameObject2d child in Children)
                child.PostReset();
        }

        public virtual void Uninit()
        {
            UnlinkAllMessages();
            foreach (GameObject2d child in Children)
                child.Uninit();
        }

        public virtual void Tick(float deltaTime)
        {
            foreach (HitEvent hit in _hitsProcessed.Values)
                hit.Tick(deltaTime);
            foreach (GameObject2d child in Children)
            {
                if (child.Active)
                    child.Tick(deltaTime);
            }
        }

        public virtual void PostTick(float deltaTime)
        {
            foreach (GameObject2d child in Children)
            {
                if (child.Active)
                    child.PostTick(deltaTime);
            }
        }

        public virtual void Render()
        {
        }

        /// <summary>Links the messages this object receives (LinkMessage); called by Init.</summary>
        protected virtual void AddMessageLinks()
        {
        }

        public virtual void RenderShadow()
        {
        }

        public virtual void RenderFlat()
        {
        }

        public virtual void RenderOverlay()
        {
        }

        public virtual void RenderDebug()
        {
        }

        public virtual void RenderEditor()
        {
        }

        public virtual void RenderHUD()
        {
        }

        protected virtual void RenderDebugMultiplayer(ref Vector2 drawPosition)
        {
        }

        public virtual void ValidateSetup(Context.ContextValidator validator)
        {
        }

        /// <summary>Draw order of the object: its depth on the playfield (Y).</summary>
        public virtual float GetRenderPriority()
        {
            return Position.Y;
        }

        public virtual float GetRenderFlatPriority()
        {
            return Position.Y;
        }

        public virtual bool EditProperty(string propertyName, Vector2 mousePos, GameObjectHandle linkedObject)
        {
            return false;
        }

        public virtual void LogDump()
        {
        }

        /// <summary>Whether the object has state to send to the other machines.</summary>
        public virtual bool ShouldUpdateNetwork { get { return false; } }

        /// <summary>The machine that controls this object (no network here: this one).</summary>
        public NetworkRole Role { get { return NetworkRole.Authority; } }

        /// <summary>The role of the object's copies on other machines (no network here: none).</summary>
        public NetworkRole RemoteRole { get { return NetworkRole.None; } }

        public virtual bool CanReplicate { get; set; } = true;

        /// <summary>Set to have the object's whole state sent with the next game sync.</summary>
        public bool ForceNetworkSync { get; set; }

        public virtual void WritePacket(BinaryWriter packetWriter, bool forGameSync)
        {
            WritePacketInternal(packetWriter, forGameSync);
        }

        public virtual bool ReadPacket(BinaryReader packetReader, bool forGameSync)
        {
            ReadPacketInternal(packetReader, forGameSync);
            return true;
        }

        protected virtual void WritePacketInternal(BinaryWriter packetWriter, bool forGameSync)
        {
        }

        protected virtual void ReadPacketInternal(BinaryReader packetReader, bool forGameSync)
        {
        }

        /// <summary>A Guid made from this object's Id and the offset, the same on every machine.</summary>
        public Guid GetUniqueGuidForSpawn(int offset)
        {
            byte[] bytes = Id.ToByteArray();
            int value = BitConverter.ToInt32(bytes, 0) + offset;
            BitConverter.GetBytes(value).CopyTo(bytes, 0);
            return new Guid(bytes);
        }

        public virtual void DoneGameSync()
        {
        }

        public virtual void JustSpawned()
        {
        }

        /// <summary>Takes the object out of play: it stops and leaves its scene (at the end of the tick).</summary>
        public virtual void Despawn()
        {
            Active = false;
            Scene?.RemoveGameObject(this);
        }

        public virtual void OnSpawnedObject(GameObject2d spawnedObj)
        {
        }

        public virtual void OnMovedOutsideScene()
        {
        }

        public virtual void TickFreezeFrame(float deltaTime)
        {
        }

        /// <summary>The area the object covers on screen.</summary>
        public virtual Rectangle GetVisibilityZone()
        {
            return new Rectangle((int)Position.X, (int)(Position.Y - Position.Z), 0, 0);
        }

        /// <summary>True when the object's visibility zone is in its scene's camera view.</summary>
        public virtual bool IsVisibleOnScreen
        {
            get { return Scene != null && Scene.CurrentCamera != null && Scene.CurrentCamera.GetScreenZone().Intersects(GetVisibilityZone()); }
        }

        /// <summary>True when the object's visibility zone is wholly in its scene's camera view.</summary>
        public bool IsFullyOnScreen
        {
            get { return Scene != null && Scene.CurrentCamera != null && Scene.CurrentCamera.GetScreenZone().Contains(GetVisibilityZone()); }
        }

        /// <summary>The object's position on the screen (relative to its scene's camera).</summary>
        public Vector2 GetScreenPosition()
        {
            Vector2 camera = Scene?.CurrentCamera != null ? new Vector2(Scene.CurrentCamera.Position.X, Scene.CurrentCamera.Position.Y) : Vector2.Zero;
            return new Vector2(Position.X, Position.Y - Position.Z) - camera;
        }

        /// <summary>The area that selects the object in the editor.</summary>
        public virtual Rectangle GetSelectionZone()
        {
            return GetVisibilityZone();
        }

        public virtual int GetAttackBoxCount()
        {
            return 0;
        }

        public virtual Rectangle GetAttackBox(int index, bool global = true)
        {
            return Rectangle.Empty;
        }

        public virtual Rectangle GetVulnerabilityBox(int index, bool global = true)
        {
            return Rectangle.Empty;
        }

        public virtual int GetVulnerabilityBoxCount()
        {
            return 0;
        }

        /// <summary>The object whose vulnerability box it is (this one, for a plain object).</summary>
        public virtual GameObject2d GetVulnerabilityBoxOwner(int index)
        {
            return this;
        }

        /// <summary>The depth (Y) range an attack box reaches.</summary>
        public virtual Types.Range Get3DAttackBoxDepth(int index)
        {
            return new Types.Range(Position.Y, Position.Y);
        }

        /// <summary>The depth (Y) range a vulnerability box covers.</summary>
        public virtual Types.Range Get3DVulnerabilityBoxDepth(int index = 0)
        {
            return new Types.Range(Position.Y, Position.Y);
        }

        /// <summary>The damage an attack box deals, if the object deals any.</summary>
        public virtual DamageInfo GetAttackBoxDamageInfo(int index)
        {
            return null;
        }

        /// <summary>An attack on this object by the attacker's attack box; a plain object is not affected (null).</summary>
        public virtual AttackResult ApplyAttack(GameObject2d attacker, int attackBoxIndex, DamageInfo dmg, int vulnerabilityBoxIndex)
        {
            return null;
        }

        /// <summary>An attack on this object from a point; a plain object is not affected (null).</summary>
        public virtual AttackResult ApplyAttackDirect(Vector3 origin, DamageInfo dmg, int vulnerabilityBoxIndex = -1)
        {
            return null;
        }

        public virtual void DodgeAttack(GameObject2d attacker, int attackBoxIndex, DamageInfo dmg, int vulnerabilityBoxIndex)
        {
        }

        /// <summary>Whether this object may hit a victim its current attack has not hit yet.</summary>
        public virtual bool CanHitNewVictim { get { return true; } }

        /// <summary>Registers a hit taken, so that the same attack does not hit again (a multi-hit attack hits again after its delay).</summary>
        protected virtual void AddHitToProcessed(DamageInfo dmg)
        {
            if (dmg == null || dmg.AttackID == 0)
                return;

            if (dmg.MultiHitCount > 0 || dmg.MultiHitInfinite)
            {
                HitEvent hit;
                if (_hitsProcessed.TryGetValue(dmg.AttackID, out hit))
                {
                    if (hit is MultiHitEvent multiHit && (multiHit.MultiHitInfinite || multiHit.MultiHitQuantity > 0))
                    {
                        if (!multiHit.MultiHitInfinite)
                            multiHit.MultiHitQuantity--;
                        multiHit.MultiHitTimer = dmg.MultiHitDelay;
                    }
                }
                else
                {
                    _hitsProcessed.Add(dmg.AttackID, new MultiHitEvent(dmg.MultiHitInfinite, dmg.MultiHitInfinite ? -1 : Math.Max(dmg.MultiHitCount - 1, 1), dmg.MultiHitDelay));
                }
            }
            else if (!_hitsProcessed.ContainsKey(dmg.AttackID))
            {
                _hitsProcessed.Add(dmg.AttackID, HitEvent.Default);
            }
        }

        /// <summary>An attack whose hit was already taken (and may not hit again yet) is ignored.</summary>
        protected virtual bool ShouldIgnoreAttack(DamageInfo dmg)
        {
            if (dmg.IsNullified)
                return true;
            HitEvent hit;
            if (_hitsProcessed.TryGetValue(dmg.AttackID, out hit) && hit.IgnoreHit)
                return true;
            return hit == null && dmg.Owner != null && !dmg.Owner.CanHitNewVictim;
        }

        /// <summary>Told to the attacker once its attack on a victim has an outcome.</summary>
        public virtual void OnAttackOutcome(AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
        {
        }

        public virtual void ProcessAttackBoxCollisionsDetected(GameObject2d victim, List<int> vulnerabilityBoxIndexes)
        {
        }

        public virtual void ProcessVulnerabilityBoxCollisionsDetected(DamageInfo dmg, List<int> vulnerabilityBoxIndexes, out bool dodged)
        {
            dodged = false;
        }

        public virtual GameObject2d GetChildObject(string name)
        {
            foreach (GameObject2d child in Children)
            {
                if (child.Name == name)
                    return child;
            }
            return null;
        }

        public override string ToString()
        {
            return Name;
        }

        public Paris.Engine.Data.RenderPriorityID RenderPriority { get; set; }
    }
}
