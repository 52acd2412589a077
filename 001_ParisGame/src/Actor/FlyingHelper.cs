using Microsoft.Xna.Framework;
using Paris.Game.Data;
using Paris.Engine.Helper;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Movement of characters that fly: no gravity, vertical speed toward the flight height, and
    /// horizontal and depth speeds that stop when there is no input.
    /// </summary>
    public static class FlyingHelper
    {
        /// <summary>Sets the vertical speeds for flying or for falling back under gravity.</summary>
        public static void SetupFlyingSpeeds(Character character)
        {
            if (character.BodyComponent == null)
                return;
            var displacement = character.BodyComponent.Displacement;
            if (character is IFlying flying && flying.IsFlying)
            {
                displacement.Acceleration = displacement.Acceleration.WithZ(GameSettings.Singleton.FlyingZAcceleration);
                displacement.MaxSpeed = displacement.MaxSpeed.WithZ(GameSettings.Singleton.FlyingZMaxSpeed);
            }
            else
            {
                displacement.Acceleration = displacement.Acceleration.WithZ(character.GravityAcceleration);
                displacement.MaxSpeed = displacement.MaxSpeed.WithZ(character.GravityMaxSpeed);
            }
        }

        /// <summary>Brings the horizontal and depth speeds to zero at the given rate.</summary>
        public static void StopHorizontalMovement(Character character, float acceleration)
        {
            if (character.BodyComponent == null)
                return;
            var displacement = character.BodyComponent.Displacement;
            displacement.MaxSpeed = new Vector3(0f, 0f, displacement.MaxSpeed.Z);
            displacement.Acceleration = new Vector3(acceleration, acceleration, displacement.Acceleration.Z);
        }

        /// <summary>While flying without input, the character slows to a stop.</summary>
        public static void UpdateFlyingMovementSpeeds(Character character, float acceleration, bool isMoving, float deltaTime)
        {
            if (!isMoving)
                StopHorizontalMovement(character, acceleration);
        }
    }
}
