// Stand-in for the game engine: a scene object that shows a texture (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.GameObject
{
    public class TextureGameObject : GameObject2d
    {
        public Vector2 CropPos { get; set; }

        public Vector2 CropSize { get; set; }

        public bool HorizontalFlip { get; set; }

        public Vector2 Origin { get; set; }

        public Vector2 ParallaxSpeed { get; set; }

        public float Rotation { get; set; }

        public Color TextureColor { get; set; }

        public string TexturePath { get; set; } = "";

        public bool Translucent { get; set; }

        public Color TriggeredColor { get; set; }

        public bool VerticalFlip { get; set; }
    }
}
