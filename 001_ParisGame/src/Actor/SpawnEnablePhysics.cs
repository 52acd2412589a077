using System.ComponentModel;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Step that turns the enemy's body on.
    /// </summary>
    [DisplayName("Enable Physics")]
    public class SpawnEnablePhysics : SpawnAction
    {
        public override string UIDisplay { get { return "Enable physics"; } }

        public override void Start(Enemy owner)
        {
            owner.BodyComponent.Enabled = true;
        }
    }
}
