/*
 * Unfreezes the enemy's current animation by clearing its Paused flag, undoing
 * PauseAnimationSpawnAction.
 */
using System.ComponentModel;

namespace Paris.Game.Actor
{
    [DisplayName("Animation Resume")]
    public class ResumeAnimationSpawnAction : SpawnAction
    {
        public override string UIDisplay
        {
            get
            {
                return "Resume current animation";
            }
        }

        public override void Start(Enemy owner)
        {
            owner.Paused = false;
        }
    }
}
