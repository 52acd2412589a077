namespace Paris.Game
{
    /// <summary>
    /// The player's saved options that the game reads during play.
    /// </summary>
    public static class SettingsSaveGame
    {
        /// <summary>Sprint starts on a flick of the analog stick (otherwise on a double tap).</summary>
        public static bool StaticSprintOnAnalogFlick { get; set; }
    }
}
