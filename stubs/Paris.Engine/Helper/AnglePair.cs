// Stand-in for the game engine: a direction as two angles (radians): Pan around the height axis from
// the X axis, and Tilt up from the ground plane.
namespace Paris.Engine.Helper
{
    public struct AnglePair
    {
        public AnglePair(float pan, float tilt)
        {
            Pan = pan;
            Tilt = tilt;
        }

        public float Pan { get; set; }

        public float Tilt { get; set; }
    }
}
