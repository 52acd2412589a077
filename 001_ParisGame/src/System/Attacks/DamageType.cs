using System;
using Paris.Engine.Data;

namespace Paris.Game.System.Attacks
{
    /// <summary>
    /// A kind of damage (normal, burning, electric...): how it hurts, knocks down and which
    /// status effect it can inflict. Listed in GameSettings.DamageTypes, named by DamageTypeID.
    /// </summary>
    public class DamageType
    {
        [Flags]
        public enum ElementalFlag
        {
            Normal = 0,
            Fire = 1,
            Electric = 2,
            Sonic = 4,
            Cosmic = 8
        }

        public string Name { get; set; }

        public ElementalFlag Elemental { get; set; }

        public bool CanBeBlocked { get; set; } = true;
        public bool CanBeParried { get; set; } = true;
        public bool CanKO { get; set; } = true;
        public bool DoesKnockdown { get; set; }
        public bool IsHeavyHit { get; set; }
        public bool IsShieldBreaker { get; set; }

        public float FreezeDuration { get; set; }
        public float HurtDuration { get; set; }
        public float HurtDurationFromEnemy { get; set; }
        public Impulse PushbackImpulse { get; set; } = new Impulse(0, 0);

        public string BurningFXPath { get; set; }
        public int BurningFXPoolSize { get; set; }

        public bool CanInflictSlowed { get; set; }
        public bool CanSlowColorFlash { get; set; }
        public float SlowedDuration { get; set; }
        public string SlowedFXPath { get; set; }
        public int SlowedFXPoolSize { get; set; }

        public bool CanInflictCosmicHold { get; set; }
        public string CosmicHoldFXPath { get; set; }
        public int CosmicHoldFXPoolSize { get; set; }

        /// <summary>A copy that can be changed for one hit without touching the settings.</summary>
        public DamageType Clone()
        {
            return (DamageType)MemberwiseClone();
        }
    }
}
