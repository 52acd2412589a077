// Stand-in for the game engine: a cutscene action: play sfx (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class PlaySFXCutsceneAction : CutsceneAction
    {
        public Paris.Engine.Audio.SoundID SndID { get; set; }
    }
}
