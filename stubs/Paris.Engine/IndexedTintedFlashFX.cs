// Stand-in for the game engine: a tinted flash drawn with the palette-indexed shader (timed here; nothing is drawn).
using Paris.Engine.Graphics.Shaders;

namespace Paris.Engine
{
    public class IndexedTintedFlashFX : StandardTintedFlashFX
    {
        public IndexedTintedFlashFX(Shader shader) : base(shader)
        {
        }
    }
}
