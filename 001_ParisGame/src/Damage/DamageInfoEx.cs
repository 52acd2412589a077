using Paris.Engine;
using Paris.Engine.Damage;
using Paris.Engine.Data;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.System.Attacks;

namespace Paris.Game.Damage
{
    /// <summary>
    /// The damage of one hit of a game attack: the engine's damage info plus the attack it comes
    /// from, its damage type, reaction and knockdown, read from the attack's stats by Setup.
    /// </summary>
    public class DamageInfoEx : DamageInfo
    {
        /// <summary>
        /// Messages about a thrown shield, under the numbers the shield sends (TaskmasterShield):
        /// caught back in flight (deflected back to its owner), picked up from the ground, knocked
        /// away to drop, and the recall's angle offset.
        /// </summary>
        public enum MessageTypes
        {
            ProjectileShieldDeflect = GameNetworkMessageType.TaskmasterShieldCatch,
            ProjectileShieldRecovery = GameNetworkMessageType.TaskmasterShieldPickup,
            ProjectileShieldDropped = GameNetworkMessageType.TaskmasterShieldDeflect,
            ProjectileSetRecallOffset = GameNetworkMessageType.TaskMasterShieldRedirect,
            Custom = GameMessageType.Custom
        }

        private static int _lastDamageID;

        public DamageInfoEx()
        {
            AttackID = NewDamageID();
        }

        public DamageInfoEx(GameObject2d owner) : this()
        {
            Owner = owner;
        }

        /// <summary>
        /// A new ID for the damage of one hit: a victim takes each damage ID once (or MultiHitCount
        /// times), so a new ID lets the same attack hit it again. Never 0 nor a reserved value.
        /// </summary>
        public static int NewDamageID()
        {
            _lastDamageID = _lastDamageID >= int.MaxValue - 1 ? 1 : _lastDamageID + 1;
            return _lastDamageID;
        }

        public AttackStats Attack { get; set; }

        public DamageType DamageType { get; set; }

        public Paris.Engine.Types.Range Depth { get; set; }

        public bool CanBeBlocked { get; set; } = true;
        public bool CanBeParried { get; set; } = true;
        public bool IsShieldBreaker { get; set; }
        public bool IsUsedForGrabDetection { get; set; }
        public bool MultiHitBossOnly { get; set; }
        public bool IsKnockdown { get; set; }
        public bool HideValue { get; set; }
        public bool WasHeroSwapAttack { get; set; }

        /// <summary>How long the hit freezes the characters, in seconds.</summary>
        public float FreezeDuration { get; set; }

        public Impulse PushbackImpulse { get; set; }
        public Impulse KnockdownHorizontalImpulse { get; set; }
        public Impulse KnockdownVerticalImpulse { get; set; }
        public float KnockdownGroundBounceFactor { get; set; }
        public Impulse KnockdownGroundHorizontalBounceOverride { get; set; }
        public Impulse KnockdownGroundVerticalBounceOverride { get; set; }

        /// <summary>True when the damage type carries the sonic element, which staggers.</summary>
        public bool CanInflictSonicStagger => DamageType != null && (DamageType.Elemental & DamageType.ElementalFlag.Sonic) != 0;

        /// <summary>Reads everything a hit of attack does from its stats.</summary>
        public void Setup(AttackStats attack)
        {
            Attack = attack;
            if (attack == null)
                return;

            Damage = attack.Damage;
            DamageProperties = attack.DamageProperties;
            MultiHitCount = attack.MultiHitCount;
            MultiHitDelay = attack.MultiHitDelay;
            MultiHitInfinite = attack.MultiHitInfinite;
            MultiHitBossOnly = attack.MultiHitBossOnly;
            IsUsedForGrabDetection = attack.IsUsedForGrabDetection;
            Depth = attack.Depth;
            Reaction = attack.Reaction;

            DamageType = attack.DamageType?.GetDamageType();
            if (DamageType != null)
            {
                CanBeBlocked = DamageType.CanBeBlocked;
                CanBeParried = DamageType.CanBeParried;
                IsShieldBreaker = DamageType.IsShieldBreaker;
                IsKnockdown = DamageType.DoesKnockdown;
                PushbackImpulse = DamageType.PushbackImpulse;
                FreezeDuration = DamageType.FreezeDuration;
            }

            KnockdownType knockdownType = attack.KnockdownType?.GetknockdownType();
            if (knockdownType != null)
            {
                KnockdownHorizontalImpulse = knockdownType.KnockdownHorizontalImpulse;
                KnockdownVerticalImpulse = knockdownType.KnockdownVerticalImpulse;
                KnockdownGroundBounceFactor = knockdownType.KnockdownGroundBounceFactor;
                KnockdownGroundHorizontalBounceOverride = knockdownType.KnockdownGroundHorizontalBounceOverride;
                KnockdownGroundVerticalBounceOverride = knockdownType.KnockdownGroundVerticalBounceOverride;
            }
        }

        /// <summary>
        /// Reads the attack's stats again; with newDamageID the damage gets a new ID and counts
        /// as not landed yet, so the same attack can hit its victims again.
        /// </summary>
        public override void RefreshAttack(bool newDamageID = true)
        {
            base.RefreshAttack(newDamageID);
            Setup(Attack);
            if (newDamageID)
            {
                AttackID = NewDamageID();
                HasHit = false;
            }
        }

        /// <summary>Forgets that the damage landed, when its attack ends.</summary>
        public void Reset()
        {
            HasHit = false;
        }

        /// <summary>
        /// This damage as the victim takes it: a player takes the attack's player damage, and a
        /// non-player character resisting the damage's element takes none.
        /// </summary>
        public DamageInfoEx GetEffectiveDamage(Character victim)
        {
            DamageInfoEx effective = (DamageInfoEx)Clone();
            if (Attack != null && victim is Player)
                effective.Damage = Attack.DamagePlayer;
            if (victim is NonPlayerCharacter npc && DamageType != null && (npc.DamageElementalResistance & DamageType.Elemental) != 0)
                effective.Damage = 0f;
            return effective;
        }
    }
}
