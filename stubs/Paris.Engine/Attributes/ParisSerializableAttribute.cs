// Stand-in for the game engine: marks a class whose data the binary content can save and read.
using System;

namespace Paris.Engine.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class ParisSerializableAttribute : Attribute
    {
    }
}
