// Stand-in for the game engine: a visual effect object: it plays its start animation, then "Active", follows
// the object it is linked to, and despawns when its animation ends, its time limit runs out or its link goes.
using System;
using Microsoft.Xna.Framework;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics.Animations;

namespace Paris.Engine.Effects
{
    public class FX : AnimatedGameObject
    {
        private const string DEFAULT_START_ANIMATION = "Start";
        private const string ACTIVE_ANIMATION = "Active";

        private static readonly Random _random = new Random();
        private float _time;
        private bool _wasLinked;

        public AnimationID StartAnimation { get; set; } = new AnimationID();

        public AnimationID EndAnimation { get; set; } = new AnimationID();

        public bool DieOnAnimationFinish { get; set; } = true;

        /// <summary>When set, replaces DieOnAnimationFinish.</summary>
        public bool? OverrideDieOnAnimationFinish { get; set; }

        public bool DieOnTimeLimit { get; set; }

        public float TimeLimitMin { get; set; }

        public float TimeLimitMax { get; set; }

        /// <summary>Seconds the effect lives when DieOnTimeLimit is set.</summary>
        public float CurrentTimeLimit { get; set; }

        public bool Persistent { get; set; }

        public Vector2 ParallaxFactor { get; set; } = Vector2.One;

        /// <summary>The object the effect follows, at LinkAttachmentOffset.</summary>
        public GameObject2d Link { get; set; }

        public Vector3 LinkAttachmentOffset { get; set; }

        /// <summary>Despawns the effect once the object it follows is gone.</summary>
        public bool DieOnPlayerNull { get; set; }

        public override void Init()
        {
            base.Init();
            ForceStart();
        }

        /// <summary>Starts the effect over: its time limit and its start animation.</summary>
        public void ForceStart()
        {
            _time = 0f;
            CurrentTimeLimit = TimeLimitMin + (float)_random.NextDouble() * Math.Max(0f, TimeLimitMax - TimeLimitMin);
            PlayAnimation(StartAnimation.IsEmpty ? DEFAULT_START_ANIMATION : StartAnimation.ID);
        }

        /// <summary>Plays the end animation (the effect then despawns with it), or despawns at once without one.</summary>
        public void Stop()
        {
            if (EndAnimation.IsEmpty || !Animator.HasAnimationByName(EndAnimation.ID))
            {
                Despawn();
                return;
            }
            PlayAnimation(EndAnimation.ID);
            OverrideDieOnAnimationFinish = true;
        }

        /// <summary>Draws the effect on the HUD at a screen position (nothing is drawn here).</summary>
        public void RenderHUD(Vector2 screenPosition)
        {
        }

        public override void Tick(float deltaTime)
        {
            if (Link != null)
            {
                _wasLinked = true;
                Position = Link.Position + LinkAttachmentOffset;
                if (!Link.Active && DieOnPlayerNull)
                    Link = null;
            }
            if (Link == null && _wasLinked && DieOnPlayerNull)
            {
                Despawn();
                return;
            }

            base.Tick(deltaTime);

            _time += deltaTime;
            if (DieOnTimeLimit && _time >= CurrentTimeLimit)
            {
                Despawn();
                return;
            }

            if (Animator.Finished)
            {
                string start = StartAnimation.IsEmpty ? DEFAULT_START_ANIMATION : StartAnimation.ID;
                if (Animator.CurrentAnimationName == start && Animator.HasAnimationByName(ACTIVE_ANIMATION))
                    PlayAnimation(ACTIVE_ANIMATION);
                else if (OverrideDieOnAnimationFinish ?? DieOnAnimationFinish)
                    Despawn();
            }
        }

        public override void Despawn()
        {
            base.Despawn();
            Link = null;
            _wasLinked = false;
            OverrideDieOnAnimationFinish = null;
        }
    }
}
