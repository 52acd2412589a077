// Stand-in for the game engine: a menu box that shows a localised text through the dialog system.
using Microsoft.Xna.Framework;
using Paris.Engine.DialogSystem;
using Paris.Engine.Localisation;

namespace Paris.Engine.Menu.Control
{
    public class DialogControl : MenuObject
    {
        public LocID Text { get; set; } = new LocID();

        public Color TextColor { get; set; } = Color.White;

        public Color OutlineColor { get; set; } = Color.Black;

        /// <summary>The dialog that shows the text.</summary>
        public Dialog Dlg { get; } = new Dialog();

        /// <summary>Starts the dialog on the text.</summary>
        public override void Init()
        {
            base.Init();
            Dlg.Play(LocManager.Singleton.GetString(Text.ID));
        }

        public float AutoAdvanceTimer { get; set; }

        public bool AutoPadButtonLinesEnable { get; set; }

        public float AutoPadButtonLinesExtraOffsetY { get; set; }

        public float AutoPadButtonLinesExtraSizeY { get; set; }

        public Vector2 BoxSize { get; set; }

        public string BoxTexturePath { get; set; } = "";

        public Paris.Engine.Menu.TextCase Case { get; set; }

        public bool CenterText { get; set; }

        public bool CenterTextVertical { get; set; }

        public Color DropShadowColor { get; set; }

        public Vector2 DropShadowOffset { get; set; }

        public float FirstLineOffsetX { get; set; }

        public bool IsInteractive { get; set; }

        public Vector2 LineOffset { get; set; }

        public bool LoopOnLastLine { get; set; }

        public string MoreArrowPath { get; set; } = "";

        public Vector2 MoreArrowPos { get; set; }

        public Vector2 Offset { get; set; }

        public string OverrideString { get; set; } = "";

        public bool ResizeParentBoxVertical { get; set; }

        public Paris.Engine.Graphics.Font.FontID TextFont { get; set; }

        public Vector2 TextOffset { get; set; }

        public Paris.Engine.Audio.SoundID TextSound { get; set; }

        public bool TextSoundEnabled { get; set; }

        public float TextSpeed { get; set; }
    }
}
