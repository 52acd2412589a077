// Stand-in for the game engine: the tinted flash shader (see Shader); its data holds the flash's color and mode.
using Microsoft.Xna.Framework;

namespace Paris.Engine.Graphics.Shaders
{
    public class TintedFlashShader : Shader
    {
        public TintedFlashShader(string path) : base(path)
        {
        }

        public override TintedFlashShaderData CreateData()
        {
            return new TintedFlashShaderData();
        }
    }

    public class TintedFlashShaderData : ShaderData
    {
        public Color FlashColor { get; set; }

        public TintedFlashMode FlashMode { get; set; }
    }
}
