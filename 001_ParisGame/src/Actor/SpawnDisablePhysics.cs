using System.ComponentModel;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Step that turns the enemy's body off.
    /// </summary>
    [DisplayName("Disable Physics")]
    public class SpawnDisablePhysics : SpawnAction
    {
        public override string UIDisplay { get { return "Disable physics"; } }

        public override void Start(Enemy owner)
        {
            owner.BodyComponent.Enabled = false;
        }
    }
}
