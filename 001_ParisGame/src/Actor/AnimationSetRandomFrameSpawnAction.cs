using Paris.Engine.Helper;
using System.ComponentModel;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Step that moves the enemy's current animation to a random time, so that enemies spawned
    /// together do not play in step.
    /// </summary>
    [DisplayName("Animation Set Random Frame")]
    public class AnimationSetRandomFrameSpawnAction : SpawnAction
    {
        public override string UIDisplay { get { return "Set a random animation frame"; } }

        public override void Start(Enemy owner)
        {
            float time = (float)ParisMath.DefaultRandomizer.NextDouble() * owner.Animator.CurrentAnimationDuration;
            owner.Animator.SetExactTimeInAnimation(time, owner.Animator.GetFrameIDAtTime(time, owner.Animator.CurrentAnimationID), time);
        }
    }
}
