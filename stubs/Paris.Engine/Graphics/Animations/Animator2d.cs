// Stand-in for the game engine: plays a 2D animation of an animation set. The animation sets are
// content that is not here, so it shows nothing.
using Microsoft.Xna.Framework;

namespace Paris.Engine.Graphics.Animations
{
    public class Animator2d
    {
        public string AnimationSetPath { get; set; }

        public int CurrentAnimationID { get; set; }

        public Vector2 Position { get; private set; }

        public bool Visible { get; set; } = true;

        public void SetPosition(Vector2 position)
        {
            Position = position;
        }

        public void Tick(float deltaTime)
        {
        }

        public void Render()
        {
        }
    }
}
