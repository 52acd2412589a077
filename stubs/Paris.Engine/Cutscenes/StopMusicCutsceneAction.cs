// Stand-in for the game engine: a cutscene action: stop music (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class StopMusicCutsceneAction : CutsceneAction
    {
        public float Duration { get; set; }
    }
}
