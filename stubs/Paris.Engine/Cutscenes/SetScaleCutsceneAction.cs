// Stand-in for the game engine: a cutscene action: set scale (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class SetScaleCutsceneAction : CutsceneAction
    {
        public float Scale { get; set; }
    }
}
