// Stand-in for the game engine: reloadable texture, as its read-writer (ReloadableTextureReadWriter.cs) stores it.
namespace Paris.Engine
{
    public class ReloadableTexture : Paris.Engine.ParisObject
    {
    }
}
