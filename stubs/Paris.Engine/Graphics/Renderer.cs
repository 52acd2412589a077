// Stand-in for the game engine: the renderer. There is no graphics device here: it keeps the
// renderer's state (scale, projection, viewport, the pushed render states) and draws nothing;
// measured text has no size.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Paris.Engine.Data;
using Paris.Engine.Graphics.Shaders;

namespace Paris.Engine.Graphics
{
    public class Renderer
    {
        public enum Alignment
        {
            Left,
            Center,
            Right,
            Bottom,
            CenterBase
        }

        private class RenderState
        {
            public Vector2 Pos;
            public Viewport Viewport;
            public float Scale;
            public bool DepthEnabled;
            public RenderTarget2D RenderTarget;
            public Matrix Projection;
        }

        private readonly Stack<RenderState> _states = new Stack<RenderState>();
        private Viewport? _viewport;

        public static Renderer Singleton { get; } = new Renderer();

        public float GameScale { get; set; } = 1.0f;

        public Matrix CurrentProjection { get; set; } = Matrix.Identity;

        public Vector2 CurrentPos { get; private set; }

        public float CurrentScale { get; private set; } = 1.0f;

        public bool CurrentDepthEnabled { get; private set; }

        public RenderTarget2D CurrentRenderTarget { get; private set; }

        /// <summary>The index of the font debug text is drawn with.</summary>
        public int DebugFontID { get; set; }

        public ButtonRenderer ButtonRender { get; } = new ButtonRenderer();

        public Vector2 ScreenSize { get { return EngineSettings.Singleton.GameResolution; } }

        public Vector2 DeviceResolution { get { return EngineSettings.Singleton.GameResolution * GameScale; } }

        public Viewport CurrentViewport { get { return _viewport ?? new Viewport(0, 0, (int)DeviceResolution.X, (int)DeviceResolution.Y); } }

        public void Begin(bool useShader, Vector2 cameraPosition, Viewport? viewport = null)
        {
            CurrentPos = cameraPosition;
            if (viewport.HasValue)
                _viewport = viewport;
        }

        public void End()
        {
        }

        /// <summary>Keeps the current render state and starts drawing with the one given; Pop goes back.</summary>
        public void Push(bool useShader, Vector2 position, Viewport viewport, float scale, bool depthEnabled, RenderTarget2D renderTarget, Matrix projection, Shader shader = null, ShaderData shaderData = null)
        {
            _states.Push(new RenderState { Pos = CurrentPos, Viewport = CurrentViewport, Scale = CurrentScale, DepthEnabled = CurrentDepthEnabled, RenderTarget = CurrentRenderTarget, Projection = CurrentProjection });
            CurrentPos = position;
            _viewport = viewport;
            CurrentScale = scale;
            CurrentDepthEnabled = depthEnabled;
            CurrentRenderTarget = renderTarget;
            CurrentProjection = projection;
        }

        public void Pop()
        {
            if (_states.Count == 0)
                return;
            RenderState state = _states.Pop();
            CurrentPos = state.Pos;
            _viewport = state.Viewport;
            CurrentScale = state.Scale;
            CurrentDepthEnabled = state.DepthEnabled;
            CurrentRenderTarget = state.RenderTarget;
            CurrentProjection = state.Projection;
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

        public Vector2 MeasureString(int fontIndex, string text, bool useKerning = true)
        {
            return Vector2.Zero;
        }

        public void DrawTexture(Texture2D texture, Vector2 sourcePosition, Vector2 sourceSize, Vector2 position, Vector2 size, float rotation, Vector2 origin, SpriteEffects effects, Color color, float depth)
        {
        }

        public void DrawText(int fontIndex, Vector2 position, string text, Color color, Color outlineColor, Color dropShadowColor = default(Color))
        {
        }

        public void DrawText(int fontIndex, Vector2 position, string text, Color color, Color outlineColor, Color dropShadowColor, float scale, float depth)
        {
        }

        public void DrawTextAligned(int fontIndex, Vector2 position, string text, Color color, Color outlineColor, Alignment alignment, int maxWidth = int.MaxValue, int lineSpacing = 0)
        {
        }

        public void DrawLine(Vector2 start, Vector2 end, Color color, float depth = 0f)
        {
        }

        public void DrawLine(Vector2 start, Vector2 end, int thickness, Color color, float depth = 0f)
        {
        }

        public void DrawRectangle(Rectangle rectangle, Color color, float depth = 0f, bool filled = true)
        {
        }

        public void DrawBox(Rectangle rectangle, Color color, float depth = 0f)
        {
        }

        public void DrawDot(Vector2 position, Color color, float depth = 0f)
        {
        }

        public void DrawCircle(Vector2 center, float radius, Color color, float depth = 0f)
        {
        }

        public void DrawFullCircle(Vector2 center, float radius, Color color, float depth = 0f)
        {
        }

        public void DrawEllipse(Vector2 center, Vector2 radii, Color color, float depth = 0f)
        {
        }

        public void DrawEllipse(Vector2 center, Vector2 radii, int thickness, Color color, float depth = 0f)
        {
        }
    }

    /// <summary>Draws the controller buttons shown in text; ForceButtonFlashRendering shows them in their flash state.</summary>
    public class ButtonRenderer
    {
        public bool ForceButtonFlashRendering { get; set; }
    }
}
