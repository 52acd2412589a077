// Stand-in for the game engine: the kinds of context message a host sends its clients.
namespace Paris.Engine.Context
{
    public enum ContextMessage
    {
        None,
        CarryDataAlways
    }
}
