// Stand-in for the game engine: the data of an animation message that shakes an object.
namespace Paris.Engine.Graphics.Animations
{
    public class ShakeObjectAnimationMessageData
    {
        public float Duration { get; set; }

        public float Frequency { get; set; }

        public float Amplitude { get; set; }

        public bool ApplyToSelf { get; set; }

        public bool ApplyToTarget { get; set; }
    }
}
