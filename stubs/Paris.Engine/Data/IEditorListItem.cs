// Stand-in for the game engine: an item the editor shows in a list.
namespace Paris.Engine.Data
{
    public interface IEditorListItem
    {
    }
}
