// Stand-in for the game engine: one render priority (layer) of the render priority list (only the fields its read-writer stores).
namespace Paris.Engine.Data
{
    public class RenderPriorityInfo
    {
        public string Description { get; set; } = "";

        public bool IsBackground { get; set; }

        public string Name { get; set; } = "";
    }
}
