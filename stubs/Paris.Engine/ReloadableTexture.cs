// Stand-in for the game engine: a texture that can be reloaded (only the fields its read-writer stores).
namespace Paris.Engine
{
    public class ReloadableTexture : ParisObject
    {
    }
}
