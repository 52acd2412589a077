/*
 * Cheat settings: parry and perfect dodge can be forced to succeed or to fail, and a player bot
 * can be passive or use standing attack modes.
 */
namespace Paris.Game
{
    public enum ParryCheatValue
    {
        Off = 0,
        AlwaysSuccessful = 1,
        NeverSuccessful = 2
    }

    public enum PerfectDodgeCheatValue
    {
        Off = 0,
        AlwaysSuccessful = 1,
        NeverSuccessful = 2
    }

    public enum PlayerBotCheatValues
    {
        Off = 0,
        Passive = 1,
        StandingAttackMode = 2,
        StandingPowerAttackOnceMode = 3
    }
}
