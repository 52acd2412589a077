// Stand-in for the game engine: stops the game with a message (a state that must never be reached).
using System;

namespace Paris.Engine.Utilities
{
    public static class Fail
    {
        public static void Throw(string message)
        {
            throw new InvalidOperationException(message);
        }
    }
}
