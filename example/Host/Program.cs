// The host's part of the start, as the engine did it: create the game's context manager with the
// game's services, Init it, switch to the first context, then tick and render it every frame.
// Headless: a fixed step of 1/60 s, for the number of frames asked; each context switch is printed.
// Usage: Host [context type name, default Paris.Game.Menu.LogoScreen] [frames, default 1200]
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using NLog;
using NLog.Config;
using NLog.Targets;
using Paris.Game;

namespace Paris.Host
{
    public static class Program
    {
        public const string FirstContext = "Paris.Game.Menu.LogoScreen";
        public const float FrameTime = 1f / 60f;

        public static int Main(string[] args)
        {
            string firstContext = args.Length > 0 ? args[0] : FirstContext;
            int frames = args.Length > 1 ? int.Parse(args[1]) : 1200;

            var config = new LoggingConfiguration();
            config.AddRule(NLog.LogLevel.Info, NLog.LogLevel.Fatal, new ConsoleTarget("console") { Layout = "${message}" });
            LogManager.Configuration = config;

            GameContextManager manager = Start(firstContext);
            for (int frame = 0; frame < frames; frame++)
                Frame(manager);

            return 0;
        }

        /// <summary>Creates and starts the game's context manager on the given first context.</summary>
        public static GameContextManager Start(string firstContext)
        {
            // The serializer is part of the program: BinaryContentManager finds its read-writers once it is loaded.
            Assembly.Load("ParisSerializer");
            var manager = new GameContextManager(new GameServiceContainer());
            manager.Init();
            manager.SwitchToContext(firstContext);
            return manager;
        }

        public static void Frame(GameContextManager manager)
        {
            manager.Tick(FrameTime);
            manager.Render();
        }
    }
}
