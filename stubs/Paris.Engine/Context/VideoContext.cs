// Stand-in for the game engine: the context that plays a video, then goes on to the next context.
// Headless, it plays nothing and switches to NextContext at its first tick.
using NLog;

namespace Paris.Engine.Context
{
    public class VideoContext : Context
    {
        private static Logger _log = LogManager.GetCurrentClassLogger();

        public static string VideoPath { get; set; }

        public static string NextContext { get; set; }

        private bool _finished;

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            if (!_finished)
            {
                _finished = true;
                _log.Info("Video {0} is not played (no video device)", VideoPath);
                ContextManager.Singleton.SwitchToContext(NextContext);
            }
        }
    }
}
