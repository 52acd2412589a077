// Stand-in for the game engine: the part of an object that takes damage: whether it can be hurt, its health and its invulnerability time.
using System;

namespace Paris.Engine.Combat
{
    public class DamageTaker
    {
        public IHealthStat HealthStat { get; set; }

        public bool CanBeHurt { get; set; } = true;

        /// <summary>Whether being hurt starts a time of invulnerability.</summary>
        public bool InvulnerableOnHurt { get; set; } = true;

        /// <summary>Whether the sprite blinks while invulnerable.</summary>
        public bool BlinkWhenInvulnerable { get; set; } = true;

        /// <summary>Seconds of invulnerability left.</summary>
        public float InvulnerabilityTimer { get; private set; }

        public bool IsInvulnerable { get { return InvulnerabilityTimer > 0f; } }

        public void StartInvulnerability(float duration)
        {
            if (duration > InvulnerabilityTimer)
                InvulnerabilityTimer = duration;
        }

        /// <summary>Ends the invulnerability; with resetCanBeHurt, the object can be hurt again.</summary>
        public void Reset(bool resetCanBeHurt)
        {
            InvulnerabilityTimer = 0f;
            if (resetCanBeHurt)
                CanBeHurt = true;
        }

        public void Tick(float deltaTime)
        {
            if (InvulnerabilityTimer > 0f)
                InvulnerabilityTimer = Math.Max(0f, InvulnerabilityTimer - deltaTime);
        }
    }
}
