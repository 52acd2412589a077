using Paris.Engine.GameObject;

namespace Paris.Game.Actor
{
    /// <summary>
    /// The giant in the background of the Silver Surfer fight: he plays the animation of what
    /// the boss makes him do (throw debris, shoot his laser, absorb cosmic energy), for a given
    /// time or once, then goes back to his idle.
    /// </summary>
    public class Galactus : BasicAnimatedGameObject
    {
        public enum GalactusAnimation
        {
            Idle,
            Debris,
            Laser,
            CosmicAbsorptionStart
        }

        public GalactusAnimation CurrentAnimation { get; private set; } = GalactusAnimation.Idle;

        private float _animationTimer;

        public override void Reset()
        {
            base.Reset();
            Play(GalactusAnimation.Idle);
        }

        /// <summary>
        /// Plays the animation; with a duration above 0 it lasts that long, otherwise until it
        /// finishes, and Galactus goes back to his idle after it.
        /// </summary>
        public void Play(GalactusAnimation animation, float duration = 0f)
        {
            CurrentAnimation = animation;
            _animationTimer = duration;
            PlayAnimation(animation.ToString());
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            if (CurrentAnimation == GalactusAnimation.Idle)
            {
                return;
            }

            if (_animationTimer > 0f)
            {
                _animationTimer -= deltaTime;
                if (_animationTimer <= 0f)
                    Play(GalactusAnimation.Idle);
            }
            else if (Animator.Finished)
            {
                Play(GalactusAnimation.Idle);
            }
        }
    }
}
