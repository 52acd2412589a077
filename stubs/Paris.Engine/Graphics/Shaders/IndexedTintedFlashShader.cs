// Stand-in for the game engine: a shader (see Shader).
namespace Paris.Engine.Graphics.Shaders
{
    public class IndexedTintedFlashShader : Shader
    {
        public IndexedTintedFlashShader(string path) : base(path)
        {
        }
    }
}
