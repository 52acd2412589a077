// Stand-in for the game engine: a menu object that plays an animation of an animation set.
using Microsoft.Xna.Framework;
using Paris.Engine.Graphics.Animations;

namespace Paris.Engine.Menu.Control
{
    public class AnimatedObjectControl : MenuObject
    {
        public Animator2d Animator { get; } = new Animator2d();

        public string AnimationPath
        {
            get { return Animator.AnimationSetPath; }
            set { Animator.AnimationSetPath = value; }
        }

        /// <summary>The animation played when the control is reset.</summary>
        public AnimationID StartAnim { get; set; } = new AnimationID();

        public int ShaderPaletteIndex
        {
            get { return Animator.CurrentShaderPaletteIndex; }
            set { Animator.CurrentShaderPaletteIndex = value; }
        }

        public void PlayAnimation(string animationName)
        {
            Animator.Play(animationName);
        }

        public override void Reset()
        {
            base.Reset();
            if (!StartAnim.IsEmpty)
                Animator.Play(StartAnim.ID);
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            Animator.Tick(deltaTime);
        }

        public override void Render()
        {
            if (!Visible)
                return;
            Animator.SetPosition(Position2D);
            Animator.Render();
            base.Render();
        }

        public Paris.Engine.Graphics.Animations.AnimationTextureID AnimationTexture { get; set; }

        public bool LeftRight { get; set; }

        public float Scale { get; set; }

        public Color StartAnimColor { get; set; }

        public int StartAnimFrame { get; set; }

        public bool StartHorizontalFlipped { get; set; }
    }
}
