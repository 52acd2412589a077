// Stand-in for the game engine: a shader effect. The effects are content that is not here and there
// is no graphics device, so loading keeps only the path.
namespace Paris.Engine.Graphics.Shaders
{
    public class Shader
    {
        public Shader(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public void Load()
        {
        }

        public virtual ShaderData CreateData()
        {
            return new ShaderData();
        }
    }

    /// <summary>The parameters one use of a shader is drawn with.</summary>
    public class ShaderData
    {
    }
}
