// Stand-in for the game engine: a cutscene action: refresh all player casts (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class RefreshAllPlayerCastsCutsceneAction : CutsceneAction
    {
    }
}
