// Stand-in for the game engine: a scene object that sets the ambient colour (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.GameObject
{
    public class ColorOverlayGameObject : GameObject2d
    {
        public Color InitialAmbientColor { get; set; }
    }
}
