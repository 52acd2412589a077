// Stand-in for the game engine: marks a property the editor shows and the content saves, with its
// scope. The attribute is GameObjectAttributesAttribute (written [GameObjectAttributes] too);
// GameObjectAttributes holds the scopes (it is no attribute, so the short name is not ambiguous).
using System;

namespace Paris.Engine.Attributes
{
    public static class GameObjectAttributes
    {
        public enum PropertyScope
        {
            Instance,
            Level,
            Scene,
            Global,
            Persistent,
            Editor,
            ScopeEditor,
            MAP
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = false)]
    public class GameObjectAttributesAttribute : Attribute
    {
        public GameObjectAttributesAttribute()
        {
        }

        public GameObjectAttributesAttribute(GameObjectAttributes.PropertyScope scope)
        {
            Scope = scope;
        }

        public GameObjectAttributes.PropertyScope Scope { get; private set; }
    }
}
