using Paris.Engine.Graphics.Animations;

namespace Paris.Game.System.Components
{
    /// <summary>
    /// A second animated sprite drawn over its character (a held hammer...), playing animations
    /// of the same names as the character's and following its position and facing.
    /// </summary>
    public class OverlayComponent : CharacterComponent
    {
        public Animator2d Animator { get; private set; }

        public string AnimationSetPath
        {
            get => Animator?.AnimationSetPath;
            set
            {
                if (Animator != null)
                    Animator.AnimationSetPath = value;
            }
        }

        /// <summary>Whether the overlay moves with its owner.</summary>
        public bool CanTrackOwner { get; set; }

        /// <summary>When set, the owner draws the overlay itself and Render skips it.</summary>
        public bool IsCustomRendered { get; set; }

        public bool Visible { get; set; }

        public bool HorizontalFlipped
        {
            get => Animator != null && Animator.HorizontalFlipped;
            set
            {
                if (Animator != null)
                    Animator.HorizontalFlipped = value;
            }
        }

        public int CurrentAnimationTextureID
        {
            get => Animator?.CurrentAnimationTextureID ?? 0;
            set
            {
                if (Animator != null)
                    Animator.CurrentAnimationTextureID = value;
            }
        }

        public virtual void Init()
        {
            Animator = new Animator2d();
        }

        public virtual void Uninit()
        {
            Animator = null;
        }

        public virtual void Tick(float deltaTime)
        {
            if (Animator == null)
                return;
            if (CanTrackOwner && Owner != null)
                Animator.SetPosition(Owner.Position2D);
            Animator.Tick(deltaTime);
        }

        public override void PostTick(float deltaTime)
        {
            Tick(deltaTime);
        }

        /// <summary>Plays the overlay's animation of this name; false when it has none.</summary>
        public bool TryPlay(string animationName, bool keepFrame, float speed)
        {
            if (Animator == null || !Animator.TryGetAnimationByName(animationName, out int _))
                return false;
            Animator.Play(animationName, keepFrame, speed);
            return true;
        }

        public void Stop(bool visible)
        {
            Animator?.Stop();
            Visible = visible;
        }

        public override void Render(float priority)
        {
            if (Visible && !IsCustomRendered && Animator != null)
                Animator.Render();
        }
    }
}
