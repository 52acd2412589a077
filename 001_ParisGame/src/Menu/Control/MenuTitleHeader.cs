using Microsoft.Xna.Framework;
using Paris.Engine.Localisation;
using Paris.Engine.Menu;
using static Paris.Engine.Graphics.Renderer;

namespace Paris.Game.Menu.Control
{
    /// <summary>
    /// A menu's title header known only from its data: its title, colours, offset and alignment.
    /// </summary>
    public class MenuTitleHeader : MenuObject
    {
        #region Fields

        public Alignment Alignment { get; set; }
        public Color InnerOutlineColor { get; set; }
        public Color OuterOutlineColor { get; set; }
        public float Scale { get; set; }
        public Color TextColor { get; set; }
        public Color TextColor2 { get; set; }
        public LocID Title { get; set; } = new LocID();
        public Vector2 TitleOffset { get; set; }
        public string TitleOverride { get; set; }
        public bool UseRenderTarget { get; set; }

        #endregion
    }
}
