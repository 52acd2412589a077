// Stand-in for the game engine: the context that plays a stage: it holds the stage's scene and ticks it.
using Paris.Engine.Context;
using Paris.Engine.Scene;

namespace Paris.Engine.Stages
{
    public class Stage : Context.Context
    {
        public StageData Data { get; private set; }

        public Scene2d Scene { get; private set; }

        /// <summary>True while one scene of the stage is left for the next.</summary>
        public bool IsSwitchingScene { get; private set; }

        /// <summary>
        /// Starts the current stage of the stage list. Its scenes are editor content that is not
        /// here, so its scene starts empty.
        /// </summary>
        public override void Init()
        {
            base.Init();
            Data = StageList.Singleton.CurrentStage;
            Scene = new Scene2d();
            Scene2d.Active = Scene;
            Scene.Init();
        }

        public override void Uninit()
        {
            Scene?.Uninit();
            base.Uninit();
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            Scene?.Tick(deltaTime);
        }

        public override void Render()
        {
            base.Render();
            Scene?.Render();
        }
    }
}
