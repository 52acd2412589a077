// Stand-in for the game engine: names a colour of the engine settings (only the fields its read-writer stores).
namespace Paris.Engine.Types
{
    public class ColorID : CollectionIDStringIndexed
    {
    }
}
