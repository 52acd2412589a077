// Stand-in for the game engine: the list of the game's stages, and the switch to one of them.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine.Context;

namespace Paris.Engine.Stages
{
    public class StageList
    {
        public static StageList Singleton { get; set; } = new StageList();

        public List<StageData> Items { get; set; } = new List<StageData>();

        /// <summary>The stage last switched to.</summary>
        public StageData CurrentStage { get; private set; }

        public StageData GetStageDataByName(string name)
        {
            foreach (StageData stage in Items)
            {
                if (stage.Name == name)
                    return stage;
            }
            return null;
        }

        /// <summary>Makes the stage the current one and switches to the stage context that plays it.</summary>
        public void SwitchToStage(StageData stage, bool fade, bool sendToClients)
        {
            CurrentStage = stage;
            if (fade)
                ContextManager.Singleton.SwitchToContext(typeof(Stage).AssemblyQualifiedName, 1f, Color.Black, false, sendToClients);
            else
                ContextManager.Singleton.SwitchToContext(typeof(Stage).AssemblyQualifiedName);
        }
    }
}
