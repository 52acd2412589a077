// The host's part of the start, as the engine did it: create the game's context manager with the
// game's services, Init it, switch to the first context, then tick and render it every frame.
// Headless: a fixed step of 1/60 s, for the number of frames asked; each context switch is printed.
// The presses asked (a menu action at a frame) are held on the local host's controller for a few
// frames, or for the frames written after a +, as its device would hold them.
// Usage: Host [context type name, default Paris.Game.Menu.LogoScreen] [frames, default 1200] [Action@frame[+frames] ...]
//   Action: a MenuAction name (Up, Down, Left, Right, Accept, Cancel).
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using NLog;
using NLog.Config;
using NLog.Targets;
using Paris.Engine.Input;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Engine.Player;
using Paris.Game;

namespace Paris.Host
{
    public static class Program
    {
        public const string FirstContext = "Paris.Game.Menu.LogoScreen";
        public const float FrameTime = 1f / 60f;

        /// <summary>The frames a press is held for, unless it says otherwise.</summary>
        public const int PressFrames = 4;

        public static int Main(string[] args)
        {
            string firstContext = args.Length > 0 ? args[0] : FirstContext;
            int frames = args.Length > 1 ? int.Parse(args[1]) : 1200;
            var presses = new List<(MenuAction Action, int Frame, int Held)>();
            for (int i = 2; i < args.Length; i++)
            {
                string[] press = args[i].Split('@', '+');
                presses.Add((Enum.Parse<MenuAction>(press[0]), int.Parse(press[1]), press.Length > 2 ? int.Parse(press[2]) : PressFrames));
            }

            var config = new LoggingConfiguration();
            config.AddRule(NLog.LogLevel.Info, NLog.LogLevel.Fatal, new ConsoleTarget("console") { Layout = "${message}" });
            LogManager.Configuration = config;

            GameContextManager manager = Start(firstContext);
            for (int frame = 0; frame < frames; frame++)
            {
                foreach ((MenuAction action, int pressFrame, int held) in presses)
                {
                    if (frame == pressFrame || frame == pressFrame + held)
                        Hold(action, frame == pressFrame);
                }
                Frame(manager);
            }

            return 0;
        }

        /// <summary>
        /// Holds or lets go a menu action on the local host's controller, as its device does; the input
        /// manager sees that someone pressed a pad's button while it is held.
        /// </summary>
        public static void Hold(MenuAction action, bool held)
        {
            BaseController controller = PlayerManager.Singleton.GetLocalHost().Controller;
            controller.SetHeld(controller.GetActionIDFromMenuAction(action), held);
            InputManagerBase.Singleton.SetSomeonePressed(held ? ParisInputType.Gamepad : ParisInputType.None);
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
