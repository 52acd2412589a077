using Paris.Engine.Menu.Control;

namespace Paris.Game.Menu.Control
{
    /// <summary>
    /// A selection menu control known only from its data: its nine-patch paddings.
    /// </summary>
    public class GameSelectionMenuControl : SelectionMenuControl
    {
        #region Fields

        public int NinePatchPaddingBottom { get; set; }
        public int NinePatchPaddingLeft { get; set; }
        public int NinePatchPaddingRight { get; set; }
        public int NinePatchPaddingTop { get; set; }

        #endregion
    }
}
