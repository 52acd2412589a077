using Microsoft.Xna.Framework;
using Paris.Engine;

namespace Paris.Game.System.Components
{
    /// <summary>
    /// An overlay drawn through a distortion renderer (a stretching web rope): placed at Offset
    /// from its owner, sorted PriorityOffset in front of it.
    /// </summary>
    public class DistortionOverlayComponent : OverlayComponent
    {
        /// <summary>Made with the component: its owners set it up before they add and Init the component.</summary>
        public DistortionRenderer DistortionRenderer { get; } = new DistortionRenderer();

        public Vector3 Offset { get; set; }

        public float PriorityOffset { get; set; }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            if (CanTrackOwner && Owner != null && Animator != null)
                Animator.SetPosition(new Vector2(Owner.Position.X + Offset.X, Owner.Position.Y + Offset.Y - Offset.Z));
        }

        public override void Render(float priority)
        {
            if (Visible && DistortionRenderer != null)
                DistortionRenderer.Render(priority + PriorityOffset);
        }
    }
}
