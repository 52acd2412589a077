// Stand-in for the game engine: plays the animations of an animation set: it keeps the animation,
// its time and frame, and sends the messages of the frames it reaches. The sets are content that is
// not here, so a missing set is empty: an animation it doesn't hold has no frames and is finished as
// soon as it is played. Nothing is drawn.
// Events (for the object that owns the animator): CustomMessageTriggered and StringMessageTriggered
// fire when a frame's messages are reached while EnableAnimationMessages is on.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Paris.Engine.Graphics.Animations
{
    public class Animator2d
    {
        private static readonly Animator2dData.Frame _noFrame = new Animator2dData.Frame();

        private string _animationSetPath;
        private Animator2dData _data = new Animator2dData();
        private Animator2dData.Animation _animation = new Animator2dData.Animation();
        private int _animationID = -1;
        private float _time;
        private float _globalTime;
        private int _frameID;
        private float _delayTimer;

        public event EventHandler<AnimationCustomMessageEventArgs> CustomMessageTriggered;

        public event EventHandler<AnimationStringMessageEventArgs> StringMessageTriggered;

        /// <summary>Setting it loads the set at that path (an empty set when it is missing).</summary>
        public string AnimationSetPath
        {
            get { return _animationSetPath; }
            set
            {
                _animationSetPath = value;
                _data = (string.IsNullOrEmpty(value) ? null : Animator2dData.Load(value)) ?? new Animator2dData(value);
                _data.Init();
                _animationID = -1;
                _animation = new Animator2dData.Animation();
                Finished = true;
            }
        }

        public Animator2dData AnimationData { get { return _data; } }

        public Vector2 Position2D { get; private set; }

        public float X { get { return Position2D.X; } }

        public float Y { get { return Position2D.Y; } }

        public bool Visible { get; set; } = true;

        /// <summary>Shown and with a frame to show.</summary>
        public bool VisibleAndRendered { get { return Visible && _animation.Frames.Count > 0; } }

        public Color AnimColor { get; set; } = Color.White;

        public float Rotation { get; set; }

        public bool HorizontalFlipped { get; set; }

        public bool VerticalFlipped { get; set; }

        public int CurrentShaderPaletteIndex { get; set; }

        public int CurrentAnimationTextureID { get; set; }

        public Texture2D OverrideTexture { get; set; }

        public bool EnableAnimationMessages { get; set; } = true;

        public bool AudioMessageEnabled { get; set; } = true;

        public float PlaySpeed { get; set; } = 1f;

        /// <summary>Time (seconds) before the played animation starts moving.</summary>
        public float Delay { get; set; }

        public bool Paused { get; set; }

        public bool Finished { get; private set; } = true;

        public bool IsPlayingReversed { get; private set; }

        public Animator2dData.Animation CurrentAnimation { get { return _animation; } }

        /// <summary>The index of the playing animation in the set (-1 when the set doesn't hold it); setting it plays that animation.</summary>
        public int CurrentAnimationID
        {
            get { return _animationID; }
            set
            {
                Animator2dData.Animation animation = value >= 0 && value < _data.Animations.Count ? _data.Animations[value] : new Animator2dData.Animation();
                Start(value >= 0 && value < _data.Animations.Count ? value : -1, animation, false, PlaySpeed);
            }
        }

        /// <summary>The name of the playing animation; setting it plays that animation.</summary>
        public string CurrentAnimationName
        {
            get { return _animation.Name; }
            set { Play(value, false, PlaySpeed); }
        }

        public int CurrentFrameID
        {
            get { return _frameID; }
            set
            {
                _frameID = value;
                _time = GetFrameStartTime(_animation, value);
            }
        }

        public Animator2dData.Frame CurrentFrame { get { return _frameID >= 0 && _frameID < _animation.Frames.Count ? _animation.Frames[_frameID] : _noFrame; } }

        public int CurrentAnimationFrameCount { get { return _animation.Frames.Count; } }

        public float CurrentAnimationDuration { get { return _animation.Duration; } }

        public void Init()
        {
        }

        public void Uninit()
        {
        }

        /// <summary>Back to the start of the playing animation.</summary>
        public void Reset()
        {
            Start(_animationID, _animation, IsPlayingReversed, PlaySpeed);
        }

        public void SetPosition(Vector2 position)
        {
            Position2D = position;
        }

        /// <summary>Placed where a world position shows on screen.</summary>
        public void SetPosition(Vector3 position)
        {
            Position2D = new Vector2(position.X, position.Y - position.Z);
        }

        /// <summary>Stops the animation where it is: it is finished.</summary>
        public void Stop()
        {
            Finished = true;
        }

        public void Play(string animationName, bool reversed = false, float playSpeed = 1f, string animationTextureName = "")
        {
            int index = _data.GetAnimationIndex(animationName);
            Animator2dData.Animation animation = index >= 0 ? _data.Animations[index] : new Animator2dData.Animation { Name = animationName ?? "" };
            Start(index, animation, reversed, playSpeed);
        }

        public void PlayReversed()
        {
            IsPlayingReversed = true;
            Finished = false;
        }

        public void PlayForward()
        {
            IsPlayingReversed = false;
            Finished = false;
        }

        private void Start(int index, Animator2dData.Animation animation, bool reversed, float playSpeed)
        {
            _animationID = index;
            _animation = animation;
            IsPlayingReversed = reversed;
            PlaySpeed = playSpeed;
            _globalTime = 0f;
            _delayTimer = Delay;
            _time = reversed ? animation.Duration : 0f;
            _frameID = reversed ? Math.Max(animation.Frames.Count - 1, 0) : 0;
            Finished = animation.Duration <= 0f;
            if (!reversed && animation.Frames.Count > 0)
                SendMessages(animation.Frames[0]);
        }

        public bool TryGetAnimationByName(string name, out int index)
        {
            index = _data.GetAnimationIndex(name);
            return index >= 0;
        }

        public bool HasAnimationByName(string name)
        {
            return _data.GetAnimationIndex(name) >= 0;
        }

        public float GetAnimationDuration(int animationID)
        {
            return animationID >= 0 && animationID < _data.Animations.Count ? _data.Animations[animationID].Duration : 0f;
        }

        public int GetFrameIDAtTime(float time, int animationID)
        {
            if (animationID < 0 || animationID >= _data.Animations.Count)
                return 0;
            return GetFrameAtTime(_data.Animations[animationID], time);
        }

        public void GetExactTimeInAnimation(ref float time, ref int frameIndex, ref float globalTime)
        {
            time = _time;
            frameIndex = _frameID;
            globalTime = _globalTime;
        }

        public void SetExactTimeInAnimation(float time, int frameIndex, float globalTime)
        {
            _time = time;
            _frameID = frameIndex;
            _globalTime = globalTime;
            Finished = !_animation.Loop && (IsPlayingReversed ? _time <= 0f : _time >= _animation.Duration);
        }

        public void Tick(float deltaTime)
        {
            if (Paused || Finished)
                return;

            if (_delayTimer > 0f)
            {
                _delayTimer -= deltaTime;
                return;
            }

            float duration = _animation.Duration;
            float step = deltaTime * PlaySpeed;
            _globalTime += step;
            _time += IsPlayingReversed ? -step : step;

            if (!IsPlayingReversed && _time >= duration)
            {
                if (_animation.Loop && duration > 0f)
                    _time %= duration;
                else
                {
                    _time = duration;
                    Finished = true;
                }
            }
            else if (IsPlayingReversed && _time <= 0f)
            {
                if (_animation.Loop && duration > 0f)
                    _time = duration + _time % duration;
                else
                {
                    _time = 0f;
                    Finished = true;
                }
            }

            int frame = Finished ? (IsPlayingReversed ? 0 : Math.Max(_animation.Frames.Count - 1, 0)) : GetFrameAtTime(_animation, _time);
            if (frame != _frameID)
            {
                _frameID = frame;
                if (frame < _animation.Frames.Count)
                    SendMessages(_animation.Frames[frame]);
            }
        }

        private void SendMessages(Animator2dData.Frame frame)
        {
            if (!EnableAnimationMessages)
                return;

            foreach (AnimationMessage message in frame.Messages)
            {
                if (message is AnimationCustomMessage custom)
                    CustomMessageTriggered?.Invoke(this, new AnimationCustomMessageEventArgs(custom));
                else if (message is AnimationStringMessage named)
                    StringMessageTriggered?.Invoke(this, new AnimationStringMessageEventArgs(named.Name));
            }
        }

        private static int GetFrameAtTime(Animator2dData.Animation animation, float time)
        {
            float start = 0f;
            for (int i = 0; i < animation.Frames.Count; i++)
            {
                start += animation.Frames[i].Duration;
                if (time < start)
                    return i;
            }
            return Math.Max(animation.Frames.Count - 1, 0);
        }

        private static float GetFrameStartTime(Animator2dData.Animation animation, int frameID)
        {
            float start = 0f;
            for (int i = 0; i < frameID && i < animation.Frames.Count; i++)
                start += animation.Frames[i].Duration;
            return start;
        }

        /// <summary>A box of the animation, placed at the animator (mirrored when flipped).</summary>
        public Rectangle TransformBox(Rectangle box)
        {
            int x = HorizontalFlipped ? -box.Right : box.X;
            int y = VerticalFlipped ? -box.Bottom : box.Y;
            return new Rectangle(x + (int)Position2D.X, y + (int)Position2D.Y, box.Width, box.Height);
        }

        public Rectangle GetCurrentFrameRect(bool global = true)
        {
            Rectangle rect = CurrentFrame.Rect;
            return global ? TransformBox(rect) : rect;
        }

        public int GetAttackBoxCount()
        {
            return CurrentFrame.AttackBoxes.Count;
        }

        public Animator2dData.HitBox GetAttackBoxInfo(int index)
        {
            return index >= 0 && index < CurrentFrame.AttackBoxes.Count ? CurrentFrame.AttackBoxes[index] : null;
        }

        public string GetAttackBoxName(int index)
        {
            return GetAttackBoxInfo(index)?.Name ?? "";
        }

        public Rectangle GetAttackBox(int index, bool global = true)
        {
            Animator2dData.HitBox box = GetAttackBoxInfo(index);
            if (box == null)
                return Rectangle.Empty;
            return global ? TransformBox(box.Box) : box.Box;
        }

        public Rectangle GetVulnerabilityBox(int index, bool global = true)
        {
            if (index < 0 || index >= CurrentFrame.VulnerabilityBoxes.Count)
                return Rectangle.Empty;
            Rectangle box = CurrentFrame.VulnerabilityBoxes[index].Box;
            return global ? TransformBox(box) : box;
        }

        /// <summary>All the attack boxes of that name ("" for the unnamed ones) over the whole animation, in the animation's space.</summary>
        public Rectangle GetAttackBoxReach(int animationID, string boxName)
        {
            Rectangle reach = Rectangle.Empty;
            if (animationID < 0 || animationID >= _data.Animations.Count)
                return reach;

            foreach (Animator2dData.Frame frame in _data.Animations[animationID].Frames)
            {
                foreach (Animator2dData.HitBox box in frame.AttackBoxes)
                {
                    if ((box.Name ?? "") == (boxName ?? ""))
                        reach = reach.IsEmpty ? box.Box : Rectangle.Union(reach, box.Box);
                }
            }
            return reach;
        }

        public int GetAnchorPointCount()
        {
            return CurrentFrame.AnchorPoints.Count;
        }

        public Vector2 GetAnchorPoint(int index)
        {
            return index >= 0 && index < CurrentFrame.AnchorPoints.Count ? CurrentFrame.AnchorPoints[index].Position : Vector2.Zero;
        }

        /// <summary>The anchor point of that name in the current frame, in the animation's space (or placed at the animator when global); zero when the frame has none.</summary>
        public bool TryGetAnchorPointByName(string name, out Vector2 position, bool global = false)
        {
            position = Vector2.Zero;
            foreach (Animator2dData.AnchorPoint anchor in CurrentFrame.AnchorPoints)
            {
                if (anchor.Name == name)
                {
                    position = global ? Position2D + new Vector2(HorizontalFlipped ? -anchor.Position.X : anchor.Position.X, anchor.Position.Y) : anchor.Position;
                    return true;
                }
            }
            return false;
        }

        /// <summary>There is no graphics device: nothing is drawn.</summary>
        public void Render()
        {
        }

        /// <summary>Drawn at a render depth: nothing is drawn either.</summary>
        public void Render(float depth)
        {
        }

        /// <summary>Drawn at a screen position and a render depth: nothing is drawn either.</summary>
        public void Render(Vector2 position, float depth)
        {
        }

        /// <summary>A frame of an animation drawn at a screen position and a render depth: nothing is drawn either.</summary>
        public void Render(Vector2 position, float depth, int animationID, int frameID)
        {
        }
    }
}
