// Stand-in for the game engine: the body of a game object: its motion, collision settings and what it touched.
// Only the motion is simulated (speed and position, and landing on the floor at height 0); no
// playfield or camera collision is computed, so those results stay as set.
using Microsoft.Xna.Framework;
using Paris.Engine.Types;

namespace Paris.Engine.Physic
{
    public class PhysicsBodyComponent
    {
        public PhysicsBodyComponent()
        {
        }

        public PhysicsBodyComponent(GameObject2d owner)
        {
            Owner = owner;
        }

        public GameObject2d Owner { get; set; }

        public bool Enabled { get; set; } = true;

        public Vector3Displacement Displacement { get; } = new Vector3Displacement();

        public CollisionFlag CollisionMask { get; set; }

        public CollisionFlag CollisionType { get; set; }

        public Rectangle CollisionRect { get; set; }

        /// <summary>The owner's position.</summary>
        public Vector3 Position
        {
            get { return Owner != null ? Owner.Position : Vector3.Zero; }
            set
            {
                if (Owner != null)
                    Owner.Position = value;
            }
        }

        public Vector3 PreviousPosition { get; set; }

        public Vector3 IntermediatePosition { get; set; }

        public Vector3 PreviousDisplacement { get; set; }

        public Vector3 CameraCollision { get; set; }

        public Vector3 PlayfieldCollision { get; set; }

        public bool HasCollidedWithPlayfieldOnX { get; set; }

        public bool HasCollidedWithPlayfieldOnY { get; set; }

        public bool HasCollidedWithPlayfieldOnZ { get; set; }

        public bool CollidingWithPlayfield { get; set; }

        public float FloorHeight { get; set; }

        public float FloorHeightIgnoringPits { get; set; }

        public bool IsInsidePit { get; set; }

        public bool CanTreatPitLikeFloor { get; set; }

        public bool IgnoreWalls { get; set; }

        public bool FallThru { get; set; }

        public bool CollideWithBoundaryX { get; set; }

        public bool CollideWithBoundaryY { get; set; }

        public bool CollideWithCameraBoundaryTop { get; set; }

        public bool CollideWithCameraBoundaryBottom { get; set; }

        public float CameraBoundsOffsetHorizontal { get; set; }

        public float CameraBoundsOffsetVertical { get; set; }

        public bool IsAffectedByPlayfieldPassiveSpeed { get; set; }

        public Vector3 PlayfieldPassiveSpeed { get; set; }

        /// <summary>The collision box at the owner's position.</summary>
        public Rectangle GetCollisionAtWorldPos()
        {
            Vector2 position = Owner != null ? Owner.Position2D : Vector2.Zero;
            Rectangle rect = CollisionRect;
            rect.Offset((int)position.X, (int)position.Y);
            return rect;
        }

        /// <summary>There are no walls here, so the position is already outside them.</summary>
        public Vector3 FindPositionOutsideWalls3D(Vector3 position, Vector2? direction = null, bool flying = false)
        {
            return position;
        }

        /// <summary>The floor under the box at the position: there is no playfield here, so the floor height.</summary>
        public Helper.HeightmapInfo FindFloorHeight3D(Rectangle box, Vector2 position)
        {
            return new Helper.HeightmapInfo { Height = FloorHeight };
        }

        public void ResetNetworkPredictAndBlendDisplacement()
        {
            PreviousDisplacement = Vector3.Zero;
        }

        /// <summary>Moves the owner by its speed; a falling body stops on the floor.</summary>
        public void Update(float deltaTime)
        {
            if (!Enabled || Owner == null)
                return;
            PreviousPosition = Owner.Position;
            if (!Displacement.Enabled)
                return;

            Displacement.Update(deltaTime);
            Vector3 move = Displacement.Speed * Displacement.Factor * deltaTime;
            if (IsAffectedByPlayfieldPassiveSpeed)
                move += PlayfieldPassiveSpeed * deltaTime;
            Vector3 position = Owner.Position + move;
            HasCollidedWithPlayfieldOnZ = false;
            if (position.Z < FloorHeight && PreviousPosition.Z >= FloorHeight && Displacement.Speed.Z <= 0f)
            {
                position.Z = FloorHeight;
                Displacement.Speed = new Vector3(Displacement.Speed.X, Displacement.Speed.Y, 0f);
                HasCollidedWithPlayfieldOnZ = true;
            }
            PreviousDisplacement = position - Owner.Position;
            IntermediatePosition = position;
            Owner.Position = position;
        }
    }
}
