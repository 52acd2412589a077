// Stand-in for the game engine: the camera of a scene: the screen-sized zone of the playfield that is shown.
using Microsoft.Xna.Framework;
using Paris.Engine.Data;

namespace Paris.Engine
{
    public class GameCamera2d : GameObject2d
    {
        public enum CameraStyle
        {
            Normal
        }

        /// <summary>Size of the zone shown: the game's resolution.</summary>
        public Vector2 Size
        {
            get { return EngineSettings.Singleton != null ? EngineSettings.Singleton.GameResolution : Vector2.Zero; }
        }

        /// <summary>The middle of the zone shown (Position is its top-left corner).</summary>
        public Vector2 CenterPos
        {
            get { return new Vector2(Position.X, Position.Y) + Size / 2f; }
        }

        /// <summary>The way the camera last moved horizontally: -1, 0 or 1.</summary>
        public float HorizontalDirection { get; set; }

        /// <summary>Scale of the view (1: one pixel per game pixel).</summary>
        public float Zoom { get; set; } = 1f;

        public Vector2 ShakeIntensity { get; private set; }

        /// <summary>Seconds of shaking left.</summary>
        public float ShakeTimer { get; private set; }

        public void Shake(Vector2 intensity, float duration)
        {
            ShakeIntensity = intensity;
            ShakeTimer = duration;
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            if (ShakeTimer > 0f)
            {
                ShakeTimer -= deltaTime;
                if (ShakeTimer <= 0f)
                    ShakeIntensity = Vector2.Zero;
            }
        }

        /// <summary>The zone the camera keeps objects in: the zone shown.</summary>
        public Rectangle GetCollisionBounds()
        {
            return GetScreenZone();
        }

        public Rectangle GetScreenZone()
        {
            return new Rectangle((int)Position.X, (int)Position.Y, (int)Size.X, (int)Size.Y);
        }
    }
}
