// Stand-in for the game engine: a tinted flash drawn with the standard shader (timed here; nothing is drawn).
using System;
using Microsoft.Xna.Framework;
using Paris.Engine.Effects;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Graphics.Shaders;

namespace Paris.Engine
{
    public class StandardTintedFlashFX : ITintedFlashFX
    {
        private float _timeLeft;
        private Action _onFinished;

        public StandardTintedFlashFX(Shader shader)
        {
            Shader = shader;
        }

        public Shader Shader { get; }

        public TintedFlashMode Mode { get; private set; }

        public Color Color { get; private set; }

        public bool Active { get; private set; }

        public TintedFlashAnimation Animation { get; private set; }

        public TintedFlashLoopType LoopType { get; private set; }

        public bool Interruptible { get; set; }

        public void Init()
        {
        }

        public void Uninit()
        {
            Active = false;
        }

        public void Reset()
        {
            Active = false;
            _timeLeft = 0f;
            _onFinished = null;
            Animation = null;
        }

        public void Tick(float deltaTime)
        {
            if (!Active)
                return;
            _timeLeft -= deltaTime;
            if (_timeLeft <= 0f)
            {
                Action onFinished = _onFinished;
                Reset();
                onFinished?.Invoke();
            }
        }

        public void Render(Animator2d animator, float renderPriority)
        {
        }

        public void Start(TintedFlashMode mode, Color color, float duration, float fadeDuration, Action onFinished = null)
        {
            if (Active && !Interruptible)
                return;
            Mode = mode;
            Color = color;
            _timeLeft = duration + fadeDuration;
            _onFinished = onFinished;
            Active = true;
        }

        /// <summary>Plays the flash animation: once it has run its durations, or for ever when it loops.</summary>
        public void Start(TintedFlashAnimation animation, TintedFlashLoopType loopType)
        {
            Reset();
            if (animation == null)
                return;
            Animation = animation;
            Mode = animation.Mode;
            LoopType = loopType;
            float duration = animation.FrameDuration * animation.Colors.Length;
            foreach (float part in animation.Durations)
                duration += part;
            _timeLeft = loopType == TintedFlashLoopType.Once ? duration : float.PositiveInfinity;
            Active = true;
        }

        public void Stop()
        {
            Reset();
        }
    }
}
