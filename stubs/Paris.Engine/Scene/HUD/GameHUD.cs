// Stand-in for the game engine: the HUD of a scene, with its button prompts; it can be paused.
using Paris.Engine.Menu;

namespace Paris.Engine.Scene.HUD
{
    public class GameHUD : ParisObject
    {
        public ButtonDisplay ButtonDisplay { get; } = new ButtonDisplay();

        public bool Paused { get; set; }

        public virtual void Init()
        {
        }

        public virtual void Tick(float deltaTime)
        {
        }

        public virtual void Render()
        {
        }

        public virtual void Uninit()
        {
        }
    }
}
