// Stand-in for the game engine: a zone of a scene that takes the players to another scene, through its steps.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine
{
    public class RoomExit : Trigger
    {
        public enum ExitAction
        {
            Walk,
            Jump,
            ForceStop
        }

        /// <summary>One step of the way out: what to do, and the zone to go to.</summary>
        public class RoomExitStep
        {
            public ExitAction Action { get; set; }

            public int X { get; set; }

            public int Y { get; set; }

            public int Width { get; set; }

            public int Height { get; set; }

            public bool KeepPreviousY { get; set; }

            public Rectangle Zone { get { return new Rectangle(X, Y, Width, Height); } }
        }

        public List<RoomExitStep> RoomExitSteps { get; set; } = new List<RoomExitStep>();

        public float DecelerateAutoScroll { get; set; }

        public float RoomExitDelay { get; set; }

        public bool StopAutoScroll { get; set; }

        public string TargetEntrance { get; set; } = "";

        public string TargetScenePath { get; set; } = "";
    }
}
