/*
 * Fixed per-skill level counts, with each skill's Cost found by truncating 5 divided by its level
 * count.
 */
namespace Paris.Game.Data
{
    public static class HeroSkillsData
    {
        public class HeroSkillInfo
        {
            public int LevelCount { get; private set; }
            public int Cost { get; private set; }

            public HeroSkillInfo(int levelCount)
            {
                this.LevelCount = levelCount;
                // The integer cast truncates: 5 levels cost 1, 2 levels cost 2 (2.5 rounded down),
                // and 1 level costs 5.
                this.Cost = (int)(5f / levelCount);
            }
        }

        public const int MAX_SKILL_LEVEL = 5;
        public const int HP_VALUE_PER_POINT = 1;

        public static readonly HeroSkillInfo[] SkillInfos = new HeroSkillInfo[]
        {
            new HeroSkillInfo(5),
            new HeroSkillInfo(2),
            new HeroSkillInfo(5),
            new HeroSkillInfo(1)
        };
    }
}
