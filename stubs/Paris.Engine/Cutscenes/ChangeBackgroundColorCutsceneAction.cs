// Stand-in for the game engine: a cutscene action: change background color (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class ChangeBackgroundColorCutsceneAction : CutsceneAction
    {
        public Color BackgroundColor { get; set; }
    }
}
