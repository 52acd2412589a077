using Paris.Game.Attacks;

namespace Paris.Game.System.Attacks
{
    /// <summary>
    /// An AttackID whose attack must be of type T (a melee, projectile, enemy... attack).
    /// </summary>
    public class DerivedAttackID<T> : AttackID, IDerivedAttackID where T : AttackStats
    {
        public DerivedAttackID()
        {
        }

        public DerivedAttackID(global::System.Guid id) : base(id)
        {
        }

        public DerivedAttackID(string name) : base(name)
        {
        }

        public global::System.Type AttackType => typeof(T);

        /// <summary>The attack's stats, or null when the ID is empty or names an attack of another type.</summary>
        public new T GetAttack()
        {
            return base.GetAttack() as T;
        }

        public bool CanSelectAttack(AttackStats attack)
        {
            return attack is T;
        }

        public AttackStats GetAttack(AttackStats attack)
        {
            return attack as T;
        }

        public DerivedAttackID<T> Clone()
        {
            return Name != null && ID == global::System.Guid.Empty ? new DerivedAttackID<T>(Name) : new DerivedAttackID<T>(ID);
        }
    }
}
