/*
 * Plays the animation whose ID the enemy holds in SpawnSequenceCustomAnimation, so each enemy can
 * supply its own spawn animation.
 */
using Microsoft.Xna.Framework;
using System.ComponentModel;

namespace Paris.Game.Actor
{
    [DisplayName("Animation Play Custom Spawn")]
    public class PlayCustomSpawnAnimationSpawnAction : SpawnAction
    {
        public override string UIDisplay
        {
            get
            {
                return "Play custom spawn animation '";
            }
        }

        public override void Start(Enemy owner)
        {
            owner.PlayAnimation(owner.SpawnSequenceCustomAnimation.ID, false, 1);
        }
    }
}
