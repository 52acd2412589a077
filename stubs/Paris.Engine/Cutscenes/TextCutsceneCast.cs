// Stand-in for the game engine: a cutscene cast member: text (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class TextCutsceneCast : CutsceneCast
    {
        public Paris.Engine.Graphics.Renderer.Alignment Alignment { get; set; }

        public bool DropShadow { get; set; }

        public Paris.Engine.Graphics.Font.FontID Font { get; set; }

        public Color OutlineColor { get; set; }

        public float Scale { get; set; }

        public Color TextColor { get; set; }

        public Paris.Engine.Localisation.LocID TextID { get; set; } = new Paris.Engine.Localisation.LocID();
    }
}
