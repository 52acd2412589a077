/*
 * Challenge that cannot fail and counts distinct breakables destroyed, optionally only those whose
 * level names are in IncludedTargets. Each BreakableDeath message from a Breakable not yet
 * recorded lowers RemainingCount once. Reset sizes Count to the name list when one is given.
 */
using Paris.Engine;
using Paris.Engine.Messaging;
using Paris.Game.Actor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Paris.Game.System.Challenges
{
    public class BreakableDeathChallengeInfo : ChallengeInfo
    {
        [Category("Targets"), Description("If empty, all breakables are tracked. Use breakables's name in level.")]
        public List<string> IncludedTargets { get; set; } = new List<string>();

        private List<Guid> _breakableDeath = new List<Guid>();

        public override bool CanFail
        {
            get { return false; }
        }

        protected override string ChallengeDetailID
        {
            get { return ""; }
        }

        public override void Reset()
        {
            // With a name list, Count is set before base.Reset runs: three listed names give a
            // Count of 3.
            if (IncludedTargets.Count > 0)
                Count = IncludedTargets.Count;
            base.Reset();
            _breakableDeath.Clear();
        }

        protected override List<object> GetChallengeTitleParams()
        {
            return base.GetChallengeTitleParams();
        }

        protected override void InternalProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.InternalProcessMessage(sender, messageType, param);
            if (messageType == (int)MessageType.BreakableDeath)
            {
                Breakable enemy = sender as Breakable;
                if (enemy == null)
                    return;

                // Each breakable is recorded by its Id, so a repeated death message for it is
                // ignored.
                if (_breakableDeath.Contains(enemy.Id))
                    return;

                bool isValid = true;
                // A breakable outside a non-empty name list is neither recorded nor counted.
                if (IncludedTargets.Count > 0 && !IncludedTargets.Contains(enemy.Name))
                    isValid = false;

                if (isValid)
                {
                    _breakableDeath.Add(enemy.Id);
                    RemainingCount--;
                }
            }
        }
    }
}
