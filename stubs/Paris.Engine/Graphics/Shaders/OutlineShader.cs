// Stand-in for the game engine: a shader (see Shader).
namespace Paris.Engine.Graphics.Shaders
{
    public class OutlineShader : Shader
    {
        public OutlineShader(string path) : base(path)
        {
        }
    }
}
