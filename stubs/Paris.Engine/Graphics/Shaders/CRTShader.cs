// Stand-in for the game engine: the CRT display filter shader (see Shader).
namespace Paris.Engine.Graphics.Shaders
{
    public class CRTShader : Shader
    {
        public CRTShader(string path) : base(path)
        {
        }

        public override ShaderData CreateData()
        {
            return new CRTShaderData();
        }
    }

    public class CRTShaderData : ShaderData
    {
        public bool WarpEnabled { get; set; }
    }
}
