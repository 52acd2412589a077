using Microsoft.Xna.Framework;
using Paris.Engine.Data;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Attacks;
using Paris.Game.System.Attacks;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A hand-to-hand enemy known only from its data: its dodge and counter, its jump to another
    /// combat ring and its get-up attack.
    /// </summary>
    public class EnemyBrawler : Enemy
    {
        #region Fields

        public AnimationID DodgeAnim { get; set; } = new AnimationID();
        public DifficultyFloat DodgeChance { get; set; } = new DifficultyFloat();
        public DerivedAttackID<MeleeAttackStats> DodgeCounterAttack { get; set; } = new DerivedAttackID<MeleeAttackStats>();
        public Vector3 DodgeImpulse { get; set; }
        public DerivedAttackID<MeleeAttackStats> GetUpGrudgeAttack { get; set; } = new DerivedAttackID<MeleeAttackStats>();
        public DerivedAttackID<MeleeAttackStats> JumpMoveAttack { get; set; } = new DerivedAttackID<MeleeAttackStats>();
        public DifficultyFloat JumpToNewCombatRingChance { get; set; } = new DifficultyFloat();

        #endregion
    }
}
