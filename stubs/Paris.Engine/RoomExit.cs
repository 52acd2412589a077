// Stand-in for the game engine: a zone of a scene that takes the players to another scene, through its steps.
// It is taken once a player's object enters its zone, and tells of the room change then (the scene to go to is
// content that is not here, so the scene stays).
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

        private bool _taken;

        public override void Reset()
        {
            base.Reset();
            _taken = false;
        }

        /// <summary>The exit is taken once an active player object stands in its zone (TriggerZone, from its position): it tells of the room change (RoomChange).</summary>
        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            if (_taken || Scene == null)
                return;

            Rectangle zone = TriggerZone;
            zone.Offset((int)Position2D.X, (int)Position2D.Y);
            foreach (List<GameObject.IPlayer> players in Scene.Players.Values)
            {
                if (!_taken && players.Exists(player => player is GameObject2d gameObject && gameObject.Active && zone.Contains(gameObject.Position2D)))
                {
                    _taken = true;
                    SendMessageAll(Messaging.MessageType.RoomChange);
                }
            }
        }
    }
}
