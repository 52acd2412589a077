using Paris.Game.Attacks;
using System.ComponentModel;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Step of a drop attack known only from its data: the actor dropped, its speed, its attacks
    /// and impact radius. Nothing in the game tells how the drop plays, so starting it changes
    /// nothing.
    /// </summary>
    [DisplayName("Drop Attack")]
    public class DropAttackSpawnAction : SpawnAction
    {
        [Category("Specific")]
        public bool DespawnActorOnImpact { get; set; }
        [Category("Specific")]
        public string DropActor { get; set; }
        [Category("Specific")]
        public AttackID DropAttack { get; set; } = new AttackID();
        [Category("Specific")]
        public AttackID ImpactAttack { get; set; } = new AttackID();
        [Category("Specific")]
        public float ImpactRadius { get; set; }
        [Category("Specific")]
        public float Speed { get; set; }

        public override void Start(Enemy owner)
        {
        }
    }
}
