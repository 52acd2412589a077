// Stand-in for the game engine: a game object drawn by an animator; the animator's messages reach it.
using Microsoft.Xna.Framework;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Graphics.Playfield;

namespace Paris.Engine.GameObject
{
    public class AnimatedGameObject : GameObject2d, IAnimatedGameObject
    {
        private Animator2d _animator;

        public AnimatedGameObject()
        {
            Animator = new Animator2d();
        }

        public Animator2d Animator
        {
            get { return _animator; }
            set
            {
                if (_animator != null)
                {
                    _animator.CustomMessageTriggered -= OnCustomMessage;
                    _animator.StringMessageTriggered -= OnStringMessage;
                }
                _animator = value;
                if (_animator != null)
                {
                    _animator.CustomMessageTriggered += OnCustomMessage;
                    _animator.StringMessageTriggered += OnStringMessage;
                }
            }
        }

        /// <summary>Path of the animation set the animator plays.</summary>
        public virtual string AnimationSet { get; set; } = "";

        public Color AnimationColor { get; set; } = Color.White;

        public RenderOrientation3D AnimatorOrientation { get; set; }

        /// <summary>The zone around the object where its sounds are heard.</summary>
        public Rectangle AudibilityZone { get; set; }

        public bool EnableAnimationMessagesOnStart { get; set; } = true;

        public bool ReenableAnimationMessagesOnPlayAnimation { get; set; }

        public bool FaceRightOnStart { get; set; } = true;

        public bool VerticalFlipped
        {
            get { return Animator.VerticalFlipped; }
            set { Animator.VerticalFlipped = value; }
        }

        /// <summary>Offset of the drawing from the position.</summary>
        public Vector3 AnimationOffset { get; set; }

        /// <summary>Scale of the drawing.</summary>
        public float Scale { get; set; } = 1f;

        /// <summary>The animation is held on its frame.</summary>
        public bool Paused
        {
            get { return Animator.Paused; }
            set { Animator.Paused = value; }
        }

        /// <summary>Mirrored: drawn facing left.</summary>
        public override bool HorizontalFlipped
        {
            get { return Animator.HorizontalFlipped; }
            set { Animator.HorizontalFlipped = value; }
        }

        /// <summary>True when the other object is on the side this one faces.</summary>
        public bool IsFacing(GameObject2d other)
        {
            if (other == null)
                return false;
            return IsFacingRight ? other.Position.X >= Position.X : other.Position.X <= Position.X;
        }

        public bool IsAudibleOnScreen { get; private set; }

        public override void Init()
        {
            base.Init();
            HorizontalFlipped = !FaceRightOnStart;
            Animator.SetPosition(Position);
        }

        public virtual void PlayAnimation(string animation, bool keepFrame = false, float speed = 1f)
        {
            Animator.Play(animation, false, speed);
        }

        public void StopAnimation()
        {
            Animator.Paused = true;
        }

        public void ResumeAnimation()
        {
            Animator.Paused = false;
        }

        /// <summary>Whether the object's sounds are heard: its audibility zone is in the camera's view.</summary>
        public virtual bool ComputeAudibleOnScreen()
        {
            GameCamera2d camera = Scene?.CurrentCamera;
            if (camera == null)
                return false;
            Rectangle zone = AudibilityZone;
            zone.Offset((int)Position.X, (int)(Position.Y - Position.Z));
            return camera.GetScreenZone().Intersects(zone);
        }

        public void RecomputeVisibleAudibleOnScreen()
        {
            IsAudibleOnScreen = ComputeAudibleOnScreen();
        }

        private void OnCustomMessage(object sender, AnimationCustomMessageEventArgs e)
        {
            AnimationCustomMessageReceived(_animator, e.Message);
        }

        private void OnStringMessage(object sender, AnimationStringMessageEventArgs e)
        {
            AnimationStringMessageReceived(_animator, e.Message);
        }

