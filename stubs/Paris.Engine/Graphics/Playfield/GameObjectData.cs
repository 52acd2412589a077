// Stand-in for the game engine: a scene's entry for one of its game objects.
namespace Paris.Engine.Graphics.Playfield
{
    public class GameObjectData : ParisObject
    {
        public GameObjectData()
        {
        }

        public GameObjectData(GameObject2d gameObject)
        {
            GameObject = gameObject;
        }

        public GameObject2d GameObject { get; set; }

        /// <summary>Path of the template the object was made from, if any.</summary>
        public string GameObjectTemplate { get; set; } = "";
    }
}
