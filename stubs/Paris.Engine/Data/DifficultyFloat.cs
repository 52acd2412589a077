// Stand-in for the game engine: a value that depends on the difficulty.
namespace Paris.Engine.Data
{
    public class DifficultyFloat
    {
        public DifficultyFloat()
        {
        }

        public DifficultyFloat(float easy, float normal, float hard)
        {
            Easy = easy;
            Normal = normal;
            Hard = hard;
        }

        public float Easy { get; set; }

        public float Normal { get; set; }

        public float Hard { get; set; }

        public float Get(Difficulty difficulty)
        {
            switch (difficulty)
            {
                case Difficulty.Easy:
                    return Easy;
                case Difficulty.Hard:
                    return Hard;
                default:
                    return Normal;
            }
        }
    }
}
