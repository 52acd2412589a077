using System.Collections.Generic;
using Paris.Engine.Stages;
using Paris.Game.Data;

namespace Paris.Game
{
    /// <summary>
    /// A stage of the game: the engine's stage data with the stage's challenges and its cosmic cube.
    /// </summary>
    public class GameStageData : StageData
    {
        public List<ChallengeInfo> Challenges { get; set; } = new List<ChallengeInfo>();

        public CosmicCubeID CosmicCubeID { get; set; } = new CosmicCubeID();
    }
}
