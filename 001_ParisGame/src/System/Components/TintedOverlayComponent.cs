using Microsoft.Xna.Framework;

namespace Paris.Game.System.Components
{
    /// <summary>
    /// An overlay drawn with its owner's tint (equipment such as a shield), drawn by the owner
    /// at its own priority.
    /// </summary>
    public class TintedOverlayComponent : OverlayComponent
    {
        public TintedOverlayComponent()
        {
            IsCustomRendered = true;
        }

        public Rectangle GetCurrentFrameRect()
        {
            return Animator?.GetCurrentFrameRect() ?? Rectangle.Empty;
        }

        public void RenderAnimator(float priority)
        {
            if (Visible && Animator != null)
                Animator.Render(priority);
        }
    }
}
