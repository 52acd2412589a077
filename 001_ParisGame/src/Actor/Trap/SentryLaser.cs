/*
 * Holds the data of a sentry laser as settable properties with no behaviour of its own. The data
 * covers speeds and animations for going to its path, following the path and following a target
 * for FollowTargetTime, plus its reach. It also holds the projectile attack and spawn offset, and
 * a statue named by StatueSentryID with a position and trigger delay. PathNodes starts as an empty
 * list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Types;
using Paris.Game.Attacks;

namespace Paris.Game.Actor.Trap
{
    /// <summary>
    /// A sentry's laser known only from its data: its path, its target following, its projectile
    /// and its statue.
    /// </summary>
    public class SentryLaser : BasicAnimatedGameObject
    {
        #region Fields

        public AnimationID FollowPathAnimation { get; set; } = new AnimationID();
        public float FollowPathSpeed { get; set; }
        public AnimationID FollowTargetAnimation { get; set; } = new AnimationID();
        public float FollowTargetSpeed { get; set; }
        public float FollowTargetTime { get; set; }
        public AnimationID GotoPathAnimation { get; set; } = new AnimationID();
        public float GotoPathSpeed { get; set; }
        public AttackID ProjectileAttack { get; set; } = new AttackID();
        public Vector3 ProjectileSpawnOffset { get; set; }
        public Vector3 StatuePosition { get; set; }
        public string StatueSentryID { get; set; }
        public float StatueTriggerDelay { get; set; }
        public float TargetReach { get; set; }
        public AnimationID TriggerAnimation { get; set; } = new AnimationID();
        /// <summary>
        /// Each path node is a PropertyVector2, a 2D point, unlike the Vector3 statue position and
        /// spawn offset.
        /// </summary>
        public List<PropertyVector2> PathNodes { get; set; } = new List<PropertyVector2>();

        #endregion
    }
}