        public virtual void AnimationCustomMessageReceived(Animator2d animator, AnimationCustomMessage message)
        {
        }

        public virtual void AnimationStringMessageReceived(Animator2d animator, string messageName)
        {
        }

        /// <summary>The frame of the current animation, on screen.</summary>
        public Rectangle GetFullFrameRect()
        {
            return Animator.GetCurrentFrameRect();
        }

        public override Rectangle GetVisibilityZone()
        {
            return GetFullFrameRect();
        }

        /// <summary>Where the named anchor of the current frame is, or null when the frame has no such anchor.</summary>
        public Vector3? GetAnchorPoint(string name, bool global = true, bool withHeight = false)
        {
            Vector2 position = Vector2.Zero;
            if (!Animator.TryGetAnchorPointByName(name, out position, global))
                return null;
            return new Vector3(position.X, position.Y, withHeight ? Position.Z : 0f);
        }

        public override int GetAttackBoxCount()
        {
            return Animator.GetAttackBoxCount();
        }

        public virtual Animator2dData.HitBox GetAttackBoxInfo(int index)
        {
            return Animator.GetAttackBoxInfo(index);
        }

        public virtual string GetAttackBoxName(int index)
        {
            return Animator.GetAttackBoxName(index);
        }

        public override Rectangle GetAttackBox(int index, bool global = true)
        {
            return Animator.GetAttackBox(index, global);
        }

        /// <summary>The area all the attack boxes of the named animation reach.</summary>
        public virtual Rectangle GetAnimationAttackReach(Animator2d attackAnimator, string animName)
        {
            int animationID;
            if (!attackAnimator.TryGetAnimationByName(animName, out animationID))
                return Rectangle.Empty;
            return attackAnimator.GetAttackBoxReach(animationID, "");
        }

        public override int GetVulnerabilityBoxCount()
        {
            return Animator.CurrentFrame.VulnerabilityBoxes.Count;
        }

        public virtual Animator2dData.HitBox GetVulnerabilityBoxInfo(int index)
        {
            return index >= 0 && index < GetVulnerabilityBoxCount() ? Animator.CurrentFrame.VulnerabilityBoxes[index] : null;
        }

        public override Rectangle GetVulnerabilityBox(int index, bool global = true)
        {
            return Animator.GetVulnerabilityBox(index, global);
        }

        /// <summary>The box around all the vulnerability boxes of the current frame.</summary>
        public Rectangle GetVulnerabilityBoxesBounds(bool global = true)
        {
            Rectangle bounds = Rectangle.Empty;
            for (int i = 0; i < GetVulnerabilityBoxCount(); i++)
                bounds = bounds == Rectangle.Empty ? GetVulnerabilityBox(i, global) : Rectangle.Union(bounds, GetVulnerabilityBox(i, global));
            return bounds;
        }

        /// <summary>The kind of the vulnerability box (its default kind).</summary>
        public virtual CollisionFlag GetVulnerabilityBoxType(int index)
        {
            return GetVulnerabilityBoxDefaultType();
        }

        /// <summary>Width and height of the current frame, the reach of its vulnerability.</summary>
        public virtual Vector2 VulnerabilityRange
        {
            get
            {
                Rectangle frame = Animator.GetCurrentFrameRect(false);
                return new Vector2(frame.Width, frame.Height);
            }
        }

        public virtual CollisionFlag GetAttackBoxDefaultType()
        {
            return CollisionFlag.None;
        }

        /// <summary>The kind of the object's vulnerability boxes: boxes that hits (blows and blasts) hurt.</summary>
        public virtual CollisionFlag GetVulnerabilityBoxDefaultType()
        {
            return CollisionFlag.Hurt;
        }

        public override void Tick(float deltaTime)
        {
            Animator.SetPosition(Position);
            Animator.Tick(deltaTime);
            base.Tick(deltaTime);
        }

        public override void Render()
        {
            Animator.Render();
            base.Render();
        }
    }
}
