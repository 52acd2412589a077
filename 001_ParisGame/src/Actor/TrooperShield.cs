using Paris.Game.Attacks;
using Paris.Game.System.Attacks;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A trooper's shield known only from its data: whether its charge stops on the playfield and
    /// whether its knock-out hurts its creator.
    /// </summary>
    public class TrooperShield : Enemy
    {
        #region Fields

        public DerivedAttackID<MeleeAttackStats> CreatorDamageAttack { get; set; } = new DerivedAttackID<MeleeAttackStats>();
        public bool DamageCreatorOnKO { get; set; }
        public bool StopChargingOnCollideWithPlayfield { get; set; }

        #endregion
    }
}
