// Stand-in for the game engine: a cutscene action: play music (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class PlayMusicCutsceneAction : CutsceneAction
    {
        public bool Loop { get; set; }

        public Paris.Engine.Audio.MusicID Music { get; set; }
    }
}
