// Stand-in for the game engine: a Vector2 set in the editor as an object property.
using Microsoft.Xna.Framework;

namespace Paris.Engine.Types
{
    public class PropertyVector2
    {
        public Vector2 Vector { get; set; }

        public float X { get; set; }

        public float Y { get; set; }
    }
}
