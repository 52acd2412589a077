// Stand-in for the game engine: marks a string property as the path of an animation set.
using System;

namespace Paris.Engine.Graphics.Animations
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class AnimationPathAttribute : Attribute
    {
    }
}
