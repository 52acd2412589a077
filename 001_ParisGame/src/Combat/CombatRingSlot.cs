using Microsoft.Xna.Framework;
using Paris.Game.Actor;
using Paris.Game.Data;

namespace Paris.Game.Combat
{
    /// <summary>
    /// A place around a player where one enemy stands to attack it (attack slots, on three
    /// layers of distance, left and right) or to wait for its turn (wait slots).
    /// </summary>
    public class CombatRingSlot
    {
        public CombatRingSlot(CombatRing ring, CombatRingSlotID id, CombatRingSlotType type, CombatRingLayer layer)
        {
            Ring = ring;
            ID = id;
            Type = type;
            Layer = layer;
        }

        public CombatRing Ring { get; }

        public CombatRingSlotID ID { get; }

        public CombatRingSlotType Type { get; }

        public CombatRingLayer Layer { get; }

        /// <summary>The character holding the slot, or null.</summary>
        public NonPlayerCharacter Occupant { get; private set; }

        public CombatRingSlotAction OccupantAction { get; set; }

        public bool IsRightSide =>
            ID == CombatRingSlotID.AttackSlotCloseRight || ID == CombatRingSlotID.AttackSlotMediumRight || ID == CombatRingSlotID.AttackSlotFarRight ||
            ID == CombatRingSlotID.WaitSlotTopRight || ID == CombatRingSlotID.WaitSlotBottomRight;

        /// <summary>Where the character should stand for this slot, beside the ring's owner.</summary>
        public Vector3 GetPosition(NonPlayerCharacter character)
        {
            Vector3 center = Ring.Owner.Position;
            float side = IsRightSide ? 1.0f : -1.0f;
            if (Type == CombatRingSlotType.Wait)
            {
                Vector2 offset = GameSettings.Singleton.CombatRingWaitSlotOffset;
                float depth = (ID == CombatRingSlotID.WaitSlotTopLeft || ID == CombatRingSlotID.WaitSlotTopRight) ? -offset.Y : offset.Y;
                return new Vector3(center.X + side * offset.X, center.Y + depth, center.Z);
            }

            float distance = Layer == CombatRingLayer.Close ? GameSettings.Singleton.CombatRingSlotCloseOffset
                : Layer == CombatRingLayer.Medium ? GameSettings.Singleton.CombatRingSlotMediumOffset
                : GameSettings.Singleton.CombatRingSlotFarOffset;
            return new Vector3(center.X + side * distance, center.Y, center.Z);
        }

        /// <summary>True when another character holds the slot.</summary>
        public bool IsBlockedFor(NonPlayerCharacter character)
        {
            return Occupant != null && Occupant != character && Occupant.Active && !Occupant.IsDead;
        }

        /// <summary>Takes the slot for character; false if another holds it.</summary>
        public bool Claim(NonPlayerCharacter character)
        {
            if (IsBlockedFor(character))
                return false;
            Occupant = character;
            OccupantAction = CombatRingSlotAction.Waiting;
            return true;
        }

        public void Release(NonPlayerCharacter character)
        {
            if (Occupant == character)
            {
                Occupant = null;
                OccupantAction = CombatRingSlotAction.None;
            }
        }

        public override string ToString()
        {
            return $"{ID} ({Occupant?.Name ?? "free"}, {OccupantAction})";
        }
    }
}
