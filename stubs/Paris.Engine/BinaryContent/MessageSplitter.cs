// Stand-in for the game engine: message splitter, as its read-writer (MessageSplitterReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.BinaryContent
{
    public class MessageSplitter : Paris.Engine.GameObject2d
    {
        public List<Paris.Engine.GameObject.GameObjectHandleListWrapper> Targets { get; set; } = new List<Paris.Engine.GameObject.GameObjectHandleListWrapper>();
    }
}
