// Stand-in for the game engine: a scene object that adds collision tiles over a zone (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.GameObject
{
    public class AddTileObject : GameObject2d
    {
        public Paris.Engine.Physic.TileIds TileType { get; set; }

        public Rectangle Zone { get; set; }
    }
}
