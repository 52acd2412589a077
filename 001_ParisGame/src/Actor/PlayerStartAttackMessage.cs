using Paris.Engine.Messaging;
using Paris.Game.Attacks;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Tells listeners that a player started an attack, and which.
    /// </summary>
    public class PlayerStartAttackMessage : MessageExtraInfo
    {
        public PlayerStartAttackMessage(MeleeAttackStats attack)
        {
            Attack = attack;
        }

        public MeleeAttackStats Attack { get; }
    }
}
