// Stand-in for the game engine: a scene object that passes the messages it gets on to its targets (only the fields its read-writer stores).
using System.Collections.Generic;

namespace Paris.Engine.Gameplay
{
    public class MessageSplitter : GameObject2d
    {
        public List<Paris.Engine.GameObject.GameObjectHandleListWrapper> Targets { get; set; } = new List<Paris.Engine.GameObject.GameObjectHandleListWrapper>();
    }
}
