// Stand-in for the game engine: easing curves. t goes from 0 to 1; EaseIn starts slow, EaseOut ends slow.
using System;

namespace Paris.Engine.Helper
{
    public static class Easing
    {
        private const double BackOvershoot = 1.70158;

        public static class Sine
        {
            public static float EaseIn(double t)
            {
                return (float)(1.0 - Math.Cos(t * Math.PI / 2.0));
            }

            public static float EaseOut(double t)
            {
                return (float)Math.Sin(t * Math.PI / 2.0);
            }
        }

        private static double In(double t, EasingType type)
        {
            switch (type)
            {
                case EasingType.Sine:
                    return 1.0 - Math.Cos(t * Math.PI / 2.0);
                case EasingType.Back:
                    return t * t * ((BackOvershoot + 1.0) * t - BackOvershoot);
                default:
                    return t;
            }
        }

        public static float EaseIn(double from, double to, double t, EasingType type)
        {
            return (float)(from + (to - from) * In(t, type));
        }

        public static float EaseOut(double from, double to, double t, EasingType type)
        {
            return (float)(from + (to - from) * (1.0 - In(1.0 - t, type)));
        }
    }
}
