/*
 * Freezes the enemy's current animation by setting its Paused flag when the action starts.
 */
using System.ComponentModel;

namespace Paris.Game.Actor
{
    [DisplayName("Animation Pause")]
    public class PauseAnimationSpawnAction : SpawnAction
    {
        public override string UIDisplay
        {
            get
            {
                return "Pause curren animation";
            }
        }

        public override void Start(Enemy owner)
        {
            owner.Paused = true;
        }
    }
}
