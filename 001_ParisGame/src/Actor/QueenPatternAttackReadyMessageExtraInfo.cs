/*
 * Carries a queen reference and a pattern attack index as extra info attached to a message.
 */
using Paris.Engine.Messaging;

namespace Paris.Game.Actor
{
    public class QueenPatternAttackReadyMessageExtraInfo : MessageExtraInfo
    {
        public QueenOfAnnihilation.Queen Queen;
        /// <summary>
        /// Index of the pattern attack; nothing here checks its range.
        /// </summary>
        public int PatternAttackIndex;

        public QueenPatternAttackReadyMessageExtraInfo(QueenOfAnnihilation.Queen queen, int patternAttackIndex)
        {
            Queen = queen;
            PatternAttackIndex = patternAttackIndex;
        }
    }
}
