// Stand-in for the game engine: a shake of an object (duration, frequency, amplitude) until stopped.
namespace Paris.Engine.Data
{
    public class ShakableSimple
    {
        public bool IsShaking { get; private set; }

        public float Duration { get; private set; }

        public float Frequency { get; private set; }

        public float Amplitude { get; private set; }

        public void StartShake(float duration, float frequency, float amplitude)
        {
            Duration = duration;
            Frequency = frequency;
            Amplitude = amplitude;
            IsShaking = true;
        }

        public void StopShake()
        {
            IsShaking = false;
        }
    }
}
