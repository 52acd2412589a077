// Stand-in for the game engine: a cutscene action: unlock achievement (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class UnlockAchievementCutsceneAction : CutsceneAction
    {
        public int AchievementID { get; set; }
    }
}
