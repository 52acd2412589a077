// Stand-in for the game engine: a cutscene action (refresh all player casts cutscene action), as its read-writer (RefreshAllPlayerCastsCutsceneActionReadWriter.cs) stores it.
namespace Paris.Engine.Cutscenes
{
    public class RefreshAllPlayerCastsCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
    }
}
