using Paris.Engine;
using Paris.Game.Actor;

namespace Paris.Game.Data
{
    /// <summary>
    /// Names one of an enemy's attacks (EnemyAttackSettings) by its ID, in the melee or the ranged
    /// attacks of the Source enemy.
    /// </summary>
    public class EnemyAttackID : CollectionIDGuidIndexed
    {
        /// <summary>The enemy whose attacks are searched (callers hand it as a ParisObject).</summary>
        public ParisObject Source { get; set; }

        private Enemy SourceEnemy => Source as Enemy;

        /// <summary>Whether the attack is a melee one, and its index in that list; -1 when the source has no such attack.</summary>
        public (bool isMelee, int index) GetIsMeleeAndIndex()
        {
            if (SourceEnemy == null)
                return (false, -1);

            int index = SourceEnemy.MeleeAttacks.FindIndex(attack => attack.ID == ID);
            if (index >= 0)
                return (true, index);

            return (false, SourceEnemy.RangedAttacks.FindIndex(attack => attack.ID == ID));
        }

        /// <summary>The named attack of the source, or null.</summary>
        public EnemyAttackSettings GetAttack()
        {
            (bool isMelee, int index) = GetIsMeleeAndIndex();
            if (index < 0)
                return null;

            return isMelee ? SourceEnemy.MeleeAttacks[index] : SourceEnemy.RangedAttacks[index];
        }
    }
}
