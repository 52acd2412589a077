// Stand-in for the game engine: names, by its type name, a decorator attribute the editor puts on a class.
using System;

namespace Paris.Engine.Types
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class TypeDecoratorAttribute : Attribute
    {
        public TypeDecoratorAttribute(string decoratorTypeName)
        {
            DecoratorTypeName = decoratorTypeName;
        }

        public string DecoratorTypeName { get; private set; }
    }
}
