// Stand-in for the game engine: the motion of a body: its speed moves towards MaxSpeed at the rate of its acceleration.
using System;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Types
{
    public class Vector3Displacement
    {
        public bool Enabled { get; set; } = true;

        public Vector3 Speed { get; set; }

        public Vector3 Acceleration { get; set; }

        /// <summary>The speed each axis moves towards.</summary>
        public Vector3 MaxSpeed { get; set; }

        /// <summary>When set, the rate at which a speed above its limit comes back to it (per axis, 0: not set).</summary>
        public Vector3? OverrideDeceleration { get; set; }

        /// <summary>Scale of the motion applied each tick.</summary>
        public float Factor { get; set; } = 1f;

        public void ResetSpeed()
        {
            Speed = Vector3.Zero;
        }

        /// <summary>
        /// Moves each axis of the speed towards its MaxSpeed by the size of its acceleration per
        /// second (gravity: acceleration 800, max speed -1800 falls faster and faster down to -1800).
        /// Where the speed is above its limit, the override deceleration (when set on that axis) is used instead.
        /// </summary>
        public void Update(float deltaTime)
        {
            Vector3 speed = Speed;
            Vector3 deceleration = OverrideDeceleration ?? Vector3.Zero;
            speed.X = UpdateSpeed(deltaTime, speed.X, Acceleration.X, deceleration.X != 0f ? deceleration.X : Acceleration.X, MaxSpeed.X);
            speed.Y = UpdateSpeed(deltaTime, speed.Y, Acceleration.Y, deceleration.Y != 0f ? deceleration.Y : Acceleration.Y, MaxSpeed.Y);
            speed.Z = UpdateSpeed(deltaTime, speed.Z, Acceleration.Z, deceleration.Z != 0f ? deceleration.Z : Acceleration.Z, MaxSpeed.Z);
            Speed = speed;
        }

        /// <summary>
        /// One axis of the update: the speed moves towards maxSpeed by acceleration per second, or by
        /// deceleration per second where it is above maxSpeed (or the other way).
        /// </summary>
        public static float UpdateSpeed(float deltaTime, float speed, float acceleration, float deceleration, float maxSpeed)
        {
            bool slowingDown = Math.Abs(speed) > Math.Abs(maxSpeed) || Math.Sign(speed) == -Math.Sign(maxSpeed);
            float step = Math.Abs(slowingDown ? deceleration : acceleration) * deltaTime;
            if (Math.Abs(maxSpeed - speed) <= step)
                return maxSpeed;
            return speed + Math.Sign(maxSpeed - speed) * step;
        }

    }
}
