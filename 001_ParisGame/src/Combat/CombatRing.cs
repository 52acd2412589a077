using System.Collections.Generic;
using Microsoft.Xna.Framework;
using NLog;
using Paris.Engine.Graphics;
using Paris.Engine.Helper;
using Paris.Engine.Scene;
using Paris.Game.Actor;
using Paris.Game.Data;

namespace Paris.Game.Combat
{
    /// <summary>
    /// The slots around one player where enemies stand to attack or wait, and the attack tokens:
    /// an enemy that needs a token may only attack while it holds one. A released token comes
    /// back after a cooldown that grows with the player's health.
    /// </summary>
    public class CombatRing
    {
        private static readonly Logger _log = LogManager.GetCurrentClassLogger();

        private readonly List<CombatRingSlot> _slots = new List<CombatRingSlot>();
        private readonly List<NonPlayerCharacter> _tokenHolders = new List<NonPlayerCharacter>();
        private float _tokenCooldownTimer;

        public CombatRing(Player owner)
        {
            Owner = owner;
            _slots.Add(new CombatRingSlot(this, CombatRingSlotID.AttackSlotCloseLeft, CombatRingSlotType.Attack, CombatRingLayer.Close));
            _slots.Add(new CombatRingSlot(this, CombatRingSlotID.AttackSlotCloseRight, CombatRingSlotType.Attack, CombatRingLayer.Close));
            _slots.Add(new CombatRingSlot(this, CombatRingSlotID.AttackSlotMediumLeft, CombatRingSlotType.Attack, CombatRingLayer.Medium));
            _slots.Add(new CombatRingSlot(this, CombatRingSlotID.AttackSlotMediumRight, CombatRingSlotType.Attack, CombatRingLayer.Medium));
            _slots.Add(new CombatRingSlot(this, CombatRingSlotID.AttackSlotFarLeft, CombatRingSlotType.Attack, CombatRingLayer.Far));
            _slots.Add(new CombatRingSlot(this, CombatRingSlotID.AttackSlotFarRight, CombatRingSlotType.Attack, CombatRingLayer.Far));
            _slots.Add(new CombatRingSlot(this, CombatRingSlotID.WaitSlotTopLeft, CombatRingSlotType.Wait, CombatRingLayer.Far));
            _slots.Add(new CombatRingSlot(this, CombatRingSlotID.WaitSlotBottomLeft, CombatRingSlotType.Wait, CombatRingLayer.Far));
            _slots.Add(new CombatRingSlot(this, CombatRingSlotID.WaitSlotTopRight, CombatRingSlotType.Wait, CombatRingLayer.Far));
            _slots.Add(new CombatRingSlot(this, CombatRingSlotID.WaitSlotBottomRight, CombatRingSlotType.Wait, CombatRingLayer.Far));
        }

        public Player Owner { get; }

        /// <summary>The area around the owner where its enemies move about (the ring's buzz area).</summary>
        public Rectangle CombatBounds
        {
            get
            {
                Rectangle area = GameSettings.Singleton.CombatRingBuzzArea;
                area.Offset((int)Owner.Position.X, (int)Owner.Position.Y);
                return area;
            }
        }

        /// <summary>True when every slot is held.</summary>
        public bool IsFull => _slots.TrueForAll(slot => slot.Occupant != null);

        public bool IsAttackSlotAvailable => _slots.Exists(slot => slot.Type == CombatRingSlotType.Attack && slot.Occupant == null);

        private int MaxTokens => GameSettings.Singleton.CombatRingTokens.Get(GameInfo.Singleton.DifficultySetting);

        public CombatRingSlot GetAttackSlot(CombatRingLayer layer, bool rightSide)
        {
            return _slots.Find(slot => slot.Type == CombatRingSlotType.Attack && (slot.Layer & layer) != 0 && slot.IsRightSide == rightSide);
        }

