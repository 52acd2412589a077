// Stand-in for the game engine: color overlay game object, as its read-writer (ColorOverlayGameObjectReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.GameObject
{
    public class ColorOverlayGameObject : Paris.Engine.GameObject2d
    {
        public Color InitialAmbientColor { get; set; }
    }
}
