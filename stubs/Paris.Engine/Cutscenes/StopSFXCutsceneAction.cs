// Stand-in for the game engine: a cutscene action: stop sfx (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class StopSFXCutsceneAction : CutsceneAction
    {
        public bool Immediate { get; set; }

        public Paris.Engine.Audio.SoundID SndID { get; set; }
    }
}
