// Stand-in for the game engine: draws a beam from StartPosition to EndPosition as a start piece, a
// repeated middle piece and an end piece, each played by its own animator from one animation set.
// Nothing is drawn here; the three animators are ticked.
using Microsoft.Xna.Framework;

namespace Paris.Engine.Graphics.Animations
{
    public class BeamAnimator
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public Animator2d StartAnimator { get; } = new Animator2d();

        public Animator2d MidAnimator { get; } = new Animator2d();

        public Animator2d EndAnimator { get; } = new Animator2d();

        public int StartSpacing { get; set; }

        public int MidSpacing { get; set; }

        public int EndSpacing { get; set; }

        public Vector2 StartPosition { get; set; }

        public Vector2 EndPosition { get; set; }

        /// <summary>Draws the pieces unrotated, whatever the beam's direction.</summary>
        public bool NoRotation { get; set; }

        public void SetAnimationPaths(string animationSetPath)
        {
            StartAnimator.AnimationSetPath = animationSetPath;
            MidAnimator.AnimationSetPath = animationSetPath;
            EndAnimator.AnimationSetPath = animationSetPath;
        }

        public void Init()
        {
            StartAnimator.Init();
            MidAnimator.Init();
            EndAnimator.Init();
        }

        public void Uninit()
        {
            StartAnimator.Uninit();
            MidAnimator.Uninit();
            EndAnimator.Uninit();
        }

        public void Reset()
        {
            StartAnimator.Reset();
            MidAnimator.Reset();
            EndAnimator.Reset();
        }

        /// <summary>Plays the three pieces again from their start.</summary>
        public void Replay()
        {
            Reset();
        }

        public void Tick(float deltaTime)
        {
            StartAnimator.SetPosition(StartPosition);
            EndAnimator.SetPosition(EndPosition);
            MidAnimator.SetPosition((StartPosition + EndPosition) / 2f);
            StartAnimator.Tick(deltaTime);
            MidAnimator.Tick(deltaTime);
            EndAnimator.Tick(deltaTime);
        }

        public void Render()
        {
        }
    }
}
