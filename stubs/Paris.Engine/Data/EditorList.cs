// Stand-in for the game engine: global settings that hold a list of entries edited in the editor.
using System.Collections.Generic;

namespace Paris.Engine.Data
{
    public class EditorList<T> : GlobalSettings
    {
        public List<T> Items { get; set; } = new List<T>();
    }
}
