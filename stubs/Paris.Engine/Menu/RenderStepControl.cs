// Stand-in for the game engine: a menu object that calls back into the game at its place in the
// menu's drawing order.
using System;

namespace Paris.Engine.Menu
{
    public class RenderStepControl : MenuObject
    {
        public Action RenderStepCallback { get; set; }

        public override void Render()
        {
            if (!Visible)
                return;
            RenderStepCallback?.Invoke();
            base.Render();
        }
    }
}
