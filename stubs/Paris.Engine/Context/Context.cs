// Stand-in for the game engine: a screen of the game, run by the context manager.
using Microsoft.Xna.Framework;

namespace Paris.Engine.Context
{
    public class Context : ParisObject
    {
        public virtual Color ClearColor { get { return Color.Black; } }

        public virtual bool HasCustomRenderPass { get { return false; } }

        public virtual void Init()
        {
        }

        /// <summary>Sets the context up for a showing; the context manager calls it after Init.</summary>
        public virtual void Reset()
        {
        }

        public virtual void Uninit()
        {
        }

        public virtual void Tick(float deltaTime)
        {
        }

        public virtual void Render()
        {
        }
    }
}
