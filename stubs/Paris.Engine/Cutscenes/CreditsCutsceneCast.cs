// Stand-in for the game engine: a cutscene cast member: credits (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class CreditsCutsceneCast : CutsceneCast
    {
        public Paris.Engine.Graphics.Font.FontID Font { get; set; }

        public Vector3 LastPosition { get; set; }
    }
}
