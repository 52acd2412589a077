using System;
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.Localisation;
using Paris.Engine.Messaging;
using Paris.Game.Data;

namespace Paris.Game
{
    /// <summary>
    /// A stage challenge: the messages of the stage are handed to it while it runs; it counts down
    /// RemainingCount from Count and is completed when that reaches zero, or failed instead for a
    /// challenge that fails on a complete count. Once completed or failed it no longer changes.
    /// </summary>
    public class ChallengeInfo : ParisObject
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        /// <summary>How many times the challenge's action must happen.</summary>
        public int Count { get; set; } = 1;

        /// <summary>How many times are still needed; set from Count by Reset.</summary>
        public int RemainingCount { get; set; } = 1;

        public bool Completed { get; set; }

        public bool Failed { get; set; }

        /// <summary>The cosmic cube the challenge gives when completed.</summary>
        public CosmicCubeID CosmicCubeReward { get; set; } = new CosmicCubeID();

        public LocID Title { get; set; } = new LocID();

        public LocID TitleCompleted { get; set; } = new LocID();

        public LocID TitleFailed { get; set; } = new LocID();

        public LocID TitleUpdate { get; set; } = new LocID();

        /// <summary>Whether the challenge can be failed.</summary>
        public virtual bool CanFail
        {
            get { return false; }
        }

        /// <summary>Whether reaching the count fails the challenge rather than completing it.</summary>
        public virtual bool FailOnCountComplete
        {
            get { return false; }
        }

        /// <summary>Whether the progress is shown as "done/count".</summary>
        public virtual bool ShowProgressNumbers
        {
            get { return true; }
        }

        /// <summary>Names the kind of detail text the challenge shows.</summary>
        protected virtual string ChallengeDetailID
        {
            get { return ""; }
        }

        /// <summary>The kinds of message the challenges count.</summary>
        private static readonly int[] CountedMessages =
        {
            MessageType.HitResult, MessageType.CounterAttackResult, MessageType.IsEnemy, MessageType.RoomChange,
            MessageType.UIMenuChange, MessageType.BreakableDeath, MessageType.EnemyTossedInPit
        };

        /// <summary>Starts the challenge with its stage: reset, then handed the messages of the kinds challenges count, until its messages are unlinked.</summary>
        public void Start()
        {
            Reset();
            foreach (int messageType in CountedMessages)
                LinkMessage(messageType);
        }

        /// <summary>Starts the challenge again: nothing done, nothing failed.</summary>
        public virtual void Reset()
        {
            RemainingCount = Count;
            Completed = false;
            Failed = false;
        }

        /// <summary>The values the title text is formatted with: the count first.</summary>
        protected virtual List<object> GetChallengeTitleParams()
        {
            return new List<object> { Count };
        }

        /// <summary>The title text, formatted with the challenge's values.</summary>
        public string GetTitle()
        {
            return string.Format(Title.GetString(), GetChallengeTitleParams().ToArray());
        }

        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);
            if (Completed || Failed)
                return;

            InternalProcessMessage(sender, messageType, param);

            if (!Completed && RemainingCount <= 0)
            {
                if (FailOnCountComplete)
                    Failed = true;
                else
                    Completed = true;
            }
        }

        /// <summary>Counts the message toward the challenge, as the kind of challenge defines.</summary>
        protected virtual void InternalProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
        }
    }
}
