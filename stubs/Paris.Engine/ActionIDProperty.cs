// Stand-in for the game engine: names an input action by its ID (only the fields its read-writer stores).
namespace Paris.Engine
{
    public class ActionIDProperty
    {
        public string ID { get; set; } = "";
    }
}
