using Paris.Engine.Data;

namespace Paris.Game.Data
{
    /// <summary>
    /// A whole number set per difficulty: the value for the difficulty being played is taken with Get.
    /// </summary>
    public class DifficultyInt
    {
        public DifficultyInt()
        {
        }

        public DifficultyInt(int easy, int normal, int hard)
        {
            Easy = easy;
            Normal = normal;
            Hard = hard;
        }

        public int Easy { get; set; }

        public int Normal { get; set; }

        public int Hard { get; set; }

        /// <summary>The value for the given difficulty.</summary>
        public int Get(Difficulty difficulty)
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
