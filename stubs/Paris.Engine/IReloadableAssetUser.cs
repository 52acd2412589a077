// Stand-in for the game engine: an object that uses assets that can be reloaded.
namespace Paris.Engine
{
    public interface IReloadableAssetUser
    {
    }
}
