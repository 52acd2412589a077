// Stand-in for the game engine: a block of text shown in a box, revealed over time. There are no
// fonts here: the text is not measured, so it breaks into lines only at its line breaks, and it is
// shown whole once played to the end of its block. Nothing is drawn.
using Microsoft.Xna.Framework;
using Paris.Engine.Audio;
using Paris.Engine.Graphics.Font;

namespace Paris.Engine.DialogSystem
{
    public class Dialog
    {
        public FontID TextFont { get; set; } = new FontID();

        public Color OutlineColor { get; set; }

        public Color DropShadowColor { get; set; }

        public Vector2 DropShadowOffset { get; set; }

        public Vector2 BoxSize { get; set; }

        public Vector2 LineOffset { get; set; }

        public Vector2 Position { get; set; }

        public string Text { get; private set; } = "";

        /// <summary>How many characters are shown.</summary>
        public int ShownLength { get; private set; }

        public int LineCount { get { return string.IsNullOrEmpty(Text) ? 0 : Text.Split('\n').Length; } }

        public void Play(string text, SoundID typingSound = null)
        {
            Text = text ?? "";
            ShownLength = 0;
        }

        public void GoToEndOfBlock()
        {
            ShownLength = Text.Length;
        }

        public void Render()
        {
        }
    }
}
