// Stand-in for the game engine: clock helpers.
using System.Diagnostics;

namespace Paris.Engine.Helper
{
    public static class DateHelper
    {
        private static readonly Stopwatch _runningTime = Stopwatch.StartNew();

        /// <summary>Seconds since the engine started.</summary>
        public static float GetRunningTime()
        {
            return (float)_runningTime.Elapsed.TotalSeconds;
        }
    }
}
