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

        private Enemy _owner;

        public override void Start(Enemy owner)
        {
            _owner = owner;
            owner.BodyComponent.Enabled = true;
        }

        public override bool IsDone(SpawnSequencePlayer player)
        {
            return _owner == null || _owner.IsOnGround;
        }
    }
}
