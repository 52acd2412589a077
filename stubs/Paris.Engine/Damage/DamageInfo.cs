// Stand-in for the game engine: what one hit does (who gives it, how much damage, how often it repeats).
namespace Paris.Engine.Damage
{
    public class DamageInfo
    {
        public GameObject2d Owner { get; set; }

        /// <summary>Number of the attack that deals the hit (0: none); hits of one attack share it.</summary>
        public int AttackID { get; set; }

        public float Damage { get; set; }

        public DamageFlag DamageProperties { get; set; }

        /// <summary>How the victim reacts to the damage.</summary>
        public DamageReaction Reaction { get; set; }

        public int MultiHitCount { get; set; }

        public float MultiHitDelay { get; set; }

        public bool MultiHitInfinite { get; set; }

        /// <summary>Set once the damage has landed on a victim.</summary>
        public bool HasHit { get; set; }

        /// <summary>Set once the attack was called off: it deals no more damage.</summary>
        public bool IsNullified { get; private set; }

        public void NullifyAttack()
        {
            IsNullified = true;
        }

        /// <summary>Takes the attack up again (a game damage re-reads its attack's stats).</summary>
        public virtual void RefreshAttack(bool newDamageID = true)
        {
            IsNullified = false;
            if (newDamageID)
                HasHit = false;
        }

        public virtual DamageInfo Clone()
        {
            return (DamageInfo)MemberwiseClone();
        }
    }
}
