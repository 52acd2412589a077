using Paris.Game.Combat;

namespace Paris.Game.Actor
{
    /// <summary>
    /// One status effect running on a character: its type, how long it lasts and how long it has run.
    /// </summary>
    public class StatusEffect
    {
        public StatusEffect(StatusEffectType type, float duration)
        {
            Type = type;
            Duration = duration;
        }

        public StatusEffectType Type { get; }

        public float Duration { get; set; }

        public float Timer { get; set; }

        public override string ToString()
        {
            return $"{Type} {Timer:0.00}/{Duration:0.00}";
        }
    }
}
