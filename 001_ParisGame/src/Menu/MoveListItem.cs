/*
 * Builds and draws one fixed-width move-list entry: a nine-patch panel with the move name on the
 * left, an optional button label on the right and, when present, a wrapped extra-info text block.
 * MoveListInfo holds the three localisation IDs. MoveListItem sizes its panel once in the
 * constructor, and the menu reads that size through Height to stack entries. Render places
 * everything relative to a vertical offset passed in each frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Data;
using Paris.Engine.DialogSystem;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Font;
using Paris.Engine.Localisation;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Game.Data;

namespace Paris.Game.Menu
{
    [ParisSerializable]
    public class MoveListInfo
    {
        public LocID Name { get; set; } = new LocID();
        public LocID Button { get; set; } = new LocID();
        public LocID ExtraInfo { get; set; } = new LocID();

        public MoveListInfo()
        {
        }

        public MoveListInfo(LocID name, LocID button, LocID extraInfo)
        {
            Name = name;
            Button = button;
            ExtraInfo = extraInfo;
        }

        /// <summary>
        /// Returns the localised name when the ID is valid, otherwise the default type name.
        /// </summary>
        public override string ToString()
        {
            if (Name.IsValid)
            {
                return Name.GetString();
            }

            return base.ToString();
        }
    }

    public class MoveListItem
    {
        private static readonly FontID NAME_FONT = new FontID("NutshellNews");
        private static readonly FontID BUTTON_FONT = new FontID("PommeTilt");
        private static readonly FontID EXTRAINFO_FONT = new FontID("AverageJoe");

        private MoveListInfo _moveInfo;
        private NinePatchControl _bg = new NinePatchControl();
        private Dialog _extraInfo = new Dialog();

        public MoveListItem(MoveListInfo move)
        {
            _moveInfo = move;

            // Initialize BG
            _bg.TexturePath = _moveInfo.ExtraInfo.IsValid ? "Menu\\Window\\TwoToneNinepatch" : "Menu\\Window\\DarkNinePatch";
            _bg.MarginLeft = 8;
            _bg.MarginRight = 8;
            _bg.MarginTop = 30;
            _bg.MarginBottom = 12;
            _bg.Init();
            _bg.Reset();

            // Height is 24 for a name-only entry. With extra info it becomes 48, plus 16 when the
            // text takes more than one line. Two lines give 64, and so do three or more lines.
            int height = 24;

            if (_moveInfo.ExtraInfo.IsValid)
            {
                _extraInfo.TextFont = EXTRAINFO_FONT;
                _extraInfo.OutlineColor = new Color(105, 17, 24);
                _extraInfo.DropShadowColor = new Color(105, 17, 24);
                _extraInfo.DropShadowOffset = new Vector2(0, 1);
                _extraInfo.BoxSize = new Vector2(424, 32);
                _extraInfo.LineOffset = new Vector2(0, 16);
                height = 48;
                // Playing the text and jumping to the end of its block fills in the dialog's lines
                // before LineCount is read below.
                _extraInfo.Play(_moveInfo.ExtraInfo.GetString(), null);
                _extraInfo.GoToEndOfBlock();
                if (_extraInfo.LineCount > 1)
                    height += 16;
            }

            // The width is fixed at 440. The 424-wide text box starts 8 pixels in and ends at 432,
            // where the button label is right-aligned.
            _bg.Size = new Rectangle(0, 0, 440, height);
        }

        public int Height
        {
            get { return _bg.Size.Height; }
        }

        public void Render(int offset)
        {
            Renderer renderer = Renderer.Singleton;

            // The panel sits at x=16 and y=52 plus the caller's offset. The name and button are
            // drawn 18 pixels below its top and the extra info 38 pixels below it.
            _bg.Position = new Vector3(16, 52 + offset, 0);
            _bg.Render();

            renderer.DrawText(NAME_FONT.GetFontIndex(), _bg.Position2D + new Vector2(8, 18), _moveInfo.Name.GetString(), new Color(247, 211, 7), Color.Black);
            if (_moveInfo.Button.IsValid)
            {
                renderer.DrawTextAligned(BUTTON_FONT.GetFontIndex(), _bg.Position2D + new Vector2(432, 18), _moveInfo.Button.GetString(), Color.White, Color.Black, Renderer.Alignment.Right);
            }
            if (_moveInfo.ExtraInfo.IsValid)
            {
                _extraInfo.Position = _bg.Position2D + new Vector2(8,38);
                _extraInfo.Render();
            }
        }
    }
}
