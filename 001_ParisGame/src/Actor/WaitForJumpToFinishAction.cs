/*
 * Does nothing when it starts and holds the spawn sequence until the enemy's jump fall is done. It
 * has no settings, so Read and Write are empty.
 */
using System.ComponentModel;

namespace Paris.Game.Actor
{
    [DisplayName("Wait for jump to finish")]
    public class WaitForJumpToFinishAction : SpawnAction
    {
        public override string UIDisplay
        {
            get
            {
                return "Wait for jump to finish";
            }
        }

        public override void Start(Enemy owner)
        {
        }

        public override bool IsDone(SpawnSequencePlayer player)
        {
            return player.Owner.IsDoneJumpFall;
        }

        public override void Read(global::System.IO.BinaryReader reader)
        {
        }

        public override void Write(global::System.IO.BinaryWriter writer)
        {
        }
    }
}
