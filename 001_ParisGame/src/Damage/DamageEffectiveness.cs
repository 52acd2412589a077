/*
 * How effective damage is: normal, critical, resisted or immune.
 */
namespace Paris.Game.Damage
{
    public enum DamageEffectiveness
    {
        Normal = 0,
        Critical = 1,
        Resist = 2,
        Immune = 3
    }
}
