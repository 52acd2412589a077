namespace Paris.Game.Actor
{
    /// <summary>
    /// On which side an attack result is processed: by the character that gave the hit or by
    /// the one that took it.
    /// </summary>
    public enum AttackResultProcessType
    {
        Instigator,
        Victim
    }
}
