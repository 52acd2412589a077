// Stand-in for the game engine: checks that stop the game with a message when they fail.
using System;

namespace Paris.Engine.Utilities
{
    public static class Assert
    {
        public static void Throw(bool condition, string message)
        {
            if (!condition)
                throw new InvalidOperationException(message);
        }

        /// <summary>Fails with the message made from the format and its arguments.</summary>
        public static void Throw(bool condition, string format, params object[] args)
        {
            if (!condition)
                throw new InvalidOperationException(string.Format(format, args));
        }
    }
}
