// Stand-in for the game engine: a value per number of players (one, two, three, four).
namespace Paris.Engine.Data
{
    public class MultiplayerFloat
    {
        public MultiplayerFloat()
        {
        }

        public MultiplayerFloat(params float[] values)
        {
            Values = values;
        }

        public float[] Values { get; set; } = new float[0];
    }
}
