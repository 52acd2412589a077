/*
 * Holds the data of a burrowing enemy as settable properties, adding nothing to Enemy's behaviour.
 * The data covers its bumps (count, delay, hazard name), the animations and timings for going
 * underground and emerging, and three attack IDs: emerging, grenade and strong. It also holds an
 * idle duration and a spawn offset.
 */
using Microsoft.Xna.Framework;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Attacks;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A burrowing enemy known only from its data: its bumps, its emerging and its attacks.
    /// </summary>
    public class WormEnemy : Enemy
    {
        #region Fields

        /// <summary>
        /// BumpHazard is a plain string name, not an ID type like the attacks.
        /// </summary>
        public int BumpCount { get; set; }
        public float BumpDelay { get; set; }
        public string BumpHazard { get; set; }
        public AnimationID DownGoingUndergroundAnim { get; set; } = new AnimationID();
        public AnimationID EmergeAnticAnim { get; set; } = new AnimationID();
        public float EmergeAnticTime { get; set; }
        public AttackID EmergingAttackID { get; set; } = new AttackID();
        public AnimationID GoingUndergroundAnim { get; set; } = new AnimationID();
        public AttackID GrenadeAttackID { get; set; } = new AttackID();
        public float IdleDuration { get; set; }
        public Vector3 SpawnOffset { get; set; }
        public AttackID StrongAttackID { get; set; } = new AttackID();
        public float TimeBeforeEmerging { get; set; }

        #endregion
    }
}
