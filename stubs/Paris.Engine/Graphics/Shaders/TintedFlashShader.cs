// Stand-in for the game engine: a shader (see Shader).
namespace Paris.Engine.Graphics.Shaders
{
    public class TintedFlashShader : Shader
    {
        public TintedFlashShader(string path) : base(path)
        {
        }
    }
}
