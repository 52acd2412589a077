/*
 * Picks the grab multi-hit stats from the next step of the current enemy attack, rejecting throws.
 */
using Paris.Game.Attacks;

namespace Paris.Game.Actor
{
    public class EnemyGrabber : Enemy
    {
        protected override MeleeAttackStats GetGrabMultiHit()
        {
			if(CurrentEnemyAttack != null && CurrentEnemyAttack.AttackList.Count > CurrentAttackStep + 1)
			{
				var grabMultiHit = (MeleeAttackStats)CurrentEnemyAttack.AttackList[CurrentAttackStep + 1].AttackID.GetAttack();
				return !IsThrow(grabMultiHit) ? grabMultiHit : null;
			}
			// With no later step, the current attack counts only if it is the grab multi-hit
			// attack.
			return (CurrentAttack == GrabMultiHitAttack.GetAttack()) ? CurrentAttack : null;
        }
    }
}
