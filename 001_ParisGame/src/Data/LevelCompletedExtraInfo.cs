using System.Collections.Generic;
using Paris.Engine.Messaging;

namespace Paris.Game.Data
{
    /// <summary>
    /// The results of a finished stage, sent with the level-completed message and shown by the end
    /// results.
    /// </summary>
    public class LevelCompletedExtraInfo : MessageExtraInfo
    {
        public bool MissionClear { get; set; }

        public int EnemiesDefeated { get; set; }

        public float TimeInStage { get; set; }

        /// <summary>The player whose award gets a victory voice, or 255 for none.</summary>
        public byte AwardWinnerPlayerID { get; set; } = 255;

        /// <summary>One entry per player.</summary>
        public List<LevelCompletedPlayerExtraInfo> PlayerExtraInfo { get; set; } = new List<LevelCompletedPlayerExtraInfo>();
    }
}
