// Stand-in for the game engine: a 3D zone of a scene that fires its targets when entered.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Gameplay
{
    public class Trigger3D : GameObject2d
    {
        public bool OnlyTriggerWhenVisibleOnScreen { get; set; }

        public List<Paris.Engine.GameObject.GameObjectHandle> Targets { get; set; } = new List<Paris.Engine.GameObject.GameObjectHandle>();

        public bool TriggerOnce { get; set; }

        public Rectangle TriggerZone { get; set; }

        public Paris.Engine.Types.Range TriggerZoneDepth { get; set; } = new Paris.Engine.Types.Range();
    }
}
