// Stand-in for the game engine: a cutscene action (despawn cutscene action), as its read-writer (Serializers.cs) stores it.
namespace Paris.Engine.Cutscenes
{
    public class DespawnCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
    }
}
