using System.Collections.Generic;
using Microsoft.Xna.Framework;
using NLog;
using Paris.Engine.Graphics;
using Paris.Game.Actor;
using Paris.Game.System.Components;

namespace Paris.Game.Combat
{
    /// <summary>
    /// The status effects (burning, slowed...) running on a character. Each lasts its duration;
    /// the owner is told when one starts, ticks and ends, and may hold it paused
    /// (CanUpdateStatusEffect). Adding one that already runs restarts its duration.
    /// </summary>
    public class StatusEffectList : CharacterComponent
    {
        private static readonly Logger _log = LogManager.GetCurrentClassLogger();

        private readonly List<StatusEffect> _statusEffects = new List<StatusEffect>();

        public StatusEffectList(Character owner) : base(owner)
        {
        }

        public bool HasStatusEffect(StatusEffectType type)
        {
            return _statusEffects.Exists(effect => effect.Type == type);
        }

        public StatusEffect AddStatusEffect(StatusEffectType type, float duration)
        {
            StatusEffect effect = _statusEffects.Find(e => e.Type == type);
            if (effect != null)
            {
                effect.Duration = duration;
                effect.Timer = 0f;
                return effect;
            }

            effect = new StatusEffect(type, duration);
            _statusEffects.Add(effect);
            Owner.OnStartedStatusEffect(effect);
            return effect;
        }

        public void RemoveStatusEffect(StatusEffectType type)
        {
            StatusEffect effect = _statusEffects.Find(e => e.Type == type);
            if (effect != null)
            {
                _statusEffects.Remove(effect);
                Owner.OnEndedStatusEffect(effect);
            }
        }

        /// <summary>Ends every status effect except those of the types kept.</summary>
        public void ClearStatusEffects(ICollection<StatusEffectType> typesToKeep = null)
        {
            foreach (StatusEffect effect in _statusEffects.ToArray())
            {
                if (typesToKeep == null || !typesToKeep.Contains(effect.Type))
                    RemoveStatusEffect(effect.Type);
            }
        }

        public override void PostTick(float deltaTime)
        {
            foreach (StatusEffect effect in _statusEffects.ToArray())
            {
                if (!Owner.CanUpdateStatusEffect(effect))
                    continue;

                effect.Timer += deltaTime;
                Owner.OnUpdateStatusEffect(effect, deltaTime);
                if (effect.Timer >= effect.Duration && _statusEffects.Contains(effect))
                    RemoveStatusEffect(effect.Type);
            }
        }

        /// <summary>Writes one debug line per effect from position; returns the position below them.</summary>
        public Vector2 RenderDebug(Vector2 position, float lineOffset)
        {
            foreach (StatusEffect effect in _statusEffects)
            {
                Renderer.Singleton.DrawText(Renderer.Singleton.DebugFontID, position, effect.ToString(), Color.Yellow, Color.Black);
                position.Y += 8.0f + lineOffset;
            }
            return position;
        }

        public override void LogDump()
        {
            foreach (StatusEffect effect in _statusEffects)
                _log.Info(effect.ToString());
        }
    }
}
