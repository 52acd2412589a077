// Stand-in for the game engine: a cutscene cast member: dialog (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class DialogCutsceneCast : CutsceneCast
    {
        public Vector2 BoxSize { get; set; }

        public string BoxTexturePath { get; set; } = "";

        public bool CenterText { get; set; }

        public Color DropShadowColor { get; set; }

        public Vector2 DropShadowOffset { get; set; }

        public bool IsInteractive { get; set; }

        public Vector2 LineOffset { get; set; }

        public string MoreArrowPath { get; set; } = "";

        public Color TextColor { get; set; }

        public Paris.Engine.Graphics.Font.FontID TextFont { get; set; }

        public Vector2 TextOffset { get; set; }

        public Paris.Engine.Audio.SoundID TextSound { get; set; }

        public bool TextSoundEnabled { get; set; }

        public float TextSpeed { get; set; }
    }
}
