/*
 * Armor and invincibility effects an attacker can carry, or None.
 */
namespace Paris.Game.Attacks
{
    public enum AttackerEffectType
    {
        None = 0,
        IsArmor = 1,
        IsArmorNoGrab = 2,
        IsArmorNoKO = 3,
        IsInvincible = 4
    }
}
