// Stand-in for the game engine: how a stat counts.
namespace Paris.Engine.Stats
{
    public enum StatType
    {
        Counter
    }
}
