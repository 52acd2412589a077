using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Game.Triggers;

namespace Paris.Game.Camera
{
    /// <summary>
    /// The camera of a beat-'em-up stage: it is held by the camera block of the fight in
    /// progress and keeps what the players walk on within the part of the screen they may use.
    /// </summary>
    public class BeatEmUpCamera : GameCamera2d
    {
        /// <summary>
        /// How a screen position is brought onto the part of the screen that can be walked on.
        /// </summary>
        public enum ProjectionMode
        {
            Vertical,
            Nearest
        }

        /// <summary>
        /// The camera block holding the camera, or null when it moves freely.
        /// </summary>
        public CameraBlockTrigger CameraBlock { get; set; }

        public ProjectionMode CameraProjectionMode { get; set; } = ProjectionMode.Vertical;

        public bool PermitCameraBoundCollisions { get; set; }

        /// <summary>
        /// Height of the strip at the bottom of the screen that can be walked on.
        /// </summary>
        public float ScreenYNavigatableEstateFromBottom { get; set; }

        /// <summary>
        /// The closest position to pos inside the walkable part of the screen; diff is how far it
        /// moved, or float.MinValue when the screen has no walkable part.
        /// </summary>
        public Vector2 GetClosestPos(Vector2 pos, ProjectionMode mode, out float diff)
        {
            Rectangle screen = GetScreenZone();
            float bottom = screen.Bottom;
            float top = ScreenYNavigatableEstateFromBottom > 0f ? bottom - ScreenYNavigatableEstateFromBottom : screen.Top;
            if (screen.Width <= 0 || bottom <= top)
            {
                diff = float.MinValue;
                return pos;
            }

            Vector2 closest = new Vector2(pos.X, MathHelper.Clamp(pos.Y, top, bottom));
            if (mode == ProjectionMode.Nearest)
            {
                closest.X = MathHelper.Clamp(pos.X, screen.Left, screen.Right);
            }

            diff = Vector2.Distance(pos, closest);
            return closest;
        }
    }
}
