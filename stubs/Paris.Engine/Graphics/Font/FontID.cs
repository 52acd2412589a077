// Stand-in for the game engine: names a font. The fonts are content that is not here.
namespace Paris.Engine.Graphics.Font
{
    public class FontID : CollectionIDStringIndexed
    {
        public FontID()
        {
        }

        public FontID(string id) : base(id)
        {
        }

        public int GetFontIndex()
        {
            return Index;
        }
    }
}
