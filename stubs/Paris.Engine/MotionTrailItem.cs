// Stand-in for the game engine: one image of a motion trail (a copy of an animator's frame).
using Microsoft.Xna.Framework;

namespace Paris.Engine
{
    public class MotionTrailItem
    {
        public bool Visible { get; set; }

        public Vector2 Position2D { get; set; }

        public int AnimationID { get; set; }

        public int FrameID { get; set; }

        public bool HorizontalFlipped { get; set; }

        public float Rotation { get; set; }
    }
}
