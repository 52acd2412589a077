/*
 * Does nothing when it starts and holds the spawn sequence until the enemy's current animation has
 * finished.
 */
using System.ComponentModel;

namespace Paris.Game.Actor
{
    [DisplayName("Animation Wait")]
    public class WaitAnimationSpawnAction : SpawnAction
    {
        public override void Start(Enemy owner)
        {
        }

        public override bool IsDone(SpawnSequencePlayer player)
        {
            return player.Owner.Animator.Finished;
        }

        public override string UIDisplay
        {
            get
            {
                return "Wait until current animation finishes";
            }
        }
    }
}
