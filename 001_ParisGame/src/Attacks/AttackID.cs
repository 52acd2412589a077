using Paris.Engine;

namespace Paris.Game.Attacks
{
    /// <summary>
    /// An attack of the AttackList, named by its Guid (as saved) or, in code, by its name;
    /// GetAttack finds its stats there.
    /// </summary>
    public class AttackID : CollectionIDGuidIndexed
    {
        /// <summary>Damage ID of the damage a status effect deals by itself (no attack hit).</summary>
        public const int StatusEffectDamage = int.MinValue + 1;

        public AttackID()
        {
        }

        public AttackID(global::System.Guid id)
        {
            ID = id;
        }

        /// <summary>The attack of this name in the AttackList.</summary>
        public AttackID(string name)
        {
            Name = name;
        }

        /// <summary>Name of the attack when the ID was made from a name; null otherwise.</summary>
        public string Name { get; }

        public bool IsEmpty => ID == global::System.Guid.Empty && string.IsNullOrEmpty(Name);

        public override int Index => GetAttack() is AttackStats attack ? AttackList.Singleton.GetIndex(attack.ID) : -1;

        /// <summary>The attack's stats, or null when the ID is empty or not in the list.</summary>
        public AttackStats GetAttack()
        {
            if (AttackList.Singleton == null)
                return null;
            if (ID != global::System.Guid.Empty)
                return AttackList.Singleton.GetAttack(ID);
            return string.IsNullOrEmpty(Name) ? null : AttackList.Singleton.GetAttack(Name);
        }

        /// <summary>The attack's stats when they are of type T; null otherwise.</summary>
        public T GetAttack<T>() where T : AttackStats
        {
            return GetAttack() as T;
        }

        public override string ToString()
        {
            return Name ?? ID.ToString();
        }
    }
}
