// Stand-in for the game engine: names a stage (only the fields its read-writer stores).
namespace Paris.Engine.Stages
{
    public class StageID : CollectionIDStringIndexed
    {
    }
}
