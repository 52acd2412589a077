// Stand-in for the game engine: marks a string property as the path of an actor of a category and type.
using System;

namespace Paris.Engine.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class ActorPathAttribute : Attribute
    {
        public ActorPathAttribute()
        {
        }

        public ActorPathAttribute(string category, Type actorType)
        {
            Category = category;
            ActorType = actorType;
        }

        public string Category { get; private set; }

        public Type ActorType { get; private set; }
    }
}
