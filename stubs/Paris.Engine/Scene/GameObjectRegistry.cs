// Stand-in for the game engine: finds the game objects of a scene by Id.
using System;

namespace Paris.Engine.Scene
{
    public class GameObjectRegistry
    {
        public GameObjectRegistry(Scene2d scene)
        {
            Scene = scene;
        }

        public Scene2d Scene { get; }

        public GameObject2d Resolve(Guid id)
        {
            return Scene.GetGameObject2dByID(id);
        }
    }
}
