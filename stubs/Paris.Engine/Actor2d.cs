// Stand-in for the game engine: an animated object with a physics body that runs a state machine each tick.
using Microsoft.Xna.Framework;
using Paris.Engine.GameObject;
using Paris.Engine.Physic;

namespace Paris.Engine
{
    public class Actor2d : AnimatedGameObject, IObjectWithBodyComponent
    {
        /// <summary>Name of the anchor point projectiles are shot from.</summary>
        public const string SHOOT_OFFSET = "ShootOffset";

        /// <summary>Size of a character's tile, in pixels. The engine's own value is not known; 32 is used.</summary>
        public const int CHARACTER_TILE_SIZE = 32;

        protected FSM.FSM _fsm = new FSM.FSM { HasPostTick = true };

        /// <summary>Time the current state has counted (up or down), as the actors' states use it.</summary>
        protected float _localTimer;

        public Actor2d()
        {
            BodyComponent = new PhysicsBodyComponent(this);
        }

        public PhysicsBodyComponent BodyComponent { get; set; }

        /// <summary>The body, for floor look-ups.</summary>
        public PhysicsBodyComponent RigidBody { get { return BodyComponent; } }

        /// <summary>The body's box, around the feet.</summary>
        public Rectangle CollisionBox
        {
            get { return BodyComponent.CollisionRect; }
            set { BodyComponent.CollisionRect = value; }
        }

        /// <summary>Set by the actor to skip its state's work until the next collision pass has run.</summary>
        public bool IsWaitingForCollisionUpdate { get; set; }

        public int CollisionCameraBoundsOffsetHorizontal { get; set; }

        public int CollisionCameraBoundsOffsetVertical { get; set; }

        /// <summary>How fast the actor's falling speed grows (towards GravityMaxSpeed).</summary>
        public virtual float GravityAcceleration { get; set; }

        /// <summary>The actor's largest falling speed (negative: down).</summary>
        public virtual float GravityMaxSpeed { get; set; }

        /// <summary>True when the body stands on the floor.</summary>
        public virtual bool IsOnGround
        {
            get { return BodyComponent == null || Position.Z <= BodyComponent.FloorHeight; }
        }

        /// <summary>The body's box at the actor's position.</summary>
        public Rectangle GetCollisionZone()
        {
            return BodyComponent.GetCollisionAtWorldPos();
        }

        /// <summary>Moves the actor out of the playfield's walls (along the direction, when given).</summary>
        public void RepositionOutsideWalls(Vector2? direction = null, bool force = false)
        {
            Position = BodyComponent.FindPositionOutsideWalls3D(Position, direction, !IsOnGround);
        }

        public override void Init()
        {
            base.Init();
            AddStates();
            // The actor starts in its first state (the game's state enums put the start state first).
            _fsm.ChangeState(0);
        }

        protected virtual void AddStates()
        {
        }

        /// <summary>The state's Update step, then the motion, then the state's PostUpdate step.</summary>
        public override void Tick(float deltaTime)
        {
            _fsm.Tick(deltaTime);
            BodyComponent?.Update(deltaTime);
            _fsm.PostTick(deltaTime);
            base.Tick(deltaTime);
        }

        public override void Render()
        {
            _fsm.Render();
            base.Render();
        }

        public override void Uninit()
        {
            _fsm.Uninit();
            base.Uninit();
        }
    }
}
