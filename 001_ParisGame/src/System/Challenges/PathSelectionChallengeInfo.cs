/*
 * Challenge that cannot fail and completes once the player has left through a room exit leading to
 * TargetScenePath. A RoomChange message from that exit sets a flag. The next UIMenuChange message,
 * while the flag is set, marks the challenge completed. Reset clears the flag.
 */
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Messaging;
using Paris.Engine.Stages;
using System.Collections.Generic;

namespace Paris.Game.System.Challenges
{
    public class PathSelectionChallengeInfo : ChallengeInfo
    {
        [ScenePath]
        public string TargetScenePath { get; set; } = "";

        private bool _wentThroughDesiredPath = false;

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
            base.Reset();
            _wentThroughDesiredPath = false;
        }

        protected override List<object> GetChallengeTitleParams()
        {
            return base.GetChallengeTitleParams();
        }

        protected override void InternalProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.InternalProcessMessage(sender, messageType, param);

            switch (messageType)
            {
                case (int)MessageType.RoomChange:
                    // The sender of RoomChange is assumed to be a RoomExit, and the scene path
                    // must match exactly.
                    if (((RoomExit)sender).TargetScenePath == TargetScenePath)
                        _wentThroughDesiredPath = true;
                    break;
                case (int)MessageType.UIMenuChange:
                    // Completion waits for a UI menu change, and the flag stays set until Reset.
                    if (_wentThroughDesiredPath)
                        Completed = true;
                    break;
            }
        }
    }
}
