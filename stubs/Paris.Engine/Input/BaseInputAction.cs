// Stand-in for the game engine: the base of an input action (only the fields its read-writer stores).
namespace Paris.Engine.Input
{
    public class BaseInputAction
    {
        public ActionType ActionType { get; set; }

        public string AlternateActionName { get; set; } = "";

        public string Name { get; set; } = "";
    }
}
