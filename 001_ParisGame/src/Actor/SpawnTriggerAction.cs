using System.ComponentModel;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Marks where the enemy spawns in its sequence: the steps before it play before the spawn,
    /// the steps from it on after the spawn. It does nothing itself.
    /// </summary>
    [DisplayName("Spawn Trigger")]
    public class SpawnTriggerAction : SpawnAction
    {
        public override bool IsSpawnTrigger { get { return true; } }

        public override string UIDisplay { get { return "Spawn"; } }

        public override void Start(Enemy owner)
        {
        }
    }
}
