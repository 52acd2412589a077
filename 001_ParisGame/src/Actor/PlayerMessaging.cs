namespace Paris.Game.Actor
{
    /// <summary>
    /// Messages a player sends to the game about its own resources. Numbered after the engine's and
    /// the game's message kinds (0 to 157), below the bosses' (300 on); sent as a byte.
    /// </summary>
    public enum PlayerMessaging
    {
        /// <summary>The hero's web ammo was refilled by its passive ability.</summary>
        WebReloadResolved = 200
    }
}
