// Stand-in for the game engine: a plain animated object placed in a scene, that may scroll with a parallax.
using Microsoft.Xna.Framework;

namespace Paris.Engine.GameObject
{
    public class BasicAnimatedGameObject : AnimatedGameObject
    {
        /// <summary>How much the object moves with the camera (1: with the playfield).</summary>
        public Vector2 ParallaxFactor { get; set; } = Vector2.One;

        /// <summary>Where the object shows, its parallax taken into account.</summary>
        public Vector3 GetParallaxOffsetPosition()
        {
            Vector3 camera = Scene?.CurrentCamera != null ? Scene.CurrentCamera.Position : Vector3.Zero;
            return Position + new Vector3(camera.X * (1f - ParallaxFactor.X), camera.Y * (1f - ParallaxFactor.Y), 0f);
        }
    }
}
