using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine.Graphics.Animations;

namespace Paris.Game.Effects
{
    /// <summary>
    /// An after-image trail: while started, it records where the followed animator was and which
    /// frame it showed every interval, keeps the last few records (with interpolated records
    /// between them) and tints them with the colours it was started with.
    /// </summary>
    public class Trail
    {
        public struct TrailElement
        {
            public Vector2 Position;
            public int AnimationID;
            public int FrameID;
            public bool HorizontalFlipped;
            public Color Color;
        }

        private readonly int _size;
        private readonly float _interval;
        private readonly int _interpolationLevel;
        private readonly List<TrailElement> _elements = new List<TrailElement>();
        private Animator2d _animator;
        private Color[] _colors = new Color[0];
        private bool _useIndexedShader;
        private bool _loopColors;
        private int _colorIndex;
        private float _timer;

        public bool Active { get; private set; }

        public IReadOnlyList<TrailElement> Elements => _elements;

        /// <summary>
        /// A trail of seven elements, one every frame at 30 per second, each split in four.
        /// </summary>
        public Trail() : this(7, 1f / 30f, 4)
        {
        }

        public Trail(int size, float interval, int interpolationLevel)
        {
            _size = size;
            _interval = interval;
            _interpolationLevel = interpolationLevel;
        }

        public void Init(bool useIndexedShader)
        {
            _useIndexedShader = useIndexedShader;
        }

        /// <summary>
        /// Sets the animator whose frames the trail copies.
        /// </summary>
        public void Setup(Animator2d animator)
        {
            _animator = animator;
        }

        public void Reset()
        {
            Active = false;
            _elements.Clear();
            _timer = 0f;
            _colorIndex = 0;
        }

        /// <summary>
        /// Starts recording; each new element takes the next colour, going round the colours when
        /// loopColors is set and keeping the last one otherwise.
        /// </summary>
        public void Start(Color[] colors, bool loopColors = false)
        {
            _colors = colors ?? new Color[0];
            _loopColors = loopColors;
            _colorIndex = 0;
            _timer = _interval;
            Active = true;
        }

        /// <summary>
        /// Stops recording; the recorded elements fade out one per interval.
        /// </summary>
        public void Stop()
        {
            Active = false;
        }

        public void Tick(float deltaTime)
        {
            _timer += deltaTime;
            if (_timer < _interval)
            {
                return;
            }
            _timer -= _interval;

            if (Active && _animator != null)
            {
                Record();
            }
            else if (_elements.Count > 0)
            {
                _elements.RemoveAt(0);
            }
        }

        private void Record()
        {
            Color color = Color.White;
            if (_colors.Length > 0)
            {
                color = _colors[_colorIndex];
                if (_colorIndex < _colors.Length - 1)
                    _colorIndex++;
                else if (_loopColors)
                    _colorIndex = 0;
            }

            TrailElement element = new TrailElement
            {
                Position = _animator.Position2D,
                AnimationID = _animator.CurrentAnimationID,
                FrameID = _animator.CurrentFrameID,
                HorizontalFlipped = _animator.HorizontalFlipped,
                Color = color
            };

            if (_elements.Count > 0 && _interpolationLevel > 1)
            {
                TrailElement last = _elements[_elements.Count - 1];
                for (int i = 1; i < _interpolationLevel; i++)
                {
                    TrailElement between = last;
                    between.Position = Vector2.Lerp(last.Position, element.Position, i / (float)_interpolationLevel);
                    _elements.Add(between);
                }
            }

            _elements.Add(element);

            int maxCount = _size * global::System.Math.Max(1, _interpolationLevel);
            while (_elements.Count > maxCount)
            {
                _elements.RemoveAt(0);
            }
        }

        /// <summary>
        /// Draws the recorded elements behind the object (no drawing without a renderer).
        /// </summary>
        public void Render(float renderPriority)
        {
        }
    }
}
