/*
 * Editable, serializable settings for one enemy attack choice, plus the checks that decide whether
 * that choice may be used against a target. Setup turns the designer fields (chances, distances,
 * direction and flight requirements, HP range) into runtime-only values: the squared minimum
 * distance, the melee reach and depth, the Direction and Reaction flags, and the combat ring
 * layers the attack can be used from. IsGoodForTarget and GetChance read those values when an
 * enemy picks an attack, so Setup has to run first for them to match the settings. Clone gives a
 * copy whose attack list, state and group are separate objects from the source.
 */
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Helper;
using Paris.Engine.Types;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace Paris.Game.Data
{
    [ParisSerializable, TypeDecorator("Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ExpandableObjectAttribute, Xceed.Wpf.Toolkit")]
    public class EnemyAttackSettings : ICloneable
	{
        #region Enum
        /// <summary>
        /// Bits start at 1 &lt;&lt; 1, so Straight is 2, Up 4, Down 8 and All 14; None is 0.
        /// </summary>
        [Flags]
        public enum AttackDirection
        {
            None = 0,
            Straight = 1 << 1,
            Up = 1 << 2,
            Down = 1 << 3,
            All = Straight | Down | Up,
        }
        [Flags]
        public enum AttackRangeCategory
        {
            None = 0,
            Melee = 1 << 1,
            Ranged = 1 << 2,
            Both = Melee | Ranged
        }
        /// <summary>
        /// Used as a bit set by GetChance and Setup even without the Flags attribute. The values
        /// are 8, 16, 32 and 64, and All is 120.
        /// </summary>
        public enum AttackReaction
        {
            None = 0, 
            Grudge = 1 << 3,
            PostGrudge = 1 << 4,
            Proximity = 1 << 5,
            BlockCounter = 1 << 6,
            All = Grudge | PostGrudge | Proximity | BlockCounter
        }
        #endregion

        [Description("List of attacks to perform in order")]
        public EnemyAttackInfoList AttackList { get; set; } = new EnemyAttackInfoList();

        [Description("State to perform for this attack")]
        public EnemyAttackStateID EnemyAttackState { get; set; } = new EnemyAttackStateID();

        [Description("State to perform for this attack")]
        public EnemyAttackGroupID AttackGroup { get; set; } = new EnemyAttackGroupID();

        [Description("Is a valid combat slot needed to perform this attack?")]
        public bool RequireCombatSlot { get; set; } = true;

        [Description("Minimum distance required from attack for the attack to be selectable.")]
        public float MinDistance { get; set; } = 120f;

        /// <summary>
        /// MinDistance squared, filled in by Setup. Until then it is 0, and the limited-reach
        /// distance test in IsGoodForTarget never rejects.
        /// </summary>
        float _minDistSquare;

        [Description("HP Ratio requirement min/max allow using this attack.")]
        public Range HPRequirements { get; set; } = new Range(0f, 1f);

        [Description("Chance to choose this attack against all others.")]
        public int Chance { get; set; } = 100;

        [Description("Extra to add when this move is prioritized.")]
        public int ExtraChancePrioritized { get; set; } = 200;

        [Description("Require being in the flight lane to perform this attack?")]
        public bool RequireFlight { get; set; } = false;

        [Description("Require being landed in the ground lane to perform this attack?")]
        public bool RequireGround { get; set; } = false;

        [Description("Move to a specific spot before this move is performed?")]
        public bool RequiresMoveToSpecificSpot { get; set; } = false;

        [Description("Move to attack range distance to perform this attack?")]
        public bool RequireMoveToRangeDistance { get; set; } = false;

        [Description("For ranged attacks, is the projectile a limited range?")]
        public bool HasLimitedReachProjectile { get; set; } = false;

        [Description("Chance to choose this attack during a grudge reaction.")]
        public int ChanceGrudgeReaction { get; set; } = 0;

        [Description("Chance to choose this attack during a grudge reaction.")]
        public int ChancePostGrudgeReaction { get; set; } = 0;

        [Description("Chance to choose this attack during a proximity reaction.")]
        [DisplayName("BossOnlyChanceProximityReaction")]
        public int ChanceProximityReaction { get; set; } = 0;

        [Description("Chance to choose this attack during a grudge reaction.")]
        public int ChanceBlockCounterReaction { get; set; } = 0;

        [Description("Can target straight ahead?")]
        public bool DirectionStraight { get; set; } = true;

        [Description("Can target upward?")]
        public bool DirectionUp { get; set; } = false;

        [Description("Can target downward?")]
        public bool DirectionDown { get; set; } = false;

        [Description("Cooldown in seconds before this attack can be selected again.")]
        public float Cooldown { get; set; } = 0;

        [Description("Delay in seconds before this move should be prioritized, to ensure it has a higher chance of selection. 0 = don't allow prioritizing.")]
        public float PrioritizeDelay { get; set; } = 0;

        [Description("Delay in seconds before enemy movement is allowed again after this attack.")]
        public float PostRecoveryMovementDelay { get; set; } = 0;

        /// <summary>
        /// The XmlIgnore properties below are not stored with the settings; Setup fills them in
        /// from the designer fields and the character.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public AttackDirection Direction { get; protected set; } = AttackDirection.Straight;

        [Browsable(false), XmlIgnore]
        public AttackRangeCategory RangeCategory { get; private set; } = AttackRangeCategory.Melee;

        [Browsable(false), XmlIgnore]
        public AttackReaction Reaction { get; protected set; }  = AttackReaction.None;

        [Browsable(false), XmlIgnore]
        public CombatRingLayer AvailableLayers { get; set; } = CombatRingLayer.All;

        [Browsable(false), XmlIgnore]
        public Microsoft.Xna.Framework.Rectangle Reach { get; set; } = new Microsoft.Xna.Framework.Rectangle();

        [Browsable(false), XmlIgnore]
        public int InternalIndex { get; private set; }

        [Browsable(false), XmlIgnore]
        public Range Depth { get; set; }

        /// <summary>
        /// Clone copies this value, so a clone keeps the same ID as its source.
        /// </summary>
        [ReadOnly(true)]
        public Guid ID { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Runs the checks in a fixed order and returns the first failure, so the order decides
        /// which reason a caller sees. With RequireCombatSlot off, an attack passes as soon as the
        /// HP ratio fits, before the null-target, depth, distance, flight, ground and direction
        /// checks run.
        /// </summary>
        public AttackChoiceResult IsGoodForTarget(Enemy attacker, GameObject2d target, bool needsDepthCheck = false)
        {
            if (HPRequirements.Contains(attacker.HPRatio) == false)
                return AttackChoiceResult.AttackerInffuficientHP;

            if (RequireCombatSlot == false)
                return AttackChoiceResult.Ok;

            if (target == null)
                return AttackChoiceResult.NoTarget;

			// The depth window is compared with the difference in Position.Y, target minus
			// attacker. Depth is set in Setup from the first melee attack.
			if(needsDepthCheck)
			{
				float zDist = target.Position.Y - attacker.Position.Y;
				if(Depth.Contains(zDist) == false)
					return AttackChoiceResult.OutsideDepth;
			}

            // For a limited-reach ranged attack, a target closer than MinDistance is rejected.
            // With MinDistance 120 the squared limit is 14400, so a target 100 units away (10000)
            // returns OutOfRange.
            if (RangeCategory == EnemyAttackSettings.AttackRangeCategory.Ranged && HasLimitedReachProjectile == true)
            {
                float dist = Microsoft.Xna.Framework.Vector2.DistanceSquared(attacker.Position2D, target.Position2D);
                if (dist < _minDistSquare)
                    return AttackChoiceResult.OutOfRange;
            }

            if (RequireFlight)
            {
                if (attacker.IsFlying == false)
                    return AttackChoiceResult.RequiresFlight;
            }

            // Grounded means on the ground and not flying; failing either returns RequiresGround.
            if (RequireGround)
            {
                if (attacker.IsOnGround == false || attacker.IsFlying == true)
                    return AttackChoiceResult.RequiresGround;
            }

            // Setup only sets All when all three direction switches are on, so any target height
            // is accepted without the height test.
            if(Direction == AttackDirection.All)
                return AttackChoiceResult.Ok;

			// The height difference is split at half the flight floor offset. With an offset of
			// 100, a difference above 50 is up, below -50 is down, and anything from -50 to 50
			// inclusive counts as straight. The bool switches, not the Direction flags, decide
			// each case.
			float dif = target.Position.Z - attacker.Position.Z;
            float MIN_DIF = GameSettings.Singleton.FlightFloorOffset * .5f;
            if (dif > MIN_DIF)
            {
                if (DirectionUp == false)
                    return AttackChoiceResult.CantAttackUp;

                return AttackChoiceResult.Ok;
            }
			else if (dif < -MIN_DIF)
			{
                if (DirectionDown == false)
                    return AttackChoiceResult.CantAttackDown;

                return AttackChoiceResult.Ok;
            }
			else
			{
                if (DirectionStraight == false)
                    return AttackChoiceResult.CantAttackStraight;

                return AttackChoiceResult.Ok;
            }
        }

        /// <summary>
        /// Reactions are tested in the order Grudge, PostGrudge, Proximity, BlockCounter, and the
        /// first bit set wins: Grudge | Proximity returns ChanceGrudgeReaction. None, or bits
        /// outside these four, fall through to the base Chance.
        /// </summary>
        public int GetChance(AttackReaction reaction)
        {
            if ((reaction & AttackReaction.Grudge) != 0)
                return ChanceGrudgeReaction;

            if ((reaction & AttackReaction.PostGrudge) != 0)
                return ChancePostGrudgeReaction;

            if ((reaction & AttackReaction.Proximity) != 0)
                return ChanceProximityReaction;

            if ((reaction & AttackReaction.BlockCounter) != 0)
                return ChanceBlockCounterReaction;

            return Chance;
        }

        /// <summary>
        /// Must run before IsGoodForTarget, since it sets the squared distance, reach, depth and
        /// flags that method reads. The character must be an Enemy; otherwise the cast through
        /// object throws InvalidCastException.
        /// </summary>
        public void Setup(Actor.Character character, int internalIndex, bool isRanged)
        {
            this.InternalIndex = internalIndex;
            this.RangeCategory = isRanged ? EnemyAttackSettings.AttackRangeCategory.Ranged : EnemyAttackSettings.AttackRangeCategory.Melee;
            this._minDistSquare = MinDistance * MinDistance;

            EnemyAttackState.SetSource((Enemy)(object)character);

            // Reach and Depth are only taken when the first attack in the list is melee. For any
            // other attack they keep the values they already had.
            if (AttackList.Count > 0)
			{
				var ai = AttackList[0].AttackID.GetAttack();
                if (ai != null && ai is AttackStats s && s is MeleeAttackStats)
                {
					MeleeAttackStats mas = s as MeleeAttackStats;
					Reach = character.GetAttackReach(mas, false);
                    Depth = mas.Depth;
                }
            }

            // Direction is cleared and rebuilt from the three switches, so calling Setup again
            // reflects the current settings.
            Direction = AttackDirection.None;

            if (DirectionStraight)
            {
                this.Direction |= AttackDirection.Straight;
            }
            if (DirectionDown)
            {
                this.Direction |= AttackDirection.Down;
            }
            if (DirectionUp)
            {
                this.Direction |= AttackDirection.Up;
            }
            // Reaction bits are only added here, never cleared, so a repeated call keeps the bits
            // set by an earlier one.
            if (ChanceGrudgeReaction > 0)
                Reaction |= AttackReaction.Grudge;
            if (ChancePostGrudgeReaction > 0)
                Reaction |= AttackReaction.PostGrudge;
            if (ChanceProximityReaction > 0)
                Reaction |= AttackReaction.Proximity;
            if (ChanceBlockCounterReaction > 0)
                Reaction |= AttackReaction.BlockCounter;


            // A layer is available when its ring slot offset falls after Reach.X - 32 and at or
            // before the reach's far edge + 32. Example: Reach.X 40 and Width 80 give the interval
            // (8, 152], so a slot offset of 100 fits and 160 doesn't. If no layer fits, Close is
            // used so the attack still has one.
            const float AVAILABLE_MARGIN = 32;
            if (isRanged == false || HasLimitedReachProjectile == true)
            {
                AvailableLayers = CombatRingLayer.None;
                float siz = Reach.X - AVAILABLE_MARGIN;
                float tip = Reach.X + Reach.Width + AVAILABLE_MARGIN;
                if (siz < GameSettings.Singleton.CombatRingSlotFarOffset && tip >= GameSettings.Singleton.CombatRingSlotFarOffset)
                    AvailableLayers |= CombatRingLayer.Far;
                if (siz < GameSettings.Singleton.CombatRingSlotMediumOffset && tip >= GameSettings.Singleton.CombatRingSlotMediumOffset)
                    AvailableLayers |= CombatRingLayer.Medium;
                if (siz < GameSettings.Singleton.CombatRingSlotCloseOffset && tip >= GameSettings.Singleton.CombatRingSlotCloseOffset)
                    AvailableLayers |= CombatRingLayer.Close;
                if (AvailableLayers == CombatRingLayer.None) AvailableLayers = CombatRingLayer.Close;
            }
            else
            {
                // Ranged attacks without a limited reach ignore Reach and can be used from the
                // Close and Far layers.
                AvailableLayers = CombatRingLayer.Close | CombatRingLayer.Far;
            }
        }

        /// <summary>
        /// Uses the same half-flight-floor split as IsGoodForTarget but returns only the band; a
        /// missing target counts as straight ahead.
        /// </summary>
        public static AttackDirection GetTargetAttackDirection(GameObject2d attacker, GameObject2d target)
        {
            if (target == null)
                return AttackDirection.Straight;

            float dif = target.Position.Z - attacker.Position.Z;
            float MIN_DIF = GameSettings.Singleton.FlightFloorOffset * .5f;
            if (dif > MIN_DIF)
            {
                return AttackDirection.Up;
            }
            else if (dif < -MIN_DIF)
            {
                return AttackDirection.Down;
            }

            return AttackDirection.Straight;
        }
        
        /// <summary>
        /// Builds a short label: the attack entries joined by commas, then the attack state ID,
        /// then one symbol per enabled direction and one more when flight is required.
        /// </summary>
        public override string ToString()
        {
            var res = "";
            foreach (var atis in AttackList)
            {
                if (res.Length > 0) res += ", ";
                res += atis.ToString();
            }

            res = res + (res.Length > 0 ? " " : "") + EnemyAttackState.ID;
            if (DirectionStraight == true) res += "→";
            if (DirectionDown == true) res += "↘";
            if (DirectionUp == true) res += "↗";
            if (RequireFlight == true) res += "𓆩𓆪";
            return res;
        }

        /// <summary>
        /// MemberwiseClone copies every field. The attack list (with each entry), the state and the
        /// group are then replaced with clones, so edits to the copy don't reach the source through
        /// them.
        /// </summary>
        public object Clone()
        {
            var res = (EnemyAttackSettings)this.MemberwiseClone();
            res.AttackList = new EnemyAttackInfoList(AttackList.Select(x => (CharacterAttackInfo)x.Clone()).ToList());
            res.EnemyAttackState = (EnemyAttackStateID)this.EnemyAttackState.Clone();
            res.AttackGroup = (EnemyAttackGroupID)this.AttackGroup.Clone();
            return res;
        }
    }
}
