/*
 * Wraps an attack result as message extra info, rebuilt around a given victim.
 */
using Paris.Engine;
using Paris.Engine.Messaging;
using Paris.Game.Combat;

namespace Paris.Game.Actor
{
    public class SecondaryQueenHitMessageExtraInfo : MessageExtraInfo
    {
        public AttackResultEx AttackResultInfo;

        public SecondaryQueenHitMessageExtraInfo(GameObject2d victim, AttackResultEx attackResult)
        {
            // Builds a new AttackResultEx for the passed victim from the source result's damage
            // info and result value, so the stored result names this victim.
            AttackResultInfo = new AttackResultEx(victim, attackResult.DamageInfoEx)
            {
                Result = attackResult.Result
            };
        }
    }
}
