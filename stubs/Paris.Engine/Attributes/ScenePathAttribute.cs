// Stand-in for the game engine: marks a string property as the path of a scene.
using System;

namespace Paris.Engine.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class ScenePathAttribute : Attribute
    {
    }
}
