using System.Collections.Generic;

namespace Paris.Game.Data
{
    /// <summary>
    /// The attacks of an enemy attack, in the order they chain.
    /// </summary>
    public class EnemyAttackInfoList : List<CharacterAttackInfo>
    {
        public EnemyAttackInfoList()
        {
        }

        public EnemyAttackInfoList(IEnumerable<CharacterAttackInfo> attacks) : base(attacks)
        {
        }
    }
}
