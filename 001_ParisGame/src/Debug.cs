using Paris.Engine.Utilities;

namespace Paris.Game
{
    /// <summary>
    /// The game's debug checks.
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// Stops with the message, through the engine's assert, when the condition does not hold.
        /// </summary>
        public static void EngineAssert(bool condition, string message)
        {
            Assert.Throw(condition, message);
        }
    }
}
