/*
 * Runs a short animation sequence driven by calls from the linked enemy. InitializeSpawning shows
 * the idle pose and StartSpawning plays the spawn animation and shakes the camera. Tick then
 * watches the animator: when the spawn animation ends it plays PostSpawnAnim if that is valid, and
 * when that ends, or right away if there is none, the spawner can deactivate itself. _isSpawning
 * and _isPostSpawning mark which animation Tick is waiting on, and at most one of them is true at
 * a time.
 */
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine.Attributes;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Input;
using Paris.Engine.Scene;

namespace Paris.Game.Actor
{
    /// <summary>
    /// An animated level object that an enemy links to through its SpawnerHandle (a hatch, a
    /// portal...). It waits in its idle animation while the enemy is hidden, and plays its spawn
    /// animation, shaking the camera, when the enemy starts spawning.
    /// </summary>
    public class AnimatedEnemySpawner : AnimatedGameObject
    {
        protected const string CATEGORY_ANIMATED_SPAWNER = "Animated Spawner";

        [GameObjectAttributes]
        [Category(CATEGORY_ANIMATED_SPAWNER)]
        [Description("Deactivate the spawner once its spawn (and post spawn) animation has finished.")]
        public bool DeactivateOnAnimationFinished { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_ANIMATED_SPAWNER)]
        public float FreezeDuration { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_ANIMATED_SPAWNER)]
        [Description("The animation to wait in until the linked enemy spawns.")]
        public AnimationID IdleAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_ANIMATED_SPAWNER)]
        [Description("The frame of the idle animation to start on.")]
        public int IdleStartingFrame { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_ANIMATED_SPAWNER)]
        public bool ManageEnemyAnimations { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_ANIMATED_SPAWNER)]
        public Vector3 Offset { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_ANIMATED_SPAWNER)]
        [Description("Keep the idle animation paused until the linked enemy spawns.")]
        public bool PauseAnimatorBeforeSpawning { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_ANIMATED_SPAWNER)]
        [Description("The animation to play once the spawn animation has finished; blank to stay on the spawn animation.")]
        public AnimationID PostSpawnAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_ANIMATED_SPAWNER)]
        public AnimationID PostSpawnOverlayAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_ANIMATED_SPAWNER)]
        [Description("The duration in seconds to shake the screen when the spawn starts. 0 = no shake.")]
        public float ShakeDuration { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_ANIMATED_SPAWNER)]
        [Description("The intensity in pixels to shake the screen when the spawn starts.")]
        public Vector2 ShakeIntensity { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_ANIMATED_SPAWNER)]
        [Description("The animation to play when the linked enemy starts spawning.")]
        public AnimationID SpawnAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_ANIMATED_SPAWNER)]
        public float SpawnDuration { get; set; }

        /// <summary>
        /// True from StartSpawning until Tick sees the spawn animation finish.
        /// </summary>
        private bool _isSpawning;
        /// <summary>
        /// True while the post-spawn animation plays; set only by Tick once the spawn animation has
        /// ended.
        /// </summary>
        private bool _isPostSpawning;

        public override void Init()
        {
            base.Init();

            // The three AnimationIDs this class plays take this object's Animator as their Source,
            // after base.Init has run.
            IdleAnim.Source = Animator;
            SpawnAnim.Source = Animator;
            PostSpawnAnim.Source = Animator;
        }

        public override void Reset()
        {
            base.Reset();

            _isSpawning = false;
            _isPostSpawning = false;
        }

        /// <summary>
        /// Called by the linked enemy when it starts waiting hidden: the spawner shows its idle
        /// animation from IdleStartingFrame, paused if asked.
        /// </summary>
        public void InitializeSpawning()
        {
            // Clearing both flags stops Tick from acting on a spawn that was still running when
            // the enemy hid again.
            _isSpawning = false;
            _isPostSpawning = false;
            // Makes the spawner show again even if an earlier run deactivated it through
            // DeactivateOnAnimationFinished.
            Active = true;
            Visible = true;

            if (IdleAnim.IsValid)
            {
                PlayAnimation(IdleAnim.ID);
                // The frame is set after PlayAnimation has selected the idle animation, so the
                // idle starts at IdleStartingFrame.
                Animator.CurrentFrameID = IdleStartingFrame;
            }

            // Applied even when IdleAnim is not valid, so whatever animation is current is held as
            // well.
            Animator.Paused = PauseAnimatorBeforeSpawning;
        }

        /// <summary>
        /// Called by the linked enemy when it starts spawning: the spawn animation plays and the
        /// camera shakes for ShakeDuration.
        /// </summary>
        public void StartSpawning()
        {
            // Unpausing first undoes PauseAnimatorBeforeSpawning, so the spawn animation can run
            // to its end for Tick to detect.
            Animator.Paused = false;
            _isSpawning = true;
            _isPostSpawning = false;

            // With no valid SpawnAnim the current animation keeps playing, and Tick treats its end
            // as the end of the spawn.
            if (SpawnAnim.IsValid)
            {
                PlayAnimation(SpawnAnim.ID);
            }

            // No shake for a zero or negative duration or when no scene is active. The rumble,
            // input type and last argument are fixed at off, touch and 0.
            if (ShakeDuration > 0f && Scene2d.Active != null)
            {
                Scene2d.Active.ApplyGeneralCameraShake(ShakeIntensity, ShakeDuration, RumbleLevel.Off, ParisInputType.Touch, 0);
            }
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            // Example with a valid PostSpawnAnim and DeactivateOnAnimationFinished set: the spawn
            // animation ends, this branch starts the post-spawn animation, and a later tick sees
            // that finish and clears Active. Because the branches are else-if, the post-spawn end
            // is never tested on the tick that starts it.
            if (_isSpawning && Animator.Finished)
            {
                _isSpawning = false;

                if (PostSpawnAnim.IsValid)
                {
                    PlayAnimation(PostSpawnAnim.ID);
                    // Set after PlayAnimation, so the Finished that the second branch tests on
                    // later ticks belongs to the post-spawn animation.
                    _isPostSpawning = true;
                }
                else if (DeactivateOnAnimationFinished)
                {
                    // With no post-spawn animation, deactivation happens on the same tick the
                    // spawn animation ends.
                    Active = false;
                }
            }
            else if (_isPostSpawning && Animator.Finished)
            {
                _isPostSpawning = false;

                if (DeactivateOnAnimationFinished)
                {
                    Active = false;
                }
            }
        }
    }
}
