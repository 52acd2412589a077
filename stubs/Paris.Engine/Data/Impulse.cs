// Stand-in for the game engine: a push given to a body: a starting speed and the deceleration that stops it.
using System;

namespace Paris.Engine.Data
{
    public struct Impulse : ICloneable
    {
        public Impulse(float speed, float deceleration)
        {
            Speed = speed;
            Deceleration = deceleration;
        }

        public float Speed { get; set; }

        public float Deceleration { get; set; }

        /// <summary>True when the impulse pushes nothing.</summary>
        public bool IsEmpty { get { return Speed == 0f; } }

        public object Clone()
        {
            return new Impulse(Speed, Deceleration);
        }
    }
}