        /// <summary>
        /// The closest slot that character can take on the given layer (any layer for None):
        /// an attack slot when one is free, else a wait slot; null when all are held.
        /// </summary>
        public CombatRingSlot GetClosestFreeSlot(NonPlayerCharacter character, CombatRingLayer layer, bool preferGrabSlot)
        {
            CombatRingSlot closest = null;
            float closestDistance = float.MaxValue;
            foreach (CombatRingSlotType type in new[] { CombatRingSlotType.Attack, CombatRingSlotType.Wait })
            {
                foreach (CombatRingSlot slot in _slots)
                {
                    if (slot.Type != type || slot.IsBlockedFor(character))
                        continue;
                    if (type == CombatRingSlotType.Attack && layer != CombatRingLayer.None && (slot.Layer & layer) == 0)
                        continue;
                    // A grab needs the close layer.
                    if (preferGrabSlot && type == CombatRingSlotType.Attack && slot.Layer != CombatRingLayer.Close && layer != CombatRingLayer.None && (layer & CombatRingLayer.Close) != 0)
                        continue;
                    float distance = Vector2.DistanceSquared(new Vector2(slot.GetPosition(character).X, slot.GetPosition(character).Y), character.Position2D);
                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                        closest = slot;
                    }
                }
                if (closest != null)
                    return closest;
            }
            return closest;
        }

        public bool HasToken(NonPlayerCharacter character)
        {
            return _tokenHolders.Contains(character);
        }

        /// <summary>
        /// Gives character a token if it has none and one is free; a priority request does not
        /// wait for the token cooldown.
        /// </summary>
        public bool RequestToken(NonPlayerCharacter character, bool isPriorityRequest)
        {
            if (HasToken(character))
                return true;
            if (_tokenHolders.Count >= MaxTokens || (!isPriorityRequest && _tokenCooldownTimer > 0.0f))
                return false;
            _tokenHolders.Add(character);
            return true;
        }

        /// <summary>Takes the token back; unless told otherwise, the next one waits for the token cooldown.</summary>
        public void ReleaseToken(NonPlayerCharacter character, bool applyCooldown = true)
        {
            if (_tokenHolders.Remove(character) && applyCooldown)
                _tokenCooldownTimer = GetTokenCooldown();
        }

        /// <summary>Base cooldown for the difficulty, plus more the healthier the player is.</summary>
        private float GetTokenCooldown()
        {
            GameSettings settings = GameSettings.Singleton;
            float cooldown = settings.CombatRingTokenBaseCooldown.Get(GameInfo.Singleton.DifficultySetting);
            float hpRatio = Owner.MaxHP > 0 ? (float)Owner.HP / Owner.MaxHP : 0f;
            if (hpRatio >= 1.0f)
                cooldown += settings.CombatRingTokenPlayerMaxHPCooldown;
            else if (hpRatio >= 0.66f)
                cooldown += settings.CombatRingTokenPlayerHighHPCooldown;
            else if (hpRatio >= 0.33f)
                cooldown += settings.CombatRingTokenPlayerMedHPCooldown;
            else
                cooldown += settings.CombatRingTokenPlayerLowHPCooldown;
            return cooldown;
        }

        /// <summary>Counts the token cooldown down and frees slots and tokens of characters gone.</summary>
        public void Tick(float deltaTime)
        {
            if (_tokenCooldownTimer > 0.0f)
                _tokenCooldownTimer -= deltaTime;

            _tokenHolders.RemoveAll(character => character == null || !character.Active || character.IsDead);
            foreach (CombatRingSlot slot in _slots)
            {
                if (slot.Occupant != null && (!slot.Occupant.Active || slot.Occupant.IsDead))
                    slot.Release(slot.Occupant);
            }
        }

        /// <summary>True when position is inside the screen zone of the active camera.</summary>
        public bool IsPositionInsideCameraBounds(NonPlayerCharacter character, Vector2 position)
        {
            var camera = Scene2d.Active?.CurrentCamera;
            return camera == null || ParisMath.Contains(camera.GetScreenZone(), position);
        }

        public void RenderDebugUnder()
        {
        }

        public void RenderDebugOver()
        {
            foreach (CombatRingSlot slot in _slots)
            {
                Vector3 position = slot.GetPosition(null);
                Renderer.Singleton.DrawText(Renderer.Singleton.DebugFontID, new Vector2(position.X, position.Y),
                    slot.Occupant == null ? slot.ID.ToString() : slot.Occupant.Name, Color.Yellow, Color.Black);
            }
        }

        public void LogDump()
        {
            _log.Info($"CombatRing of {Owner.Name}: tokens {_tokenHolders.Count}/{MaxTokens} cooldown {_tokenCooldownTimer}");
            foreach (CombatRingSlot slot in _slots)
                _log.Info(slot.ToString());
        }
    }
}
