// Stand-in for the game engine: a value per number of players (one, two, three, four).
namespace Paris.Engine.Data
{
    public class MultiplayerInt
    {
        public MultiplayerInt()
        {
        }

        public MultiplayerInt(params int[] values)
        {
            Values = values;
        }

        public int[] Values { get; set; } = new int[0];
    }
}
