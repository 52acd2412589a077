// Stand-in for the game engine: the context that plays a stage: it holds the stage's scene (read from
// content when there is one) and ticks it.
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
        /// Starts the current stage of the stage list on its first scene, read from content; a scene
        /// whose content is not here starts empty.
        /// </summary>
        public override void Init()
        {
            base.Init();
            Data = StageList.Singleton.CurrentStage;
            Scene = (Data != null && Data.ScenePaths.Count > 0 ? ContextManager.Singleton.LoadContent<Scene2d>(Data.ScenePaths[0]) : null) ?? new Scene2d();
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
