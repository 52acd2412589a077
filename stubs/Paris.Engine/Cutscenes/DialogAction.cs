// Stand-in for the game engine: a cutscene action: dialog (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class DialogAction : CutsceneAction
    {
        public bool DialogSoundEnabled { get; set; }

        public Paris.Engine.Audio.SoundID DialogSoundID { get; set; }

        public float Duration { get; set; }

        public Paris.Engine.Localisation.LocID TextID { get; set; } = new Paris.Engine.Localisation.LocID();
    }
}
