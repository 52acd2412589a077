// Stand-in for the game engine: a motion along one axis: start speed, acceleration and top speed.
namespace Paris.Engine.Data
{
    public class SpeedOnAxis
    {
        public float Speed { get; set; }

        public float Acceleration { get; set; }

        public float MaxSpeed { get; set; }
    }
}
