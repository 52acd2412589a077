// Stand-in for the game engine: a cutscene action: set text (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class SetTextCutsceneAction : CutsceneAction
    {
        public float Duration { get; set; }

        public Paris.Engine.Localisation.LocID TextID { get; set; } = new Paris.Engine.Localisation.LocID();
    }
}
