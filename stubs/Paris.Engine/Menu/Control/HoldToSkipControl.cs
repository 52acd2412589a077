// Stand-in for the game engine: a prompt that fills while the accept action of the running menu's
// controller is held, and is Triggered on the tick the hold reaches HoldDuration seconds.
using Microsoft.Xna.Framework;
using Paris.Engine.Context;

namespace Paris.Engine.Menu.Control
{
    public class HoldToSkipControl : MenuObject
    {
        public float HoldDuration { get; set; } = 1.0f;

        public float HeldTime { get; private set; }

        public bool Triggered { get; private set; }

        public bool AlwaysRender { get; set; }

        public Vector2 Offset { get; set; }

        public override void Reset()
        {
            base.Reset();
            HeldTime = 0f;
            Triggered = false;
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            BaseController controller = (ContextManager.Singleton?.CurrentContext as MenuContext)?.Controller;
            float heldBefore = HeldTime;
            if (Visible && controller != null && controller.IsTriggered(controller.MenuAccept))
                HeldTime += deltaTime;
            else
                HeldTime = 0f;
            Triggered = heldBefore < HoldDuration && HeldTime >= HoldDuration;
        }
    }
}
