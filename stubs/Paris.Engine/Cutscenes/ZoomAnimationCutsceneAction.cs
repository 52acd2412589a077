// Stand-in for the game engine: a cutscene action: zoom animation (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class ZoomAnimationCutsceneAction : CutsceneAction
    {
        public float Duration { get; set; }

        public float Zoom { get; set; }
    }
}
