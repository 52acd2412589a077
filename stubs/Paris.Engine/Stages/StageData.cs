// Stand-in for the game engine: the description of a stage (its name, scenes and links to the next ones).
using System;
using System.Collections.Generic;
using Paris.Engine.Audio;
using Paris.Engine.Localisation;

namespace Paris.Engine.Stages
{
    public class StageData
    {
        /// <summary>The stage's ID is its name.</summary>
        public string ID { get { return Name; } }

        public string Name { get; set; } = "";

        public int Index { get; set; }

        public bool IsLastLevel { get; set; }

        /// <summary>The first stage (index 0) is the prologue.</summary>
        public bool IsPrologue { get { return Index == 0; } }

        public LocID LocationName { get; set; } = new LocID("");

        public LocID StageName { get; set; } = new LocID("");

        public string GeneralEnding { get; set; } = "";

        public bool HasCharacterSpecificEnding { get; set; }

        public string Intro { get; set; } = "";

        /// <summary>The names of the stages that follow this one, separated by commas.</summary>
        public string NextStages { get; set; } = "";

        /// <summary>The names NextStages lists, in its order.</summary>
        public string[] GetNextStageNames()
        {
            return NextStages.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }

        public float PostBossResultDelay { get; set; }

        public string RecommendedHeroInternamNames { get; set; } = "";

        public List<string> ScenePaths { get; set; } = new List<string>();

        public int ScoreReward { get; set; }

        public bool SkipGenericIntroVO { get; set; }

        public string StagePrerequisites { get; set; } = "";

        public SoundID TitleCardVO { get; set; }
    }
}
