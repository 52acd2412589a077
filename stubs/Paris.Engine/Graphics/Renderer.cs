// Stand-in for the game engine: the renderer. There is no graphics device here: it keeps the
// renderer's state (scale, projection, viewport) and draws nothing.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Paris.Engine.Data;

namespace Paris.Engine.Graphics
{
    public class Renderer
    {
        public enum Alignment
        {
            Left,
            Center,
            Right
        }

        private Viewport? _viewport;

        public static Renderer Singleton { get; } = new Renderer();

        public float GameScale { get; set; } = 1.0f;

        public Matrix CurrentProjection { get; set; } = Matrix.Identity;

        public Vector2 DeviceResolution { get { return EngineSettings.Singleton.GameResolution * GameScale; } }

        public Viewport CurrentViewport { get { return _viewport ?? new Viewport(0, 0, (int)DeviceResolution.X, (int)DeviceResolution.Y); } }

        public void Begin(bool useShader, Vector2 cameraPosition, Viewport? viewport = null)
        {
            if (viewport.HasValue)
                _viewport = viewport;
        }

        public void End()
        {
        }

        /// <summary>Back to the whole screen.</summary>
        public void SetViewport()
        {
            _viewport = null;
        }

        public Matrix GetViewportProjection(Viewport viewport)
        {
            return Matrix.CreateOrthographicOffCenter(0, viewport.Width, viewport.Height, 0, 0, 1);
        }

        public void DrawTexture(Texture2D texture, Vector2 sourcePosition, Vector2 sourceSize, Vector2 position, Vector2 size, float rotation, Vector2 origin, SpriteEffects effects, Color color, float depth)
        {
        }

        public void DrawTextAligned(int fontIndex, Vector2 position, string text, Color color, Color outlineColor, Alignment alignment, int maxWidth, int lineSpacing)
        {
        }
    }
}
