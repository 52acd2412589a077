namespace Paris.Game.Damage
{
    /// <summary>
    /// NotSet is last, at 3, so zero means both players and enemies.
    /// </summary>
    public enum AttackTargetType
    {
        PlayersAndEnemies = 0,
        Enemies = 1,
        Players = 2,
        NotSet = 3,

        // Other names the game code uses.
        All = PlayersAndEnemies,
        Combatant = PlayersAndEnemies
    }
}
