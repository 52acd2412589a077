using Paris.Engine;

namespace Paris.Game.Data
{
    /// <summary>
    /// Names an attack group of an enemy (EnemyAttackGroupSettings) by its ID; the attacks of one
    /// group stand in for each other.
    /// </summary>
    public class EnemyAttackGroupID : CollectionIDGuidIndexed
    {
        public EnemyAttackGroupID Clone()
        {
            return new EnemyAttackGroupID { ID = ID };
        }
    }
}
