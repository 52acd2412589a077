/*
 * Names for the solution, project and title, kept as constants in one sealed class.
 */
namespace Paris
{
    public sealed class Project
    {
        public const string SolutionName = "Paris";
        public const string ProjectName = "Game";
        public const string ProjectTitle = "StarfallCosmicInvasion";
    }
}
