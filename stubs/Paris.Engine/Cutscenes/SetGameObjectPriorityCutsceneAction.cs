// Stand-in for the game engine: a cutscene action: set game object priority (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class SetGameObjectPriorityCutsceneAction : CutsceneAction
    {
        public Paris.Engine.Data.RenderPriorityID Priority { get; set; }
    }
}
