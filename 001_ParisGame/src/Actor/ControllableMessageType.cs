namespace Paris.Game.Actor
{
    /// <summary>
    /// Messages a grabber sends to the character it holds. Numbered after the engine's and the
    /// game's message kinds (0 to 157) and PlayerMessaging, below the bosses' (300 on).
    /// </summary>
    public enum ControllableMessageType
    {
        /// <summary>
        /// The held character's grab reaction time is over: it breaks free (an IntNetworkMessageExtraInfo
        /// tells whether it is a boss able to break grabs).
        /// </summary>
        GrabWakeup = 210
    }
}
