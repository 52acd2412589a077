// Stand-in for the game engine: a gauge bar that can move to its new ratio over a time.
namespace Paris.Engine.Menu.Control
{
    public class AnimatedGaugeBar : GaugeBar
    {
        /// <summary>What the bar animates on its way to a new ratio.</summary>
        public enum AnimationMethod
        {
            Value
        }

        /// <summary>The ratio the bar is on its way to.</summary>
        public float TargetRatio { get; private set; }

        private float _startRatio;
        private float _duration;
        private float _time;

        /// <summary>Moves the bar to <paramref name="ratio"/> over <paramref name="duration"/> seconds (at once for 0).</summary>
        public void SetRatio(float ratio, float duration, AnimationMethod method)
        {
            _startRatio = Ratio;
            TargetRatio = ratio;
            _duration = duration;
            _time = 0f;
            if (duration <= 0f)
                SetRatio(ratio);
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            if (_duration > 0f && _time < _duration)
            {
                _time += deltaTime;
                float t = _time >= _duration ? 1f : _time / _duration;
                SetRatio(_startRatio + (TargetRatio - _startRatio) * t);
            }
        }
    }
}
