using System.ComponentModel;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Step that lets the enemy fall from where a drop step put it, with its body on, and
    /// finishes once it is on the ground.
    /// </summary>
    [DisplayName("Fall From Drop Position")]
    public class FallFromDropPositionSpawnAction : SpawnAction
    {
        public override string UIDisplay { get { return "Fall from the drop position"; } }

        public override void Start(Enemy owner)
        {
            owner.BodyComponent.Enabled = true;
        }

        public override bool IsDone(SpawnSequencePlayer player)
        {
            return player.Owner.IsOnGround;
        }
    }
}
