// Stand-in for the game engine: a tinted flash effect over an animator.
using System;
using Microsoft.Xna.Framework;
using Paris.Engine.Effects;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Graphics.Shaders;

namespace Paris.Engine
{
    public interface ITintedFlashFX
    {
        bool Active { get; }

        bool Interruptible { get; set; }

        void Init();

        void Uninit();

        void Reset();

        void Tick(float deltaTime);

        void Render(Animator2d animator, float renderPriority);

        /// <summary>The flash animation being played, or null.</summary>
        TintedFlashAnimation Animation { get; }

        void Start(TintedFlashMode mode, Color color, float duration, float fadeDuration, Action onFinished = null);

        void Start(TintedFlashAnimation animation, TintedFlashLoopType loopType);

        void Stop();
    }
}
