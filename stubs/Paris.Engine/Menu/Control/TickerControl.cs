// Stand-in for the game engine: a menu control: ticker (only the fields its read-writer stores).
namespace Paris.Engine.Menu.Control
{
    public class TickerControl : MenuObject
    {
        public float OffsetBetweenMessages { get; set; }

        public float Speed { get; set; }

        public Paris.Engine.Types.OptionalColorID TextColor { get; set; }

        public Paris.Engine.Graphics.Font.FontID TextFont { get; set; }
    }
}
