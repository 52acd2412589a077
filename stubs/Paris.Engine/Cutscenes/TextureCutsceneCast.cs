// Stand-in for the game engine: a cutscene cast member: texture (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class TextureCutsceneCast : CutsceneCast
    {
        public bool IsWrapped { get; set; }

        public string TexturePath { get; set; } = "";
    }
}
