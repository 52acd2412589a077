// Stand-in for the game engine: the playfield of a scene (its tiles and heights). The playfield is
// editor content that is not here: it is flat ground at height 0 everywhere.
using Microsoft.Xna.Framework;
using Paris.Engine.Helper;

namespace Paris.Engine.Scene
{
    public class Playfield
    {
        public class Layer
        {
            /// <summary>Size of a tile, in pixels.</summary>
            public int TileScale { get; set; } = 1;
        }

        public Playfield(Scene2d scene)
        {
            Scene = scene;
        }

        public Scene2d Scene { get; }

        public Layer CollisionLayer { get; } = new Layer();

        public HeightmapInfo GetHeightAtPos(Vector2 position)
        {
            return new HeightmapInfo { Height = 0f };
        }

        /// <summary>A floor position in the camera's view: its centre (all the floor is flat here).</summary>
        public Vector3 FindRandomFloorPositionInView()
        {
            GameCamera2d camera = Scene.CurrentCamera;
            return camera != null ? new Vector3(camera.CenterPos, 0f) : Vector3.Zero;
        }
    }
}
