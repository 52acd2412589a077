// Stand-in for the game engine: a stat's platform name and how it counts.
namespace Paris.Engine.Stats
{
    public class StatInfo
    {
        public StatInfo(string name, StatType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }

        public StatType Type { get; private set; }
    }
}
