using System;
using Paris.Engine;
using Paris.Engine.Types;
using Paris.Engine.GameObject;
using Paris.Game.Data;

namespace Paris.Game.Actor
{
    public partial class Enemy : NonPlayerCharacter, ICameraBlockWaveObject, IFlying
    {
        /// <summary>
        /// Each delay is a min/max range in seconds, used before trying attack selection again.
        /// </summary>
        public static readonly Range SELECT_NEXT_ATTACK_DELAY_NOT_FOUND = new Range(0.1f, 0.3f);
        public static readonly Range SELECT_NEXT_ATTACK_DELAY_ATTACK_INVALIDATED = new Range(0.1f, 0.3f);

        protected enum EnemyState
        {
            SpawnWaitingHidden,
            SpawnWaitingCamBlock,
            SpawnWaitingVisibility,
            Spawning,
            Pending,
            Roaming,
            MoveToStartAction,
            Idle,
            Seeking,
            AttackMelee,
            AttackRanged,
            Hurt,
            Stagger,
            KnockdownFall,
            GetUp,
            KO,
            KOFalling,
            GrabReaction,
            GrabReactionPushAway,
            DiveAttack,
            StrafeAttack,
            Charge,
            Block,
            WaitToTurn,
            JumpAttack,
            Thrown,
            WebPulled,
            GrabAntic,
            GrabDiveAntic,
            Grab,
            GrabAbort,
            Throw,
            Custom
        }

        public enum EnemyAttackState
        {
            AttackMelee,
            AttackRanged,
            Charge,
            DiveAttack,
            JumpAttack,
            StrafeAttack,
            GrabAttack,
            GrabDiveAttack,
            Custom
        }

        protected enum SpawnSequenceState
        {
            None,
            Idle,
            JumpFall,
            Land,
            RunIn,
            FlyIn,
            Count
        }

        /// <summary>
        /// Pairs an attack with its weight for one weighted pick; EffectiveChance is an int weight.
        /// </summary>
        public struct EnemyAttackChoice
        {
            public EnemyAttackSettings Attack;
            public int EffectiveChance;

            public EnemyAttackChoice(EnemyAttackSettings attack, int effectiveChance)
            {
                Attack = attack;
                EffectiveChance = effectiveChance;
            }
        }

        /// <summary>
        /// Per-attack runtime timers. Reset clears both timers, so the attack is ready at once with
        /// no built-up priority.
        /// </summary>
        public class EnemyAttackInstance
        {
            public float Cooldown;
            public float PriorityTimer;

            public void Reset()
            {
                Cooldown = 0f;
                PriorityTimer = 0f;
            }

            /// <summary>
            /// Cooldown counts down first; only once it reaches zero or below does PriorityTimer
            /// start growing, so the timer measures how long the attack has been ready and unused.
            /// A large deltaTime can push Cooldown below zero; it is never clamped.
            /// </summary>
            public void Tick(float deltaTime)
            {
                if (Cooldown > 0f)
                {
                    Cooldown -= deltaTime;
                }
                else
                {
                    PriorityTimer += deltaTime;
                }
            }

            /// <summary>
            /// Starting a cooldown also clears PriorityTimer, so a just-used attack waits the full
            /// cooldown and then rebuilds its ready time from zero.
            /// </summary>
            public void ApplyCooldown(float cooldown)
            {
                Cooldown = cooldown;
                PriorityTimer = 0f;
            }
        }
    }
}
