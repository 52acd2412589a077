// Stand-in for the game engine: a cutscene action: set audio param (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class SetAudioParamCutsceneAction : CutsceneAction
    {
        public Paris.Engine.Audio.AudioParameterID AudioParam { get; set; }

        public float Value { get; set; }
    }
}
