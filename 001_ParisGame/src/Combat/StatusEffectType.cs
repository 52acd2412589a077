/*
 * Status effect kinds, numbered 0 to 5 from Slowed to HealthRegen.
 */
namespace Paris.Game.Combat
{
    public enum StatusEffectType
    {
        Slowed = 0,
        Burning = 1,
        Shocked = 2,
        InfiniteEnergy = 3,
        CosmicHold = 4,
        HealthRegen = 5
    }
}
